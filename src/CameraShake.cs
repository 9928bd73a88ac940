using UnityEngine;

/// <summary>
/// Each time it is enabled, jolts camTransform's localPosition at random by up to shakeAmount for shake seconds,
/// then puts it back and turns itself off. Set camTransform, then enable it to start a shake.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public Transform camTransform;
    public float shake = 0.2f;
    public float shakeAmount = 0.3f;
    public float decreaseFactor = 1f;

    private Transform shaking;
    private Vector3 originalPosition;
    private float remaining;

    void OnEnable()
    {
        remaining = shake;
    }

    void Update()
    {
        if (camTransform == null)
        {
            return;
        }
        if (shaking != camTransform)
        {
            Restore();
            shaking = camTransform;
            originalPosition = camTransform.localPosition;
        }
        if (remaining > 0)
        {
            camTransform.localPosition = originalPosition + Random.insideUnitSphere * shakeAmount;
            remaining -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            enabled = false;
        }
    }

    void OnDisable()
    {
        Restore();
    }

    void Restore()
    {
        if (shaking != null)
        {
            shaking.localPosition = originalPosition;
            shaking = null;
        }
    }
}
