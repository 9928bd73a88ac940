/*
 * Drives an enemy that switches between walking on a navmesh and flying, and at intervals turns
 * toward the player tank to fire bullets and rockets. Start hooks up death handling and launches
 * RandomMovement, which alternates Fly and Run; their routines hand over to each other through the
 * OnFeet and FlyingMode flags. Update steers the agent at the player and feeds the ground
 * animator, and OnAnimatorMove passes the animator's root motion back to the agent. LookAtPlayer,
 * held by AimAndShoot, pauses movement while LateUpdate aims. On death, the detached parts are
 * flung and then destroyed five seconds later.
 */
using UnityEngine;
using System.Collections;

public class FlyingBot : MonoBehaviour
{
	bool Alive=true;
	public AudioSource transformerSound;
	public AudioSource helicopterSound;
	public HealthController hc;
	

	public GameObject _Pointer;

	public Animator GroundBotAnimator;
	public Animator TransitionBotAnimator;
	public GameObject[] GroundBotModel;
	public GameObject[] TransitioningBotModel;

	NavMeshAgent NavAgent;

	public ParticleSystem[] Thursters;

	public Transform Top;
	/// <summary>
	/// Ground height taken in Start; after flight FlyRoutine lowers the bot until it is within
	/// HeightThreshold of this and then snaps to it.
	/// </summary>
	float DefaultHeight;

	public GameObject playerTarget;

	/// <summary>
	/// Current destination, written by Update, AssignDestination, OnTriggerStay and setActive;
	/// FlyRoutine steers toward it.
	/// </summary>
	public Vector3 _Target;
	float FireTimer;

	[Tooltip("Altitude at which bot flies")]
	public float Altitude;
	
	/// <summary>
	/// False from the start of FlyRoutine until its landing finishes; RunRoutine waits on it.
	/// </summary>
	bool OnFeet;
	/// <summary>
	/// True for the whole of AimAndShoot: Navigate feeds zero to the animator, flight stops
	/// steering, and LateUpdate turns toward Target.
	/// </summary>
	bool LookAtPlayer;

	GameObject Target;
	public TurretControllerTransformer FireController;
	public TurretControllerTransformer FireControllerFlying;
	
	public float AttackingRange=400;
	public Transform[] PhysicsObjects;
	
	public float FlyTimeIntervalMin=10;
	public float FlyTimeIntervalMax=15;
	public float RunTimeIntervalMin=10;
	public float RunTimeIntervalMax=15;

	[Tooltip("Distance from target before object is announced reached")]
	public float DistanceThreshold=10;
	
	[Tooltip("Near range of distance from player to sample point for navigation")]
	public float NavigationSampleMin=500;
	[Tooltip("Far range of distance from player to sample point for navigation")]
	public float NavigationSampleMax=700;
	
	[Tooltip("Vertical distance from target before object is announced reached")]
	public float HeightThreshold=5;
	[Tooltip("Speed of bot in flying mode")]
	public float FlyingSpeed=40;

	[Tooltip("Vertical drift of bot in flying mode")]
	public float Uplift=10;

	[Tooltip("Interval in seconds between bot's firing")]
	public float ReloadTime=20;
	[Tooltip("Interval for which bot fires")]
	public float FiringTime=10;
	[Tooltip("Number of bullets fired per second - In float")]
	public float BulletRate=0.1f;
	[Tooltip("Number of rockets fired per second - In float")]
	public float RocketRate=1;

	public float BulletDamage=1;
	public float RocketDamage=20;
	

	public static class GroundAnimatorParameters
	{
		public const string VERTICAL = "Vertical";
		
		public const string HORIZONTAL = "Horizontal";
	}

	public static class TransitioningAnimatorParameters
	{
		public const string TRIGGER_FLYING = "Fly";
		
		public const string TRIGGER_GROUND = "Ground";
	}
	/// <summary>
	/// Scales both ground animator parameters; AimAndShoot sets it to 0 while firing and back to 1
	/// afterwards.
	/// </summary>
	float AnimationMultiplier=1;

	/// <summary>
	/// Nothing in this class sets it; FlyRoutine waits for it to turn true, flies until it turns
	/// false, and it also picks which turret fires.
	/// </summary>
	public bool FlyingMode {
		get;
		set;
	}

