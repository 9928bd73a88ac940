using UnityEngine;

/// <summary>
/// Pulses its object's scale once when enabled: up to scaleFactor times the original size and back over
/// duration seconds, then disables itself. Disabling it early puts the original size back.
/// </summary>
public class ScaleAnimation : MonoBehaviour
{
    public float scaleFactor = 1.3f;
    public float duration = 0.5f;

    private Vector3 originalScale;
    private float elapsed;

    void Awake()
    {
        originalScale = transform.localScale;
    }

    void OnEnable()
    {
        elapsed = 0;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (duration <= 0 || elapsed >= duration)
        {
            enabled = false;
            return;
        }
        float pulse = Mathf.Sin(elapsed / duration * Mathf.PI);
        transform.localScale = originalScale * (1 + (scaleFactor - 1) * pulse);
    }

    void OnDisable()
    {
        transform.localScale = originalScale;
    }
}
