using System;
using UnityEngine;

/// <summary>
/// The fire button: tells listeners when it is pressed down and when it is let go.
/// </summary>
public class FiringButtonController : MonoBehaviour
{
    public static event Action OnFiringStart;
    public static event Action OnFiringStop;

    void OnButtonDown()
    {
        if (OnFiringStart != null)
        {
            OnFiringStart();
        }
    }

    void OnButtonUp()
    {
        if (OnFiringStop != null)
        {
            OnFiringStop();
        }
    }
}