	void Start ()
	{
		
		_Target = playerTarget.transform.position;
		hc = GetComponent<HealthController> ();
		hc.onDeath += AnimateDeath;
		_Target = transform.position;
		
		
		foreach (var p in PhysicsObjects) {
			p.collider.enabled = false;
		}
		DefaultHeight = transform.position.y;

		NavAgent = GetComponent<NavMeshAgent> ();
		// Rotation comes from the animator's root rotation in OnAnimatorMove, so the agent must
		// not turn the body itself.
		NavAgent.updateRotation = false;
		AssignDestination ();

		StartCoroutine ("RandomMovement");
	}
	void TestKill ()
	{

	}
	
		
		
	/// <summary>
	/// Fly and Run only start their coroutines and return, so each wait (10 to 15 seconds with the
	/// defaults) runs alongside the transition it started.
	/// </summary>
	IEnumerator RandomMovement ()
	{
		while (Alive) {
			
			Fly ();
			
			yield return new WaitForSeconds (Random.Range (FlyTimeIntervalMin, FlyTimeIntervalMax));
			
			Run ();
			
			yield return new WaitForSeconds (Random.Range (RunTimeIntervalMin, RunTimeIntervalMax));
		}
	}
	
	
	void EnableThursters (bool enable)
	{
		foreach (var t in Thursters) {
			t.gameObject.SetActive (enable);
			// Fast-forwards each particle system 3 seconds so its effect appears already under
			// way.
			t.Simulate (3f);
		}
	}

		
	void Update ()
	{	
		if (!Alive) {
			return;
		}
		// While alive the destination is reset to the player every frame, so a waypoint from
		// AssignDestination only lasts until the next Update.
		_Target = playerTarget.transform.position;
		NavAgent.SetDestination (_Target);
		Navigate ();
		// if distance is low, assign new target
		Vector3 currentPosition = this.transform.position;
		
		// Horizontal distance only, since both points share _Target.y; within DistanceThreshold a
		// random waypoint near the tank is picked.
		if (Vector3.Distance (new Vector3 (currentPosition.x, _Target.y, transform.position.z), new Vector3 (_Target.x, _Target.y, _Target.z)) < DistanceThreshold) {
			AssignDestination ();
		}
		
		
		FireTimer += Time.deltaTime;
		
		
		// FireTimer resets whether or not the player was in range, so a range check happens once
		// per ReloadTime (20 seconds by default).
		if (FireTimer >= ReloadTime) { 
			
			TargetPlayer ();
			FireTimer = 0;
		}
		
	}
	
	
	   
	void AssignDestination ()
	{
		GameObject point = GameObject.FindGameObjectWithTag("PlayerTank");
		Vector2 SampleDirection=Random.insideUnitCircle;
		// The random circle direction, flat on the ground, so the sample lands on any side of the
		// tank, at most the radius (500 to 700) away.
		Vector3 SampleDirection3D=new Vector3(SampleDirection.x,0,SampleDirection.y);
		// Example: a direction of (0.5, 0) and a radius of 600 put the sample 300 units along x
		// from the tank, at the bot's own height.
		float Sampleradius=Random.Range(NavigationSampleMin,NavigationSampleMax);
		Vector3 samplePostion=new Vector3(point.transform.position.x, transform.position.y, point.transform.position.z);
		Vector3 FinalPosition=samplePostion+SampleDirection3D*Sampleradius;
		NavMeshHit waypoint;
		
		// The navmesh must lie within 1 unit of the sample; otherwise nothing changes and the old
		// target stays.
		if (NavMesh.SamplePosition (FinalPosition, out waypoint, 1f, NavMesh.AllAreas)) {
			_Target = waypoint.position;
			if (NavAgent && NavAgent.enabled) {
				NavAgent.SetDestination (waypoint.position);
						
			}
			
		}
				
				
	}

	
	/// <summary>
	/// Turns the agent's desired velocity into animator input: its part along the body's forward
	/// becomes Vertical, and the signed turn angle times 5 becomes Horizontal. Example: a desired
	/// velocity straight to the right gives Vertical 0 and Horizontal about 1.57 × 5 = 7.85.
	/// </summary>
	void Navigate ()
	{
		float speed;
		float horizontalRotation;
		if (LookAtPlayer) {
			speed = 0;
			horizontalRotation = 0;
		} else {
			speed = Vector3.Project (NavAgent.desiredVelocity, transform.forward).magnitude;
			horizontalRotation = FindAngle (transform.forward, NavAgent.desiredVelocity, transform.up);
		}
		
		float multiplier = 5;
		horizontalRotation *= multiplier;
		
		
		GroundBotAnimator.SetFloat (GroundAnimatorParameters.HORIZONTAL, horizontalRotation * AnimationMultiplier);
		GroundBotAnimator.SetFloat (GroundAnimatorParameters.VERTICAL, speed * AnimationMultiplier);
		
		
	}

	
	void OnAnimatorMove ()
	{		
		
		// The deltaTime check avoids dividing by zero on paused frames; root motion then drives
		// both the agent's velocity and the body's rotation.
		if (Alive && GroundBotAnimator && GroundBotAnimator.enabled && NavAgent && Time.deltaTime > 0) {
			NavAgent.velocity = GroundBotAnimator.deltaPosition / Time.deltaTime;
			transform.rotation = GroundBotAnimator.rootRotation;
			
		}
	}

