using System;
using UnityEngine;

/// <summary>
/// On the main camera: shakes it a little when the player fires and harder when the player is hit.
/// OnZoomChanged tells listeners the view zoomed in (true) or out (false).
/// </summary>
public class CameraEffects : MonoBehaviour
{
    public static event Action<bool> OnZoomChanged;

    public GameObject myCamera;
    private CameraShake shaker;

    void Awake()
    {
        shaker = gameObject.AddComponent<CameraShake>();
        shaker.enabled = false;
        shaker.camTransform = transform;
    }

    public void fireShakeCamera()
    {
        Shake(0.1f, 0.1f);
    }

    public void hitShakeCamera()
    {
        Shake(0.3f, 0.4f);
    }

    void Shake(float seconds, float amount)
    {
        shaker.enabled = false;
        shaker.shake = seconds;
        shaker.shakeAmount = amount;
        shaker.enabled = true;
    }
}
