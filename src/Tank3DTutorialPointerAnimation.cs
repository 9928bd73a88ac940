using UnityEngine;

/// <summary>
/// Tutorial hand that points at a button: bobs its object back and forth along offset once per period seconds
/// while it is active, and goes back to its place when it is hidden.
/// </summary>
public class Tank3DTutorialPointerAnimation : MonoBehaviour
{
    public Vector3 offset = new Vector3(0, -0.2f, 0);
    public float period = 0.8f;

    private Vector3 startPosition;
    private float elapsed;

    void Awake()
    {
        startPosition = transform.localPosition;
    }

    void OnEnable()
    {
        elapsed = 0;
    }

    void Update()
    {
        if (period <= 0)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float swing = (1 - Mathf.Cos(elapsed / period * 2 * Mathf.PI)) / 2;
        transform.localPosition = startPosition + offset * swing;
    }

    void OnDisable()
    {
        transform.localPosition = startPosition;
    }
}