	public void Run ()
	{
		StartCoroutine ("RunRoutine");
	}
	
	/// <summary>
	/// Triggers the landing animation and mutes the rotor, then waits for FlyRoutine to report
	/// OnFeet before handing control back to the agent and the ground model.
	/// </summary>
	IEnumerator RunRoutine ()
	{
		TransitionBotAnimator.SetTrigger (TransitioningAnimatorParameters.TRIGGER_GROUND);
		
		helicopterSound.mute=true;
		transformerSound.Play();
		

		while (!OnFeet) {
			yield return null;
		}
		NavAgent.enabled = true;
		NavAgent.destination = _Target;
		GroundBotAnimator.enabled = true; 
		foreach (GameObject go in GroundBotModel) {
			go.SetActive (true);
		}
		foreach (GameObject go in TransitioningBotModel) {
			go.SetActive (false);
		}
			
	}

	public void Fly ()
	{
		StartCoroutine ("FlyRoutine");
	}
	
	/// <summary>
	/// Swaps to the transforming model and triggers takeoff, then waits on FlyingMode; while it
	/// holds, the bot yaws toward _Target, moves forward and drifts toward Altitude, and afterwards
	/// it sinks and sets OnFeet.
	/// </summary>
	IEnumerator FlyRoutine ()
	{
		
		OnFeet = false;
		GroundBotAnimator.enabled = false;
		foreach (GameObject go in GroundBotModel) {
			go.SetActive (false);
		}
		foreach (GameObject go in TransitioningBotModel) {
			go.SetActive (true);
		}
		transformerSound.Play();
		// The rotor starts 2 seconds in; PlayHelicopterSound also unmutes it after RunRoutine
		// muted it.
		Invoke("PlayHelicopterSound",2);
		
		
		TransitionBotAnimator.SetTrigger (TransitioningAnimatorParameters.TRIGGER_FLYING);
		while (!FlyingMode) {
			yield return null;
		}
		EnableThursters (true);
		
		while (FlyingMode) {
			if (!LookAtPlayer) {
				Quaternion targetRotation = Quaternion.LookRotation (new Vector3 (_Target.x, transform.position.y, _Target.z) - transform.position, transform.up);
				transform.rotation = Quaternion.Slerp (transform.rotation, targetRotation, Time.deltaTime);
				transform.Translate (Vector3.forward * FlyingSpeed * Time.deltaTime, Space.Self);
			}
			// Example: Altitude 50 and HeightThreshold 5 stop the climb once y is between 45 and
			// 55.
			if (Mathf.Abs (transform.position.y - Altitude) > HeightThreshold) {
				
				// Climbing happens through the agent's base offset, stepping toward Altitude from
				// above or below.
				NavAgent.baseOffset += Mathf.Sign (Altitude - transform.position.y) * Uplift * Time.deltaTime;
			}
			yield return new WaitForEndOfFrame ();
			
		}
		EnableThursters (false);
		// Lowers baseOffset by Uplift per second; with Uplift 10, closing a 40-unit gap to within
		// 5 takes about 3.5 seconds.
		while (Mathf.Abs (transform.position.y - DefaultHeight) > HeightThreshold) {
			NavAgent.baseOffset -= Uplift * Time.deltaTime;
			yield return null;
			
				
		}
		
		transform.position = new Vector3 (transform.position.x, DefaultHeight, transform.position.z);
	
		OnFeet = true;
		
		TransitionBotAnimator.transform.localPosition = Vector3.zero;
			
	}

