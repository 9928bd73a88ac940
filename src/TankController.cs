/*
 * Drives a six-wheeled tracked tank through WheelCollider motor torque. Movement methods called by
 * input scripts only set the left and right track speeds, and FixedUpdate applies each side's
 * speed to its three wheels. FixedUpdate also scrolls the chain textures and spins the tire meshes
 * from the middle wheels' rpm, and it records whether the tank is rolling backward; moveLeft and
 * moveRight read that flag. Update rights an airborne player tank, and the fire methods pass the
 * shot on to the rocket and gun controllers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankController : MonoBehaviour {

	const float steerTorque = 1.2f;
	const float steerBiasHigh = 1.05f;
	const float steerBiasLow = 1.0f;
	const float tireDispTorque = 10.0f;
	const float turretTorque = 0.2f;

    const float speedMax = 70f;

    float currentOffsetYRight = 0;
    float currentOffsetYLeft = 0;
	float speedLeft = 0;
	float speedRight = 0.0f;
    /// <summary>
    /// Counts the seconds the player tank has spent with no wheel grounded, and is reset whenever
    /// any wheel touches down.
    /// </summary>
    float no_Wheel_Time;
	bool backward;
    const float NO_WHEEL_LIMIT = 5f;
	
	public WheelCollider leftFront;
	public WheelCollider leftMiddle;
	public WheelCollider leftBack;
	public WheelCollider rightFront;
	public WheelCollider rightMiddle;
	public WheelCollider rightBack;
	
	public GameObject rightChain;
	public GameObject leftChain;
	public GameObject[] rightTires;
	public GameObject[] leftTires;

    public GameObject TankTurret;
    public RocketController rocketController;
    public GunController gunController;

    Vector3 locPosOld;
    float oldSpeed;
    Transform Body;

    public float forwardTorque = 50f;
    float backwardTorque = 40.0f;
    public float chainBias = 0.1f;
    float timer = 1f;
    Vector2 rot = Vector2.one;

    void Start()
    {
        locPosOld = transform.localPosition;
        // Reverse uses two thirds of the forward torque, so the default of 50 gives about 33.3.
        backwardTorque = forwardTorque*2/3;
        speedLeft = 0;
        speedRight = 0;
        backward = false;
        currentOffsetYRight = 0;
        currentOffsetYLeft = 0;
        // Unless the rocket controller overrides it, rocket damage is copied from this tank's
        // HealthController, which must be present.
        if (!rocketController.OverrideDamage)
        {
            rocketController.damage = gameObject.GetComponent<HealthController>().damage;
        }
        Body = transform.FindChild("Body");
    }	
	public void setIdle(){
		speedLeft = 0;
		speedRight = 0;
	}	
	/// <summary>
	/// Steers the hull toward the turret: x becomes the tank's yaw minus the turret's, wrapped into
	/// -180..180, and y ends as zero. Within 5 degrees the tank drives forward; otherwise it
	/// pivots. For example, a tank yaw of 30 and a turret yaw of 100 give x = -70, so the x&lt;y
	/// branch sets the same speeds as moveRight.
	/// </summary>
	public void followTurret(){
		float x,y;
		Quaternion tankRotation = transform.rotation;
		Vector3 tankAngles = tankRotation.eulerAngles;
		x = (tankAngles.y+360)%360;
		y =(TankTurret.transform.rotation.eulerAngles.y+360)%360;
		x -= y;
		y-=y;
		if (x<-180)
			x+=360;
		if (x>180)
			x-=360;
		if(y+5 > Mathf.Abs(x)){
			moveForward();
		}
		else if(x>y){
			speedLeft = -forwardTorque*steerTorque*steerBiasLow;
			speedRight = forwardTorque*steerTorque*steerBiasHigh*1.1f;
		}
		else if(x<y){
			speedLeft = forwardTorque*steerTorque*steerBiasHigh;
			speedRight = -forwardTorque*steerTorque*steerBiasLow;
		}
	}	
	public void moveForward(){
		speedLeft = forwardTorque;
		speedRight = forwardTorque;
	}	
	public void moveBackward(){
		speedLeft = -backwardTorque;
		speedRight = -backwardTorque;
	}	
	/// <summary>
	/// Pivots with one track reversed, and the high bias plus the extra 1.1 factor make the right
	/// track stronger: a torque of 50 gives left -60 and right about 69.3. When backward is set,
	/// the signs flip.
	/// </summary>
	public void moveLeft(){
		if(!backward){
			speedLeft = -forwardTorque*steerTorque*steerBiasLow;
			speedRight = forwardTorque*steerTorque*steerBiasHigh*1.1f;
		}
		else{
			speedLeft = forwardTorque*steerTorque*steerBiasLow;
			speedRight = -forwardTorque*steerTorque*steerBiasHigh*1.1f;
		}
	}	
	public void moveRight(){
		if(!backward){
			speedLeft = forwardTorque*steerTorque*steerBiasHigh;
			speedRight = -forwardTorque*steerTorque*steerBiasLow;
		}
		else{
			speedLeft = -forwardTorque*steerTorque*steerBiasHigh;
			speedRight = forwardTorque*steerTorque*steerBiasLow;
		}
	}	
	public void turnTurretLeft(){
		TankTurret.transform.Rotate(new Vector3(0, -turretTorque, 0));
	}	
	public void turnTurretRight(){
		TankTurret.transform.Rotate(new Vector3(0, turretTorque, 0));
	}	
	/// <summary>
	/// Plays the fire sound only for the player tank, then raycasts along the rocket controller's
	/// forward axis. When exactly one enemy remains and the ray hits an EnemyTank or SAM whose
	/// health would fall to zero or below from this rocket's damage, it logs a kill shot before
	/// firing.
	/// </summary>
	public void fireRocket()
    {



        if (gameObject.CompareTag("PlayerTank"))
        {
            GameObject.FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.TankFire);
        }

        RaycastHit hit;
        Vector3 fwd = new Vector3(0, 0, 100);
        fwd = rocketController.transform.TransformDirection(fwd);
        Debug.DrawLine(rocketController.transform.position, fwd*1000);
        bool result = Physics.Raycast(rocketController.transform.position, fwd, out hit);
        if (GameObject.FindObjectOfType<Tank3DLevelController>().RemainingEnemies() == 1)
            if (result)
            {

                if (hit.collider.CompareTag("EnemyTank") || hit.collider.CompareTag("SAM"))
                {
                    if (hit.collider.GetComponentInChildren<HealthController>().health - rocketController.damage <= 0)
                    {
                        print(hit.collider.name);
                        Debug.Log("{{{{{{{{{{{{{{{{{{{{{KILLSHOT}}}}}}}}}}}}}}}}}}}}}");
                    }
                }
            }

        rocketController.fire((GameObject)null);
	}

    public void fireGunBullets()
    {

        if (gameObject.CompareTag("PlayerTank"))
        {
            GameObject.FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.GunFire);
        }
        
        Vector3 fwd = new Vector3(0, 0, 100);
        fwd = gunController.transform.TransformDirection(fwd);
        Debug.DrawLine(gunController.transform.position, fwd * 1000);

        gunController.fire();
    }

    IEnumerator KillShot()
    {
        return null;
    }

    public void FireRocket(RocketController controller, Transform player)
    {
        controller.fire(player);
    }

    public void FireCannon()
    {
        rocketController.fireBullets();
    }
	
	// Update is called once per frame
	void Update () {
        if (CompareTag("PlayerTank") == true)
        {
            
            
            
            // A single grounded wheel is enough to count as on the ground and reset the timer.
            if ((leftFront.isGrounded) || (leftMiddle.isGrounded) || (leftBack.isGrounded) || (rightFront.isGrounded) || (rightMiddle.isGrounded) || (rightBack.isGrounded))
            {
                no_Wheel_Time = 0f;
            }
            else
            {
                no_Wheel_Time += Time.deltaTime;
                // After 5 seconds in the air, lifts the tank one unit and clears its pitch and
                // roll, keeping only its heading.
                if (no_Wheel_Time >= NO_WHEEL_LIMIT)
                {
                    transform.Translate(0, 1.0f, 0, Space.World);
                    transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
                    no_Wheel_Time = 0f;
                }
            }
        }     
	}
    void FixedUpdate() {
        
        // Above 70 rpm on either middle wheel, the stored speeds are halved. Because the speeds
        // persist, each further fixed step over the limit halves them again (50, 25, 12.5) until
        // an input call sets them anew.
        if (Mathf.Abs(rightMiddle.rpm) > speedMax || Mathf.Abs(leftMiddle.rpm) > speedMax)
        {
            
        
            speedLeft /= 2.0f;
            speedRight /= 2.0f;
    
        }
        leftFront.motorTorque = speedLeft;
		leftMiddle.motorTorque = speedLeft;
		leftBack.motorTorque = speedLeft;
		
		rightFront.motorTorque = speedRight;
		rightMiddle.motorTorque = speedRight;
		rightBack.motorTorque = speedRight;

		// Chain offsets and tire spin come from the middle wheels' rpm scaled by frame time, so
		// these visuals follow the actual wheel motion rather than the requested torque.
		currentOffsetYLeft += -leftMiddle.rpm*Time.deltaTime * chainBias;
        if(leftChain!=null)
            leftChain.renderer.material.mainTextureOffset = new Vector2(currentOffsetYLeft, 0);
		currentOffsetYRight += -rightMiddle.rpm*Time.deltaTime * chainBias;
        if(rightChain!=null)
            rightChain.renderer.material.mainTextureOffset = new Vector2(currentOffsetYRight, 0);
		
		foreach( GameObject rightTire in rightTires ){
			rightTire.transform.Rotate(rightMiddle.rpm*tireDispTorque*Time.deltaTime, 0, 0);
		}

		foreach( GameObject leftTire in leftTires ){
			leftTire.transform.Rotate(leftMiddle.rpm*tireDispTorque*Time.deltaTime, 0, 0);
		}
		
		// Backward is set only when both middle wheels turn slower than -2 rpm, and moveLeft and
		// moveRight read it to choose their signs.
		backward = false;
		if(rightMiddle.rpm < -2 && leftMiddle.rpm < -2){
			backward = true;
		}
		// Adds a downward push along the tank's own up axis, scaled by frame time.
		rigidbody.AddForce(transform.up * -100.0f * Time.deltaTime);	
	}
}
