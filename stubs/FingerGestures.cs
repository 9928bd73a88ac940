// Stand-in for the FingerGestures input plug-in: only what the game calls. A DragRecognizer raises its OnGesture
// event each frame the pointer (the mouse, fed by the host) is held and has moved, with the move since the last
// frame; SwipeDirection is the plug-in's direction enum.
using System;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    public enum SwipeDirection { None, Right, Left, Up, Down }
}

public class DragGesture
{
    public Vector2 Position;
    public Vector2 DeltaMove;
}

public class DragRecognizer : MonoBehaviour
{
    public event Action<DragGesture> OnGesture;

    bool held;
    Vector3 last;

    void Update()
    {
        if (!Input.GetMouseButton(0))
        {
            held = false;
            return;
        }
        Vector3 now = Input.mousePosition;
        if (held && now != last && OnGesture != null)
        {
            OnGesture(new DragGesture { Position = now, DeltaMove = now - last });
        }
        held = true;
        last = now;
    }
}