	/// <summary>
	/// Signed angle in radians from fromVector to toVector about upVector; with up as the axis, a
	/// target to the right gives a positive value.
	/// </summary>
	float FindAngle (Vector3 fromVector, Vector3 toVector, Vector3 upVector)
	{
		
		
		// If either of the two vectors is 0, the angle is always 0.
		if (toVector == Vector3.zero) {
			return 0;
		}
		// We get the angle.
		float angle = Vector3.Angle (fromVector, toVector);
		// Then we get the sign of the angle with some mathematical magic.
		Vector3 normal = Vector3.Cross (fromVector, toVector);
		angle *= Mathf.Sign (Vector3.Dot (normal, upVector));
		// We need to convert the angle to radians.
		angle *= Mathf.Deg2Rad;
		return angle;
	}

	void TargetPlayer ()
	{
		// Only starts an attack inside AttackingRange (400 by default); Target must already be set
		// here.
		if (Vector3.Distance (transform.position, Target.transform.position) < AttackingRange) {
			StartCoroutine ("AimAndShoot");
		}
				
	}
	
	/// <summary>
	/// Raises LookAtPlayer, waits until Top's yaw is within 2 degrees of the yaw toward Target,
	/// then fires for FiringTime seconds.
	/// </summary>
	IEnumerator AimAndShoot ()
	{
		
		SetDamage ();
		LookAtPlayer = true;
		Quaternion playerRotation = Quaternion.LookRotation (Target.transform.position - transform.position, Vector3.up);
		Quaternion finalRotation = Quaternion.Euler (new Vector3 (0, playerRotation.eulerAngles.y, 0));
		
		
		
		while (Mathf.Abs (finalRotation.eulerAngles.y - Top.transform.eulerAngles.y) > 2) {
			playerRotation = Quaternion.LookRotation (Target.transform.position - transform.position, Vector3.up);
			finalRotation = Quaternion.Euler (new Vector3 (0, playerRotation.eulerAngles.y, 0));
			yield return new WaitForEndOfFrame ();
		}
		
		
		float FiringElapsed = 0;
		float BulletElapsed = 0;
		float RocketElapsed = 0;
		
		
					
		// Both counters start at 0, so the first shots wait a full interval. With the defaults,
		// rockets go out about once a second, roughly nine or ten in all, and at most one bullet
		// fits.
		while (FiringElapsed <= FiringTime) {
			
			
			AnimationMultiplier = 0;						
			// Both rates are per second, so the intervals are their inverses: a BulletRate of 0.1
			// gives one bullet every 10 seconds.
			if (BulletElapsed >= (1 / BulletRate)) {
				BulletElapsed = 0;
				FireBullets ();
			}
			
			if (RocketElapsed >= (1 / RocketRate)) {
				RocketElapsed = 0;
				FireRocket ();
			}
			
			FiringElapsed += Time.deltaTime;
			BulletElapsed += Time.deltaTime;
			RocketElapsed += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
			
		}
		AnimationMultiplier =1;
		LookAtPlayer = false;
	}
	/// <summary>
	/// Pushes BulletDamage and RocketDamage onto every assigned bullet and rocket controller of
	/// both turrets; unassigned ones are skipped.
	/// </summary>
	void SetDamage ()
	{
		
		if (FireControllerFlying.bulletController)
			FireControllerFlying.bulletController.damage = BulletDamage;
		if (FireControllerFlying.rocketController_01)
			FireControllerFlying.rocketController_01.damage = RocketDamage;
		if (FireControllerFlying.rocketController_02)
			FireControllerFlying.rocketController_02.damage = RocketDamage;
		if (FireControllerFlying.rocketController_03)
			FireControllerFlying.rocketController_03.damage = RocketDamage;
		
		
		if (FireController.bulletController)
			FireController.bulletController.damage = BulletDamage;
		if (FireController.rocketController_01)
			FireController.rocketController_01.damage = RocketDamage;
		if (FireController.rocketController_02)
			FireController.rocketController_02.damage = RocketDamage;
		if (FireController.rocketController_03)
			FireController.rocketController_03.damage = RocketDamage;
		
	}
	/// <summary>
	/// Fills Target if it is missing. While aiming, a grounded bot eases only Top toward the
	/// player's yaw and a flying bot turns its whole body; otherwise Top eases back to the body's
	/// heading.
	/// </summary>
	void LateUpdate ()
	{
		if (!Target) {
			
			Target = GameObject.FindGameObjectWithTag ("PlayerTank");
		}
		
		
		if (LookAtPlayer) {
			
			Quaternion playerRotation = Quaternion.LookRotation (Target.transform.position - transform.position, Vector3.up);
			Quaternion finalRotation = Quaternion.Euler (new Vector3 (0, playerRotation.eulerAngles.y, 0));
			
			if (!FlyingMode) {
				
				Top.transform.rotation = Quaternion.Slerp (Top.transform.rotation, finalRotation, Time.deltaTime);
			} else {
				transform.rotation = Quaternion.Slerp (transform.rotation, finalRotation, Time.deltaTime);
			}
		} else {
			Quaternion currentRotation = transform.rotation;
		
			if (!FlyingMode) {
				
				Top.transform.rotation = Quaternion.Slerp (Top.transform.rotation, transform.rotation, Time.deltaTime);
			}
		}
		
	}

