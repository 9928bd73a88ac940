using UnityEngine;

/// <summary>
/// Turns the garage tank model about its up axis as the player drags across the screen; after the finger lifts
/// the model keeps turning and slows down. Off until enableTouchHandler; workShopCam is the garage camera.
/// </summary>
public class WorkshopTouchHandler : TouchHandler
{
    public Camera workShopCam;
    public float degreesPerPixel = 0.3f;
    public float spinDamping = 4f;

    private float spinSpeed;
    private float lastDragSpeed;

    void Awake()
    {
        enabled = false;
    }

    public void enableTouchHandler()
    {
        if (rigidbody != null)
        {
            rigidbody.isKinematic = false;
        }
        spinSpeed = 0;
        enabled = true;
    }

    void Update()
    {
        if (spinSpeed == 0)
        {
            return;
        }
        transform.Rotate(0f, spinSpeed * Time.deltaTime, 0f);
        spinSpeed = Mathf.Lerp(spinSpeed, 0f, spinDamping * Time.deltaTime);
        if (Mathf.Abs(spinSpeed) < 1f)
        {
            spinSpeed = 0;
        }
    }

    protected override void OnTouchStart(Vector3 tapPositon, ScreenTouchType touchType)
    {
        spinSpeed = 0;
        lastDragSpeed = 0;
    }

    protected override void OnTouchMoved(Vector3 tapPosition, Vector3 deltaMove, float duration, ScreenTouchType touchType)
    {
        float degrees = -deltaMove.x * degreesPerPixel;
        transform.Rotate(0f, degrees, 0f);
        lastDragSpeed = Time.deltaTime > 0 ? degrees / Time.deltaTime : 0;
    }

    protected override void OnTouchEnd(Vector3 tapPosition, float duration, ScreenTouchType touchType)
    {
        spinSpeed = lastDragSpeed;
    }
}
