/*
 * Controls a six-wheeled vehicle through separate left and right drive values and aims its
 * turrets. The movement methods only set speedLeft and speedRight. followTurret turns the hull
 * toward the heading of toFollow, which turnTurretLeft and turnTurretRight rotate. LateUpdate
 * points every turret at the object tagged PlayerTank, or copies toFollow's rotation when none
 * exists. fireRocket fires the turrets one after another, and ControlChanged maps an input vector
 * to t_speed, t_brake and back-wheel steer angles.
 */
using UnityEngine;
using System.Collections;

public class ShipController : MonoBehaviour
{
	private const float steerTorque = 1;
	private const float steerBiasHigh = 1.05f;
	private const float steerBiasLow = 1;
	private const float tireDispTorque = 10;
    public  GameObject Soldier;
	
	private const float speedMax = 70;
	private const float chainBias = 0.1f;
	private float speedLeft;
	private float speedRight;
	private bool backward;
	
	public WheelCollider leftFront;
	public WheelCollider leftMiddle;
	public WheelCollider leftBack;
    public WheelCollider rightFront;
    public WheelCollider rightMiddle;
    public WheelCollider rightBack;
	public GameObject toFollow;
    public float forwardTorque = 500;
	private float backwardTorque = 40;
    public float turretTorque = 0.5f;
    public TurretController[] shipTurrets;
    private NavMeshAgent navAgent;
    private GameObject target;
	
    private float t_speed;
    private float t_brake;
    public float t_speed_max = 10;
    public float t_streerAngle = 10;
    private GameObject targetPlayer;

	void Start ()
	{
		navAgent = gameObject.GetComponent<NavMeshAgent>();
		// Moving the centre of mass 1.8 units below the body's origin makes the body harder to tip
		// over.
		GetComponent<Rigidbody>().centerOfMass = new Vector3(0, -1.8f, 0);
		// Reverse torque is two thirds of forward torque, so 500 gives about 333.
		backwardTorque = forwardTorque * 2f / 3f;
		speedLeft = 0;
		speedRight = 0;
		backward = false;

        if(Soldier)
            StartCoroutine(GetSoldierReadyafterDelay());
	}

    public void FireRocket(RocketController controller, Transform player)
    {
        controller.fire(player);
    }

    /// <summary>
    /// All of its work happens as soon as the coroutine starts. The single yield only ends it on
    /// the next frame.
    /// </summary>
    IEnumerator GetSoldierReadyafterDelay()
    {
        Soldier.GetComponent<Animator>().enabled = true;
        foreach (TurretController turret in shipTurrets)
            turret.setCanFire(true);
        yield return null;
    }

    public void setIdle()
    {
        speedLeft = 0;
        speedRight = 0;
    }
    /// <summary>
    /// Raises the lower side to the higher, which ends a spin while keeping drive. For example,
    /// left 500 and right -500 become 500 and 500.
    /// </summary>
    public void setIdleRotation()
    {
       if (speedLeft > speedRight)
       {
           speedRight = speedLeft;
       }
       else
       {
           speedLeft = speedRight;
       }
    }

    public void followTurret()
    {
        Vector3 euler = transform.rotation.eulerAngles;

        float current = (euler.y+360) % 360;
        float target = (toFollow.transform.rotation.eulerAngles.y + 360)%360;

        // After this, current is the hull's heading relative to toFollow and target is zero, so
        // the tests below compare against zero.
        current = current - target;
        target = target - target;

        // Wrapping into -180..180 picks the shorter turn. With hull 10 and turret 200, -190
        // becomes 170.
        if (current < -180) current+=360;
        if (current > 180) current-=360;

        // Within 5 degrees either way the hull drives straight. Beyond that it spins in place,
        // with one side forward and the other reversed.
        if (target + 5 > Mathf.Abs(current))
            moveForward();
        else
        {
           
            // A positive offset uses the same values as moveLeft going forward, and a negative one
            // uses moveRight's.
            if (current > target)
            {
                speedLeft = -forwardTorque * steerTorque * steerBiasLow;
                speedRight = forwardTorque * steerTorque * steerBiasHigh * 1.1f ;


            }
            else if (current < target)
            {
                speedLeft = forwardTorque * steerTorque * steerBiasHigh;
                speedRight = -forwardTorque * steerTorque * steerBiasLow;


            }
        }

    }
	