	void FireRocket ()
	{
		
		
		if (!FlyingMode)
			FireController.RocketFire ();
		else
			FireControllerFlying.RocketFire ();
		
	}
	
	void FireBullets ()
	{
		
		if (FlyingMode)
			FireControllerFlying.BulletFire ();
		else
			FireController.BulletFire ();
		
	}

	/// <summary>
	/// Runs from hc.onDeath, hooked up in Start.
	/// </summary>
	public void AnimateDeath ()
	{
		
		Alive = false;
		
		// Stops movement, transitions and any attack still in progress.
		StopAllCoroutines ();
		
		Renderer[] Renderers1 = GroundBotAnimator.GetComponentsInChildren<Renderer> ();
		Renderer[] Renderers2 = TransitionBotAnimator.GetComponentsInChildren<Renderer> ();
		foreach (Renderer r in Renderers1) {
			// Renderers that carry a particle system keep their colour; every other renderer is
			// greyed.
			if (!r.particleSystem)
				r.material.color = Color.gray;
		}
		foreach (Renderer r in Renderers2) {
			if (!r.particleSystem)
				r.material.color = Color.gray;
		}
		
		GroundBotAnimator.enabled = false;
		
		TransitionBotAnimator.enabled = false;	
		NavAgent.enabled = false;

		// Active parts are unparented and given a heavy rigidbody. Example: v.x 0.5 and v.z 0 give
		// an impulse of (25000, 50000, 0), a velocity change of (2.5, 5, 0) on a mass of 10000.
		foreach (Transform t in PhysicsObjects) {
			if (t.gameObject.activeInHierarchy) {
				t.parent = null;
				t.gameObject.AddComponent<Rigidbody> ();
				t.collider.enabled = true;
				t.rigidbody.drag = 0;
				t.rigidbody.mass = 10000;
                Vector3 v = Random.insideUnitSphere;
				t.rigidbody.AddForce (new Vector3 (v.x, 1, v.z) * 50000, ForceMode.Impulse);
			}
			
		}
		Invoke ("DelayedDestroy", 5f);
	}

	/// <summary>
	/// Parts were unparented at death, so each one is destroyed on its own besides the bot.
	/// </summary>
	void DelayedDestroy ()
	{
		foreach (Transform t in PhysicsObjects) {
			Destroy (t.gameObject);
		}
		Destroy (gameObject);
	}

	void PlayHelicopterSound ()
	{
		helicopterSound.Play();
		helicopterSound.mute = false;
	}

	void OnTriggerStay ( Collider other)
	{
		// Only colliders whose root object is named PlayerTank1 count; the offset target lasts
		// until the next Update while alive replaces it.
		if (other.transform.root.name == "PlayerTank1") {
			_Target = new Vector3(other.transform.position.x+10,other.transform.position.y+10,other.transform.position.z+10);
		}
	}

	public void setActive()
	{
		_Target =  new Vector3(playerTarget.transform.position.x+10,playerTarget.transform.position.y+10,playerTarget.transform.position.z+10);
	}

	

}
