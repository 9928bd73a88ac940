// Stand-in for CN Controls (an on-screen joystick and touchpad kit for Unity): the joystick raises its move and
// finger-lifted events when the host drags or lifts it; the touchpad keeps its settings. Nothing is drawn.
using UnityEngine;

public delegate void JoystickMoveEventHandler(Vector3 relativeVector);
public delegate void FingerLiftedEventHandler();

public class CNJoystick : MonoBehaviour
{
    public event JoystickMoveEventHandler JoystickMovedEvent;
    public event FingerLiftedEventHandler FingerLiftedEvent;

    /// <summary>A finger holds the stick at (x, y), each -1 to 1; (0, 0) lifts it.</summary>
    public void Drag(Vector3 relative)
    {
        if (relative == Vector3.zero) { if (FingerLiftedEvent != null) FingerLiftedEvent(); }
        else if (JoystickMovedEvent != null) JoystickMovedEvent(relative);
    }
}

public class CNThrowableTouchpad : MonoBehaviour
{
    public float SpeedDecay { get; set; }
}