	public void moveForward()
	{
		speedLeft = forwardTorque;
		speedRight = forwardTorque;
	}
	
	public void moveBackward()
	{
		speedLeft = -backwardTorque;
		speedRight = -backwardTorque;
	}
	
	public void moveLeft()
	{
		if (!backward) {
			speedLeft = -forwardTorque * steerTorque * steerBiasLow;
			// The right side gets an extra factor of 1.1: with 500 torque that is about 577.5
			// against -500 on the left.
			speedRight = forwardTorque * steerTorque * steerBiasHigh * 1.1f ;
		} else {
			speedLeft = forwardTorque * steerTorque * steerBiasLow;
			speedRight = -forwardTorque * steerTorque * steerBiasHigh * 1.1f;
		}
	}
	
	public void moveRight()
	{
		if (!backward) {
			speedLeft = forwardTorque * steerTorque * steerBiasHigh;
			speedRight = -forwardTorque * steerTorque * steerBiasLow;
		} else {
			speedLeft = -forwardTorque * steerTorque * steerBiasHigh;
			speedRight = forwardTorque * steerTorque * steerBiasLow;
		}
	}
	
	public void turnTurretLeft()
	{
		toFollow.transform.Rotate(new Vector3(0, -turretTorque, 0));
	}
	
	public void turnTurretRight()
	{
		toFollow.transform.Rotate(new Vector3(0, turretTorque, 0));
	}

    /// <summary>
    /// factor scales the step, so factor 2 with turretTorque 0.5 turns 1 degree per call.
    /// </summary>
    public void turnTurretLeft(float factor)
    {
        toFollow.transform.Rotate(new Vector3(0, -turretTorque*factor, 0));
    }

    public void turnTurretRight(float factor)
    {
        toFollow.transform.Rotate(new Vector3(0, turretTorque*factor, 0));
    }

    void LateUpdate()
    {
        foreach (TurretController turret in shipTurrets)
        {
            // While no player is found, the tag search repeats for each turret on every frame.
            if (target == null)
            {
                target = GameObject.FindGameObjectWithTag("PlayerTank");
            }

            if (target == null)
            {
                turret.transform.rotation = toFollow.transform.rotation;
            }
            else
            {
                turret.transform.LookAt(target.transform.position);
            }
        }
    }

    public void fireRocket()
    {
        StartCoroutine(fireRocketCoroutine());

    }

    IEnumerator fireRocketCoroutine()
    {
        foreach (TurretController turret in shipTurrets)
        {
            // The sound plays only on the player's own vehicle, only when sound is enabled, and
            // once per turret.
            if (this.gameObject.CompareTag("PlayerTank") && PreferenceManager.getSoundStatus())
            {
                this.gameObject.GetComponent<AudioSource>().Play();
            }
            turret.fire();
            // Turrets fire 0.2 seconds apart, so four turrets span about 0.6 seconds.
            yield return new WaitForSeconds(0.2f);
        }
    }
                        

	public void ControlChanged (Vector3 change)
	{
        t_speed = change.y * forwardTorque;
        

        // Braking applies only when the input opposes the current wheel spin. At exactly 0 rpm,
        // t_brake keeps its previous value.
        if (leftMiddle.rpm > 0)
        {
            if (change.y < 0)
            {
                t_brake = Mathf.Abs(change.y) * (forwardTorque);
            }
            else
            {
                t_brake = 0;
            }
        }
        else if (leftMiddle.rpm < 0)
        {
            if (change.y > 0)
            {
                t_brake = Mathf.Abs(change.y) * (forwardTorque);
            }
            else
            {
                t_brake = 0;
            }
        }

        // Inputs between -0.3 and 0.3 leave the back wheels straight. Beyond that, they turn
        // against x: x 0.5 with t_streerAngle 10 gives -5 degrees.
        if(change.x > 0.3 || change.x < -0.3f)
        {
            leftBack.steerAngle = change.x * -t_streerAngle;
            rightBack.steerAngle = change.x * -t_streerAngle;
        }
        else
        {
            leftBack.steerAngle = 0;
            rightBack.steerAngle = 0;
        }

        // Drive is cut at t_speed_max rpm forward or at half of it in reverse. With 10, that means
        // at 10 or at -5 rpm.
        if (leftMiddle.rpm >= t_speed_max)
            t_speed = 0f;
        else if (leftMiddle.rpm <= -(t_speed_max / 2))
            t_speed = 0f;
	}
}
