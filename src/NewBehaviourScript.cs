/*
 * Drives an enemy bot that wanders around the player and shoots at it from time to time. Update
 * feeds the NavMeshAgent's desired velocity into the ground animator, and OnAnimatorMove turns the
 * animation's root motion back into agent velocity and rotation. Every ReloadTime seconds
 * AimAndShoot turns Top toward the player and fires through FireController, while LateUpdate
 * steers Top and FireController. On death the PhysicsObjects are thrown off and destroyed five
 * seconds later.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class NewBehaviourScript : MonoBehaviour {
	public GameObject _Pointer;
	public bool FlyingMode { get; set;}
	public Animator GroundBotAnimator;
	public GameObject[] GroundBotModel;
	public GameObject[] TransitioningBotModel;
	/// <summary>
	/// Found in Start; its automatic rotation is off, so heading comes from the animator's root
	/// rotation.
	/// </summary>
	private NavMeshAgent NavAgent;
	public ParticleSystem[] Thursters;
	private bool Alive = true;
	
	public Transform Top;
	private float DefaultHeight;
	
	/// <summary>
	/// Current wander point on the NavMesh; Start seeds it with the bot's own position until
	/// AssignDestination finds one.
	/// </summary>
	private Vector3 _Target;
	
	private float FireTimer;
	
	
	
	
	
	
	[Tooltip("Altitude at which bot flies")]
	public float Altitude;
	
	private bool OnFeet;
	/// <summary>
	/// True while AimAndShoot runs; it makes LateUpdate turn Top toward the player instead of back
	/// to the body's heading.
	/// </summary>
	private bool LookAtPlayer;
	
	//NOTE - This Script is currently very specfic to a single instance of turrets
	private GameObject Target;
	public TurretControllerTransformer FireController;
	
	public Transform[] PhysicsObjects;
	
	
	
	public float AttackingRange =400;
	
	public float FlyTimeIntervalMin = 10f; 
	public float FlyTimeIntervalMax = 15f;
	public float RunTimeIntervalMin = 10f;
	public float RunTimeIntervalMax = 15f;
	
	[Tooltip("Distance from target before object is announced reached")]
	public float DistanceThreshold = 10f;
	
	[Tooltip("Near range of distance from player to sample point for navigation")]
	public float NavigationSampleMin = 500f; 
	[Tooltip("Far range of distance from player to sample point for navigation")]
	public float NavigationSampleMax = 700f; 
	
	//Stats
	
	[Tooltip("Vertical distance from target before object is announced reached")]
	public float HeightThreshold = 5f;
	[Tooltip("Speed of bot in flying mode")]
	public float FlyingSpeed = 40f;
	[Tooltip("Vertical drift of bot in flying mode")]
	public float Uplift = 10f;
	[Tooltip("Interval in seconds between bot's firing")]
	public float ReloadTime = 20f;
	[Tooltip("Interval for which bot fires")]
	public float FiringTime = 10f;
	[Tooltip("Number of bullets fired per second - In float")]
	public float BulletRate = 0.1f; 
	[Tooltip("Number of rockets fired per second - In float")]
	public float RocketRate = 1f;
	
	
	public float BulletDamage = 1;
	public float RocketDamage = 20;

	public static class GroundAnimatorParameters {
		public const string VERTICAL = "Vertical";
		public const string HORIZONTAL = "Horizontal";
		
	}
	
	public static class TransitioningAnimatorParameters {
		public const string TRIGGER_FLYING = "Fly";
		public const string TRIGGER_GROUND = "Ground";
		

	}

	/// <summary>
	/// Scales both animator parameters; AimAndShoot sets it to 0 while firing so the legs stand
	/// still, and back to 1 after.
	/// </summary>
	private float AnimationMultiplier =1f;
	
	
	// Use this for initialization
	void Start () {
		foreach (Transform physicsObject in PhysicsObjects)
						physicsObject.collider.enabled = false;
		DefaultHeight = transform.position.y;
		NavAgent = GetComponent<NavMeshAgent>();
		NavAgent.updateRotation = false;
		_Target = transform.position;
		GetComponent<HealthController>().onDeath += AnimateDeath;
		AssignDestination();
		StartCoroutine("RandomMovement");
	}
	
	void TestKill()
	{
	}
	
	
	/// <summary>
	/// Every 10 to 15 seconds by default, drawn from the Fly interval fields, calls Run; the loop
	/// ends once Alive is false.
	/// </summary>
	IEnumerator RandomMovement()
	{
		while(Alive)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(FlyTimeIntervalMin,FlyTimeIntervalMax));
			
			Run();
		}
	}
	
	void EnableThursters(bool enable)
	{
		foreach(ParticleSystem Thurster in Thursters)
		{
			Thurster.gameObject.SetActive(enable);
			Thurster.Simulate(3); // Call simulate with an argument of greater than 1 to seek the animation forward.
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!Alive)
			return;
		Navigate();
		
		Vector3 Pos = transform.position;
		
		// Horizontal distance to the wander point: the y of both sides is the target's, so height
		// is ignored. Within DistanceThreshold a new point is chosen.
		if(Vector3.Distance(new Vector3(Pos.x,_Target.y,transform.position.z), new Vector3(_Target.x,_Target.y,_Target.z))<DistanceThreshold)
		{
			AssignDestination();
		}
		
		FireTimer += Time.deltaTime;
		// With the default ReloadTime of 20, a firing attempt starts every 20 seconds, whether or
		// not the player is in range.
		if(FireTimer >= ReloadTime){
			TargetPlayer();
			FireTimer = 0;
		}
		
		
		
	}
	void AssignDestination()
	{
		GameObject Player = GameObject.FindGameObjectWithTag(TagManager.PLAYER_TAG);
		// insideUnitCircle has length up to 1, so the offset is anywhere from 0 to
		// PositionVariance units. For example Rand (0.3, 0.4) with a variance of 600 gives an
		// offset of (180, 0, 240), 300 units from the player.
		Vector2 Rand = UnityEngine.Random.insideUnitCircle;
		Vector3 Direction = new Vector3(Rand.x,0,Rand.y);
		float PositionVariance = UnityEngine.Random.Range(NavigationSampleMin,NavigationSampleMax);
		
		Vector3 PlayerPos = new Vector3(Player.transform.position.x, 
		                                transform.position.y, 
		                                Player.transform.position.z);
		
		Vector3 TargetPos = PlayerPos + (Direction*PositionVariance);
		
		NavMeshHit HitInf;
		// Snaps to the NavMesh within 1 unit, any area. On a miss _Target is kept; if the bot had
		// already reached it, the next Update tries again.
		if(NavMesh.SamplePosition(TargetPos,out HitInf, 1f,-1))
		{

			_Target = HitInf.position;
			if(NavAgent && NavAgent.enabled)
			{
				NavAgent.SetDestination(HitInf.position);	
			}
		}
	}
	
	void Navigate()
	{
		float Vertical = 0f;
		float Horizontal = 0f;
		
		if(LookAtPlayer)
		{
			Vertical = 0;
			Horizontal = 0;
		}
		
		// Vertical is the forward speed and is never negative; Horizontal is the signed turn
		// angle, positive when the desired velocity lies to the right about transform.up. A
		// velocity 90 degrees to the right gives 1.571 radians, times 5 is 7.85.
		Vertical = Vector3.Project(NavAgent.desiredVelocity, transform.forward).magnitude; // Velocity with respect to x axis
		Horizontal = FindAngle(transform.forward, NavAgent.desiredVelocity, transform.up); // Angle in radians
		
		
		float multiplier = 5;
		Horizontal *= multiplier;
		
		GroundBotAnimator.SetFloat(GroundAnimatorParameters.HORIZONTAL, Horizontal * AnimationMultiplier);
		GroundBotAnimator.SetFloat(GroundAnimatorParameters.VERTICAL, Vertical*AnimationMultiplier);
	}
	
	void OnAnimatorMove()
	{
		// Runs only while alive with an active animator and agent; the deltaTime check avoids
		// dividing by zero on a zero-length frame.
		if(Alive && GroundBotAnimator && GroundBotAnimator.enabled && NavAgent && Time.deltaTime > 0)
		{
			NavAgent.velocity = GroundBotAnimator.deltaPosition / Time.deltaTime; // this lets the agent velocity be based on animation velocity, so they are in sync.
			transform.rotation = GroundBotAnimator.rootRotation; 
		}
	}
	
	public void Run()
	{
		StartCoroutine("RunRoutine");
	}
	
	/// <summary>
	/// Waits a frame at a time until OnFeet is true, then enables the agent and animator and
	/// resumes travel to _Target.
	/// </summary>
	IEnumerator RunRoutine()
	{
		while(!OnFeet)
			yield return null;
		
		NavAgent.enabled = true;
		NavAgent.destination = _Target;
		
		GroundBotAnimator.enabled =true;
		
		yield break;

		
		
	}	
	public void Fly()
	{
		StartCoroutine("FlyRoutine");
	}
	private float FindAngle(Vector3 fromVector, Vector3 toVector, Vector3 upVector) {
		if (toVector == Vector3.zero) return 0;
		var angle = Vector3.Angle(fromVector, toVector); // Angle in Degrees
		var normal = Vector3.Cross(fromVector, toVector);
		angle *= Mathf.Sign(Vector3.Dot(normal, upVector));
		
		angle *= Mathf.Deg2Rad;
		return angle;
	}
	
	
	#region Targetting and Firing
	private void TargetPlayer()
	{
		if(Vector3.Distance(transform.position,Target.transform.position)<AttackingRange)
			StartCoroutine("AimAndShoot");
	}
	
	IEnumerator AimAndShoot()
	{
		Debug.LogError("Aim and Shoot");
		
		SetDamage();
		LookAtPlayer = true;
		Quaternion lookAtPlayer = Quaternion.LookRotation(Target.transform.position -transform.position, Vector3.up);
		Quaternion lookAtPlayerYaw = Quaternion.Euler(new Vector3(0,lookAtPlayer.eulerAngles.y,0));
		
		float Timer = 0f;
		float bulletTimer = 0f;
		float rocketTimer = 0f;
		
		// Waits until Top's yaw is within 2 degrees of the player's; LateUpdate does the turning,
		// since LookAtPlayer is now true.
		while(Mathf.Abs(lookAtPlayerYaw.eulerAngles.y - Top.transform.eulerAngles.y) > 2)
		{
			lookAtPlayer = Quaternion.LookRotation(Target.transform.position -transform.position, Vector3.up);
			lookAtPlayerYaw = Quaternion.Euler(new Vector3(0,lookAtPlayer.eulerAngles.y,0));
			yield return new WaitForEndOfFrame();
		}
		
		
		Timer =0;
		bulletTimer = 0;
		rocketTimer =0;
		
		Debug.LogError("Timer "+Timer);
		Debug.LogError("Fire Tim "+FiringTime);
		Debug.LogError("Rocket Timer "+rocketTimer);
		Debug.LogError("Rocket Rate "+RocketRate);		
		
		while(Timer <= FiringTime)
		{
			Debug.LogError("Aim and Shoot Loop");
			AnimationMultiplier = 0;

			
			
			
			// With the default BulletRate of 0.1 the gap is 10 seconds; a rate of 0 makes the gap
			// infinite under float division, so that weapon never fires.
			if(bulletTimer>=1/BulletRate)	
			{
				bulletTimer =0;
				FireBullets();			
			}


			// RocketRate is rockets per second, so its inverse is the gap, as for BulletRate.
			if(rocketTimer >= 1/RocketRate)
			{
				Debug.LogError("fire");				
				rocketTimer =0;
				FireRocket();
				
			}

			
			Timer += Time.deltaTime;
			bulletTimer += Time.deltaTime;
			rocketTimer += Time.deltaTime;
			
			yield return new WaitForEndOfFrame();
		}
		AnimationMultiplier = 1;
		LookAtPlayer = false;
		yield break;

	}
	
	
	void SetDamage()
	{
		if(FireController.bulletController)
			FireController.bulletController.damage= BulletDamage;
		
		if(FireController.rocketController_01)
			FireController.rocketController_01.damage= RocketDamage;
		
		if(FireController.rocketController_02)
			FireController.rocketController_02.damage= RocketDamage;
		
		if(FireController.rocketController_03)
			FireController.rocketController_03.damage= RocketDamage;
	}
	#endregion
	
	#region animation events
	
	void LateUpdate()
	{
		
		// Looked up by the player tag on first use, and again whenever the player object is gone.
		if(!Target)
			Target  = GameObject.FindGameObjectWithTag(TagManager.PLAYER_TAG);
		if(LookAtPlayer){
			Quaternion lookAtPlayer = Quaternion.LookRotation(Target.transform.position -transform.position, Vector3.up);
			Quaternion lookAtPlayerYaw = Quaternion.Euler(new Vector3(0,lookAtPlayer.eulerAngles.y,0));
			// Slerp by deltaTime moves a fraction of the remaining turn each frame, so Top eases
			// in and slows as it nears the player's yaw.
			Top.transform.rotation = Quaternion.Slerp(Top.transform.rotation,lookAtPlayerYaw,Time.deltaTime);
		}else{
			Quaternion defaultTop = transform.rotation;
			
			Top.transform.rotation = Quaternion.Slerp(Top.transform.rotation,transform.rotation,Time.deltaTime);
			
			
		}
		Quaternion FireControllerLookat = Quaternion.LookRotation(Target.transform.position -FireController.transform.position, Vector3.up);
		FireController.transform.rotation = Quaternion.Slerp(FireController.transform.rotation,FireControllerLookat,Time.deltaTime);
	}
	
	
	void FireRocket()
	{
		Debug.LogError("Transformer Mode");
		FireController.RocketFire();
	}
	void FireBullets()
	{
		FireController.BulletFire();
	}
	#endregion
	
	public void AnimateDeath()
	{
		_Pointer.SetActive(false);
		Alive =false;
		StopAllCoroutines();
		Renderer[] Renderers= GroundBotAnimator.GetComponentsInChildren<Renderer>();
		foreach(Renderer render in Renderers)
		{
			if(!render.particleSystem)
				render.material.color = Color.gray;
		}
		
		GroundBotAnimator.enabled = false;
		NavAgent.enabled = false;
		
		foreach(Transform physicsObject in PhysicsObjects)
		{
			// Only active parts are thrown: each is unparented, given a Rigidbody of mass 10000
			// with no drag, and an impulse of 50000 along a random horizontal direction plus one
			// straight up.
			if(physicsObject.gameObject.activeInHierarchy)
			{
				physicsObject.parent =null;
				physicsObject.gameObject.AddComponent<Rigidbody>();
				physicsObject.collider.enabled= true;
				physicsObject.rigidbody.drag =0;
				physicsObject.rigidbody.mass =10000;
				Vector3 direction = UnityEngine.Random.insideUnitSphere;
				physicsObject.rigidbody.AddForce(new Vector3(direction.x,1,direction.z)*50000f,ForceMode.Impulse);
			}
		}
		Invoke("DelayedDestroy",5);
	}
	
	void DelayedDestroy()
	{
		
		// Destroys every listed piece, thrown or not, since unparented pieces would outlive the
		// bot.
		foreach(Transform physicsObject in PhysicsObjects)
		{
			Destroy(physicsObject.gameObject);
		}
	
		Destroy(gameObject);
	}
}
