/*
 * Passes a CNJoystick's drag on to listeners. The move event stores the latest drag vector,
 * lifting the finger zeroes it, and Update broadcasts it every frame through the static OnInput
 * action.
 */
using UnityEngine;
using System;

public class SingleJoyStickController : MonoBehaviour
{
    public CNJoystick joystick;
    /// <summary>
    /// OnInput is static, so its subscribers receive input from whichever instance updates. It
    /// starts as an empty lambda so Update can call it when nothing is subscribed.
    /// </summary>
    public static Action<Vector3> OnInput = (a) => { };
    public static System.Action<float> OnTurnTurretLeft;
    public static System.Action<float> OnTurnTurretRight;
    private Vector3 DragVector;
    Tank3DSoundManager soundManager;
    void OnFingerLifted()
    {
        DragVector = Vector3.zero;
    }
    /// <summary>
    /// These subscriptions are paired with the ones removed in OnDisable, and joystick must be
    /// assigned before the component is enabled.
    /// </summary>
    void OnEnable()
    {
        joystick.JoystickMovedEvent += OnMove;
        joystick.FingerLiftedEvent += OnFingerLifted;
    }

    void OnDisable()
    {
        joystick.JoystickMovedEvent -= OnMove;
        joystick.FingerLiftedEvent -= OnFingerLifted;
    }

    void OnMove(Vector3 dragVector)
    {
        DragVector = dragVector;
    }

    void Start()
    {
        soundManager = GameObject.FindObjectOfType<Tank3DSoundManager>();
    }
    float lastVal;
    void Update()
    {
       
        OnInput(DragVector);
    }
}
