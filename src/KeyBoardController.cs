/*
 * Maps keyboard input onto a TankController every frame. Space fires a rocket and shakes the main
 * camera, A and D turn the turret while held, and the arrow keys drive the tracks.
 */
using UnityEngine;

public class KeyBoardController : MonoBehaviour
{
    public TankController Tank;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
          GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraEffects>().fireShakeCamera();
          Tank.fireRocket();
        }


        if (Input.GetKey(KeyCode.A))
        {
            Tank.turnTurretLeft();
        }
        if (Input.GetKey(KeyCode.D))
        {
            Tank.turnTurretRight();
        }

       
        // Releasing any arrow idles the tracks first. A still-held arrow below then sets its
        // speeds again in the same frame, so releasing one arrow while holding another keeps the
        // tank moving.
        if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.LeftArrow))
        {
            Tank.setIdle();
        }
        // Each move call overwrites both track speeds, so when several arrows are held the last
        // one checked wins: Left beats Right, which beats Down, which beats Up.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            Tank.moveForward();
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            Tank.moveBackward();
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            Tank.moveRight();
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            Tank.moveLeft();
        }
    }
}
