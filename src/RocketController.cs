/*
 * Chooses per shot between short and long range: with no target, or one nearer than fireThreshold,
 * it fires according to _fireType; otherwise it launches a pair of rockets that steer toward the
 * target through the Home coroutine. Every projectile is a copy of a ConstantForce prefab whose
 * RocketScript receives the damage, and launchedRocket and rocket hold only the latest one.
 * Coroutines run on this component, so bursts and homing continue across later calls.
 * fire(Transform) and fireBullets are simpler direct shots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class RocketController : MonoBehaviour {
	
	public enum FireType
	{
		Rocket = 0,
		Bullets = 1,
		Rocket_Brust = 2
	}
	
	public FireType _fireType;
	
	
	public GameObject smoke;
	public ConstantForce rocketConstant;
	public GameObject ignoreCollision;
	public float rocketSpeed;
	public float damage;
	public float ammoCount;
	private ConstantForce launchedRocket;
	private RocketScript rocket;
	
	public float fireThreshold;
	
	public bool OverrideDamage;
	
	public float fireTimeDelta;
	public int FireBrustCount;
	private Tank3DSoundManager soundManager;
	
	void Start (){
		soundManager = GameObject.Find("SoundManager").GetComponent<Tank3DSoundManager>();
		rocketSpeed = 1000;			
	}
	
	
	public void fire (GameObject target = null) {
		
		// Check if the target is close enough , for close range fire with bullets and
		// long range fire with rocket
		
		if(target == null || (Vector3.Distance(target.transform.position,this.transform.position) < fireThreshold)) 			
		{
			Animation anim = transform.root.GetComponent<Animation>();
			
			switch (_fireType)
			{
				case FireType.Rocket:
					GameObject smokePuff = (GameObject)GameObject.Instantiate(smoke, transform.position, transform.rotation);
					smokePuff.transform.parent = gameObject.transform;
					launchedRocket = (ConstantForce)GameObject.Instantiate(rocketConstant, transform.position, transform.rotation);
					launchedRocket.relativeForce = new Vector3(0,0,rocketSpeed);
					rocket = launchedRocket.gameObject.GetComponent<RocketScript>();
					// Close-range single rockets get twice the set damage, the same as every burst
					// shot.
					rocket.damage = damage*2;
					if (ignoreCollision.collider && ignoreCollision.collider.enabled)
						Physics.IgnoreCollision(launchedRocket.collider, ignoreCollision.collider);
				    break;
				case FireType.Bullets:
					StartCoroutine (FireBullets());
				    break;
				// Rocket_Brust launches nothing.
				case FireType.Rocket_Brust:
				    break;
			 }
		}
		else
		{
			//launch 2 rockets aligned
			GameObject smokePuff = (GameObject)GameObject.Instantiate(smoke, transform.position, transform.rotation);
			smokePuff.transform.parent = gameObject.transform;
			launchedRocket = (ConstantForce)GameObject.Instantiate(rocketConstant, transform.position, transform.rotation);
			// Before parenting, localPosition is the world position, so this moves the first
			// rocket 3 units to the gun's left; the second goes 3 units right.
			launchedRocket.transform.localPosition = launchedRocket.transform.localPosition + launchedRocket.transform.right * -3.0f;
			launchedRocket.transform.parent = transform;
			// change the rotation now 
			launchedRocket.transform.localRotation = Quaternion.Euler(new Vector3(-75,5,0));
			rocket = launchedRocket.gameObject.GetComponent<RocketScript>();
			rocket.damage = damage;
			// target is non-null here because the first branch took every null case.
			StartCoroutine (Home(target.transform ,launchedRocket.transform));
			if (ignoreCollision.collider && ignoreCollision.collider.enabled)
				Physics.IgnoreCollision(launchedRocket.collider, ignoreCollision.collider);
			
			
			// launch the second rocket
			ConstantForce secondRocket = (ConstantForce)GameObject.Instantiate(rocketConstant, transform.position, transform.rotation);
			secondRocket.transform.localPosition = secondRocket.transform.localPosition + secondRocket.transform.right *3.0f;
			secondRocket.transform.parent = transform;
			secondRocket.transform.localRotation = Quaternion.Euler(new Vector3(-75,-5,0));
			rocket = secondRocket.gameObject.GetComponent<RocketScript>();
			rocket.damage = damage;
			StartCoroutine (Home(target.transform ,secondRocket.transform));
			if (ignoreCollision.collider && ignoreCollision.collider.enabled)
				Physics.IgnoreCollision(secondRocket.collider, ignoreCollision.collider);
		}
	}
	IEnumerator FireBullets () {
		 // Uses <=, so FireBrustCount 3 fires four shots, the first at once and each next one
		 // fireTimeDelta seconds later.
		 for (int i = 0; i <= FireBrustCount; i++) {
				GameObject smokePuff = (GameObject)GameObject.Instantiate(smoke, transform.position, transform.rotation);
			
				smokePuff.transform.parent = gameObject.transform;
				launchedRocket = (ConstantForce)GameObject.Instantiate(rocketConstant, transform.position, transform.rotation);
				launchedRocket.relativeForce = new Vector3(0,0,rocketSpeed);
				rocket = launchedRocket.gameObject.GetComponent<RocketScript>();
				rocket.damage = damage*2;
				if (ignoreCollision.collider && ignoreCollision.collider.enabled)
					Physics.IgnoreCollision(launchedRocket.collider, ignoreCollision.collider);			 
			       yield return new WaitForSeconds(fireTimeDelta);
	   }
	}
	
	IEnumerator Home (Transform target , Transform rocket 
						) {
		// Steering stops for good once the local yaw is 150 degrees or more from its launch value,
		// e.g. from 5 to 170 degrees, after which the rocket flies straight on.
		float initY = rocket.localEulerAngles.y;
		// The loop ends as soon as the target or the rocket is destroyed, since destroyed Unity
		// objects compare as false.
		while (target && rocket) {
			if(Mathf.Abs(Mathf.DeltaAngle(initY,rocket.localEulerAngles.y))<150) {
				Quaternion newRotation = Quaternion.LookRotation( (target.position - rocket.position).normalized );
				// Time.deltaTime × 15 at 60 frames per second covers a quarter of the remaining
				// turn each frame.
				rocket.rotation = Quaternion.Slerp (rocket.rotation, newRotation, Time.deltaTime * 15);
				}
			// Moves rocketSpeed/10 units per second along the nose, 100 with Start's value of
			// 1000, on top of any force the prefab carries.
			rocket.transform.Translate(Vector3.forward * rocketSpeed/10 * Time.deltaTime, Space.Self);
			yield return new WaitForEndOfFrame();
		}
    }
	
	/// <summary>
	/// Pushes with a world-space force along the gun's forward, so the push keeps its direction;
	/// ignoreCollision's collider is used without a check.
	/// </summary>
	public void fire (Transform player)
	{
		GameObject smokePuff = (GameObject)GameObject.Instantiate(smoke, transform.position, transform.rotation);
		smokePuff.transform.parent = gameObject.transform;
		launchedRocket = (ConstantForce)GameObject.Instantiate(rocketConstant, transform.position, transform.rotation);
		Vector3 forward = new Vector3(0,0,rocketSpeed);
		forward = transform.TransformDirection(forward);
		launchedRocket.force = forward;
		
		rocket = launchedRocket.gameObject.GetComponent<RocketScript>();
		rocket.damage = damage;
		Physics.IgnoreCollision(launchedRocket.collider, ignoreCollision.collider);
	}
	
	public void fireBullets ()
	{
		// The cannon's own speed; rocketSpeed stays for the rockets fired later.
		float bulletSpeed = 20;
		launchedRocket = (ConstantForce)GameObject.Instantiate(rocketConstant, transform.position, transform.rotation);
		launchedRocket.relativeForce = new Vector3(0,0,bulletSpeed);
		float xVel, yVel;
		Quaternion rot = transform.rotation;
		Vector3 euler = rot.eulerAngles;
		// Start velocity comes from yaw alone; yaw 90 gives about (20, 0, 0).
		xVel = Mathf.Sin(euler.y*3.14f/180);
		yVel = Mathf.Cos(transform.rotation.eulerAngles.y*3.14f/180);
		launchedRocket.rigidbody.velocity = new Vector3(xVel*bulletSpeed, 0, yVel*bulletSpeed);
		rocket = launchedRocket.gameObject.GetComponent<RocketScript>();
		rocket.damage = damage;
		Physics.IgnoreCollision(launchedRocket.collider, ignoreCollision.collider);
	}
	
}
