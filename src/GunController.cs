/*
 * Fires projectiles copied from a ConstantForce prefab: each call spawns one at the gun's pose,
 * sets its force and, in two variants, its starting velocity, copies damage into its RocketScript
 * and stops it colliding with the owner. The two fire overloads also spawn a smoke puff parented
 * to the gun. FixedUpdate puts SmallGunModel back at the local position recorded in Start on every
 * physics step.
 */
using UnityEngine;

public class GunController : MonoBehaviour {
	public GameObject smoke;
	public ConstantForce rocketConstant;
	public GameObject ignoreCollision;
	public GameObject ignoreCollisionBody;
	public float rocketSpeed;
	public float damage;
	public float ammoCount;
	private ConstantForce launchedRocket;
	private RocketScript bullet;
	public float downForce=30;
	public bool OverrideDamage;
	
	// small gun stuff
	public GameObject SmallGunModel;
	Vector3 orignalPos;
	
	void Start ()
	{
		if(SmallGunModel)
		{
		orignalPos = SmallGunModel.transform.localPosition;			
		}
	}
	
	
	public void fire ()
	{
		GameObject smokePuff = (GameObject)GameObject.Instantiate(smoke, transform.position, transform.rotation);
		smokePuff.transform.parent = gameObject.transform;
		// launchedRocket and bullet hold only the latest projectile; each call replaces them.
		launchedRocket = (ConstantForce)GameObject.Instantiate(rocketConstant, transform.position, transform.rotation);
		// relativeForce acts in the projectile's own frame, pushing it forward by rocketSpeed and
		// down by downForce for as long as it flies.
		launchedRocket.relativeForce = new Vector3(0,-downForce,rocketSpeed);
		float xVel, yVel;
		Quaternion rot = transform.rotation;
		Vector3 euler = rot.eulerAngles;
		// The start velocity comes from the gun's yaw alone, with 3.14/180 turning degrees into
		// radians: yaw 0 gives (0, 0, rocketSpeed), yaw 90 gives about (rocketSpeed, 0, 0), and
		// any pitch is left out.
		xVel = Mathf.Sin(euler.y*3.14f/180);
		yVel = Mathf.Cos(transform.rotation.eulerAngles.y*3.14f/180);
		launchedRocket.rigidbody.velocity = new Vector3(xVel*rocketSpeed, 0, yVel*rocketSpeed);
		bullet = launchedRocket.gameObject.GetComponent<RocketScript>();
		bullet.damage = damage;
		// Each owner collider is ignored only if it exists and is enabled.
		if (ignoreCollision.collider && ignoreCollision.collider.enabled)
			Physics.IgnoreCollision(launchedRocket.collider, ignoreCollision.collider);
		
		if (ignoreCollisionBody.collider && ignoreCollisionBody.collider.enabled)
			Physics.IgnoreCollision(launchedRocket.collider, ignoreCollisionBody.collider);
		
		smallGunFireAnimation();
	}
	
	void smallGunFireAnimation () {
	}
	
	void BackToOrignalPos () {
	}
	
	/// <summary>
	/// Applies the gun's forward times rocketSpeed as a world-space force, so the push keeps its
	/// direction even if the projectile turns; here ignoreCollision's collider is used without a
	/// check.
	/// </summary>
	public void fire (Transform player)
	{
		GameObject smokePuff = (GameObject)GameObject.Instantiate(smoke, transform.position, transform.rotation);
		smokePuff.transform.parent = gameObject.transform;
		launchedRocket = (ConstantForce)GameObject.Instantiate(rocketConstant, transform.position, transform.rotation);
		Vector3 forward = new Vector3(0,0,rocketSpeed);
		forward = transform.TransformDirection(forward);
		launchedRocket.force = forward;
		
		bullet = launchedRocket.gameObject.GetComponent<RocketScript>();
		bullet.damage = damage;
		Physics.IgnoreCollision(launchedRocket.collider, ignoreCollision.collider);
	}

	public void fireBullets ()
	{
		// Writes the field, so this call and every later call of any fire method use a speed of
		// 20.
		rocketSpeed = 20;
		launchedRocket = (ConstantForce)GameObject.Instantiate(rocketConstant, transform.position, transform.rotation);
		launchedRocket.relativeForce = new Vector3(0,0,rocketSpeed);
		float xVel, yVel;
		Quaternion rot = transform.rotation;
		Vector3 euler = rot.eulerAngles;
		xVel = Mathf.Sin(euler.y*3.14f/180);
		yVel = Mathf.Cos(transform.rotation.eulerAngles.y*3.14f/180);
		launchedRocket.rigidbody.velocity = new Vector3(xVel*rocketSpeed, 0, yVel*rocketSpeed);
		bullet = launchedRocket.gameObject.GetComponent<RocketScript>();
		bullet.damage = damage;
		Physics.IgnoreCollision(launchedRocket.collider, ignoreCollision.collider);
	}	
	
	void FixedUpdate()
	{
		if(SmallGunModel)
		{
		SmallGunModel.transform.localPosition = orignalPos;			
		}
	}
	
}
