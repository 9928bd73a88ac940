using UnityEngine;

/// <summary>
/// The first-mission tutorial's turret monitor: while the tutorial shows it (the tank's drive is halted then), the
/// joystick swings the player's turret instead, toward the sides the tutorial leaves free: HaltRotation holds it
/// still, HaltLeftRotation and HaltRightRotation hold one side each.
/// </summary>
public class Tank3DTurretRotationMonitor : MonoBehaviour
{
    public float DegreesPerSecond = 60;

    void OnEnable()
    {
        SingleJoyStickController.OnInput += OnInput;
    }

    void OnDisable()
    {
        SingleJoyStickController.OnInput -= OnInput;
    }

    void OnInput(Vector3 stick)
    {
        if (Tank3DGamePlayTutorial.HaltRotation || (stick.x > 0 && Tank3DGamePlayTutorial.HaltRightRotation) || (stick.x < 0 && Tank3DGamePlayTutorial.HaltLeftRotation))
        {
            return;
        }
        FindObjectOfType<TurretAimScript>().transform.Rotate(new Vector3(0, stick.x * DegreesPerSecond * Time.deltaTime, 0));
    }
}
