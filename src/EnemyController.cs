using UnityEngine;
using System.Collections;

public class EnemyController : MonoBehaviour {
	public GameObject _Pointer;
	public Vector3 destination;
	public Animator GroundBotAnimator;
	public GameObject[] GroundBotModel;
	public GameObject[] TransitioningBotModel;
	NavMeshAgent NavAgent;
	public ParticleSystem[] Thursters;
	public Transform Top;
	private bool Alive = true;
	float DefaultHeight;
	private Vector3 _Target;
	/// <summary>
	/// The attacking range.
	/// </summary>
	public float AttackingRange = 1400f;


	/// <summary>
	/// The fly time interval minimum.
	/// </summary>
	public float FlyTimeIntervalMin=10;
	/// <summary>
	/// The fly time interval max.
	/// </summary>
	public float FlyTimeIntervalMax=15;

	/// <summary>
	/// The run time interval minimum.
	/// </summary>
	public float RunTimeIntervalMin=10;
	/// <summary>
	/// The run time interval max.
	/// </summary>
	public float RunTimeIntervalMax=15;

	/// <summary>
	/// How far from the navigation target will the object assume it is there
	/// </summary>
	[Tooltip ("Distance from target before object is announced reached")]
	public	float DistanceThreshold = 10;

	/// <summary>
	/// Minimum distance from player to take a sample for destination
	/// </summary>
	[Tooltip ("Near range of distance from player to sample point for navigation")]
	public	float NavigationSampleMin = 500;
	/// <summary>
	/// Maximum distance from player to take a sample for destination
	/// </summary>
	[Tooltip ("Far range of distance from player to sample point for navigation")]
	public	float NavigationSampleMax = 700;

	/// <summary>
	/// How far from above the navigation target will the object assume it is there
	/// </summary>
	[Tooltip ("Vertical distance from target before object is announced reached")]
	public	float HeightThreshold = 5;

	/// <summary>
	/// Bot will float at this altitude when it's a flying.
	/// </summary>
	[Tooltip ("Altitude at which bot flies")]
	public	float Altitude = 30;
	/// <summary>
	/// Speed at which bot flies
	/// </summary>
	[Tooltip ("Speed of bot in flying mode")]
	public	float FlyingSpeed = 40;
	/// <summary>
	/// Bot will drift by this amount to emulate gravity
	/// </summary>
	[Tooltip ("Vertical drift of bot in flying mode")]
	public float Uplift = 10;

	private float FireTimer;
	bool OnFeet=true;
	public bool FlyingMode { get; set; }

	[Tooltip ("Interval in seconds between bot's firing")]
	public float ReloadTime = 1;
	[Tooltip ("Interval for which bot fires")]
	public float FiringTime = 10;
	[Tooltip ("Number of bullets fired per second - In float")]
	public float BulletRate = 0.1f;
	[Tooltip ("Number of rockets fired per second - In float")]
	public float RocketRate = 1;
	bool LookAtPlayer =false;
	public float BulletDamage = 1;
	public float RocketDamage = 20;
	
	GameObject Target;
	public TurretControllerTransformer FireController;
	public Transform[] PhysicsObjects;
	float AnimationMultiplier=1;
	public bool chec = true;

	void Start() {


		destination = transform.position;		
		foreach (Transform child in PhysicsObjects) {
			// Part colliders stay off while the bot is alive and are switched on only when the
			// parts are thrown apart at death.
			child.collider.enabled=false;
		}
		DefaultHeight = transform.position.y;
		NavAgent = this.GetComponent<NavMeshAgent>(); 
		// Rotation is left to root motion in OnAnimatorMove, not to the agent.
		NavAgent.updateRotation = false;
		_Target = transform.position;
		GetComponent<HealthController>().onDeath += AnimateDeath;

		AssignDestination ();
		StartCoroutine ("RandomMovement");

		GameObject Player = GameObject.FindGameObjectWithTag (TagManager.PLAYER_TAG);
		NavAgent.destination = Player.transform.position;		
	}

	void TestKill(){
	}

	IEnumerator RandomMovement(){
			while (Alive) {
				yield return new WaitForSeconds (Random.Range(	FlyTimeIntervalMin,
				                                              FlyTimeIntervalMax));
				Run();
		}
	}

	void EnableThursters(bool enable){
		
		foreach (ParticleSystem child in Thursters) {
			child.gameObject.SetActive(enable);
			child.Simulate(3);		
		}

	}

	void Update() 
	{		
		if (!Alive)
						return;

		// The agent is pointed at destination every frame while the bot lives: the point
		// AssignDestination chose or the one OnTriggerStay last wrote.
		NavAgent.SetDestination (destination);

		Navigate ();
		Vector3 pos = this.transform.position;

		// Only the horizontal gap counts: the target's own height is reused on both sides, so a
		// bot standing above or below the sampled point still counts as arrived.
		if (	Vector3.Distance (new Vector3(	pos.x,_Target.y,this.transform.position.z),
		                                       new Vector3(	_Target.x,_Target.y,_Target.z)) <
		    DistanceThreshold) 
	{
			AssignDestination ();
		}

		// FireTimer counts down; an attack starts when it falls below this frame's delta, and the
		// timer is then set about ten seconds ahead.
		FireTimer -= Time.deltaTime;
		if (FireTimer < Time.deltaTime)// initiate an attack
		{
			if(Target != null){
				TargetPlayer ();
				FireTimer = Time.deltaTime + 10f;
			}

		}
	}

	void AssignDestination() 
	{
		GameObject Player = GameObject.FindGameObjectWithTag (TagManager.PLAYER_TAG);	

		Vector2 point = Random.insideUnitCircle;
		
		Vector3 playerOffset =  new Vector3(10f,0f, 10f);
		float distance = Random.Range (NavigationSampleMin,NavigationSampleMax);

		Vector3 playerPosition = new Vector3(	Player.transform.position.x,
		                                     this.transform.position.y,
		                                     Player.transform.position.z);

		Vector3    samplePoint =playerPosition + new Vector3(point.x, 0f, point.y) * distance;
		NavMeshHit _Hit;

		// The sample is taken at a random point round the player, at most distance away, with a 1
		// unit radius, so a point off the mesh leaves _Target and the agent's path unchanged.
		if (NavMesh.SamplePosition(samplePoint, out _Hit, 1.0f, NavMesh.AllAreas))
		{
			_Target = _Hit.position;
			destination = _Target;

			if (NavAgent && NavAgent.enabled) 
			{
				NavAgent.SetDestination (_Hit.position);
			}
		}
	}


	void Navigate() 
	{
		float forward = 0;
		float turn = 0;

		if(LookAtPlayer)
		{
			forward = 0;
			turn = 0;
		}
		else
		{
			// Only the part of the desired velocity along the bot's facing drives the walk blend,
			// so sideways demand turns the bot instead of walking it.
			forward = Vector3.Project(NavAgent.desiredVelocity, transform.forward).magnitude; 
			// The signed turn angle comes back in radians, so a 90 degree turn to the right gives
			// about 1.57 before the multiplier below.
			turn    = FindAngle(transform.forward, NavAgent.desiredVelocity, transform.up);					
		}

		float turnMultiplier = 5f; // Allows to decrease or increase the speed of turning Bot
		turn*= turnMultiplier;
		GroundBotAnimator.SetFloat (GroundAnimatorParameters.HORIZONTAL, turn*AnimationMultiplier);
		GroundBotAnimator.SetFloat	(GroundAnimatorParameters.VERTICAL	  , forward*AnimationMultiplier);

	}

	/// <summary>
	/// By Default while using Mecanim Animations, the root motion is applied to the object 
	/// along with the controller.Move().So the movement is taken over by the mecanim animator.
	/// Hence we override the function.
	/// </summary>
	void OnAnimatorMove()
	{
		if (Alive) {
			if (GroundBotAnimator && GroundBotAnimator.enabled && NavAgent && Time.deltaTime > 0.0f) 
			{
					// Root motion is converted into an agent velocity (delta position divided by
					// delta time), so the agent moves the body at the pace of the walking
					// animation. The zero-time check above keeps a paused frame from dividing by
					// zero.
					NavAgent.velocity = (GroundBotAnimator.deltaPosition) / Time.deltaTime;
					transform.rotation = GroundBotAnimator.rootRotation;
			}
		}
	}

	public void Run(){
		StartCoroutine ("RunRoutine");
	}

	IEnumerator RunRoutine(){ 
		
		// The agent and animator are re-enabled only once OnFeet is true; this bot never flies, so
		// it always is.
		while (!OnFeet) {	
			yield return null;
		}

		NavAgent.enabled = true;
		NavAgent.destination = _Target;
		GroundBotAnimator.enabled = true;
	}

	public void Fly(){
		StartCoroutine ("FlyRoutine");
	}
	float FindAngle(Vector3 fromVector, Vector3 toVector, Vector3 upVector) 
	{
		if (toVector == Vector3.zero)
			return 0f;
		float angle = Vector3.Angle(fromVector, toVector);
		Vector3 normal = Vector3.Cross(fromVector, toVector);
		// The sign of the cross product against up gives the side, so a target to the left yields
		// a negative angle.
		angle *= Mathf.Sign(Vector3.Dot(normal, upVector));
		angle *= Mathf.Deg2Rad;
		return angle;
	}

	void TargetPlayer(){
	
		if (Mathf.Abs (Vector3.Distance (this.transform.position, Target.transform.position)) < AttackingRange) {
			StartCoroutine("AimAndShoot");
		}

	}

	IEnumerator AimAndShoot(){
		
		Debug.LogError ("Aim and Shoot");
		SetDamage ();
		LookAtPlayer = true;
		Quaternion targetRotation = Quaternion.LookRotation (Target.transform.position - this.transform.position, Vector3.up);
		Quaternion rotation = Quaternion.Euler (new Vector3 (0, targetRotation.eulerAngles.y, 0));	
		
		// The turret must face the player's bearing within 2 degrees before fire starts. The
		// bearing is refreshed every frame while LateUpdate turns Top toward it.
		while (Mathf.Abs(rotation.eulerAngles.y- Top.transform.eulerAngles.y)>2) {
			targetRotation = Quaternion.LookRotation (Target.transform.position - this.transform.position, Vector3.up);
			rotation = Quaternion.Euler (new Vector3 (0, targetRotation.eulerAngles.y, 0));	
			yield return new WaitForEndOfFrame ();
		}
		
		float Timer = 0;	
		float BulletTimer = 0;	
		float RocketTimer = 0;	

		while (Timer <= FiringTime) {		
			// Setting the multiplier to zero holds the walking animation still while firing, and
			// through root motion that also stops the bot.
			AnimationMultiplier = 0;
			// BulletRate is in shots per second, so its inverse is the gap: 0.1 gives a bullet
			// every 10 seconds. A rate of zero gives an infinite gap and no bullets.
			if(BulletTimer >= 1/BulletRate){
				BulletTimer = 0;
				FireBullets();
			}
			// RocketRate is in rockets per second too, so a value of 1 gives one rocket per
			// second and 2 gives two.
			if(RocketTimer >= 1/RocketRate)
			{
				Debug.LogError ("fire");
				RocketTimer=0;
				FireRocket();
			}
			Timer+=Time.deltaTime;
			BulletTimer += Time.deltaTime;
			RocketTimer += Time.deltaTime;
			yield return new WaitForEndOfFrame ();						
		}
		AnimationMultiplier = 1;
		LookAtPlayer = false;

	}

	void SetDamage(){

		if (FireController.bulletController){
			FireController.bulletController.damage=BulletDamage;
		}
		if(FireController.rocketController_01){
			FireController.rocketController_01.damage=RocketDamage;}
		if(FireController.rocketController_02){
			FireController.rocketController_02.damage=RocketDamage;}
		if(FireController.rocketController_03){			
			FireController.rocketController_03.damage=RocketDamage;}
	}

	void LateUpdate(){
	
		if (!Target){
			Target = GameObject.FindGameObjectWithTag(TagManager.PLAYER_TAG);		
		}
		if(LookAtPlayer){
						Quaternion targetRotation = Quaternion.LookRotation (Target.transform.position - this.transform.position, Vector3.up);
						Quaternion rotation = Quaternion.Euler (new Vector3 (0, targetRotation.eulerAngles.y, 0));	
						// The Slerp factor is delta time, so the turret covers only a fraction of
						// the remaining angle each frame and slows as it closes in.
						Top.transform.rotation = Quaternion.Slerp (Top.transform.rotation, rotation, Time.deltaTime);
				}
		else{
						Quaternion rotation = transform.rotation;
						Top.transform.rotation = Quaternion.Slerp (Top.transform.rotation, transform.rotation, Time.deltaTime);
		}

		if (FireController) {

			// The fire controller aims at the player on all axes, unlike Top, which keeps only the
			// yaw.
			Quaternion targetRotation = Quaternion.LookRotation (Target.transform.position - FireController.transform.position, Vector3.up);
			FireController.transform.rotation = Quaternion.Slerp (FireController.transform.rotation, targetRotation, Time.deltaTime);
		}


	}
	void FireRocket(){		

		FireController.RocketFire();
	}
	void FireBullets(){

		FireController.BulletFire();
		
	}
	public static class GroundAnimatorParameters
	{
		public const string VERTICAL     = "Vertical";
		public const string HORIZONTAL	 = "Horizontal";
	}

	public static class TransitioningAnimatorParameters
	{
		public const string TRIGGER_FLYING     = "Fly";
		public const string TRIGGER_GROUND	 = "Ground";
	}

	public void AnimateDeath() 
	{
		_Pointer.SetActive (false);
		Alive = false;
		// Stopping coroutines ends any firing loop, so LookAtPlayer and AnimationMultiplier stay
		// as they were at the moment of death.
		StopAllCoroutines ();
		Renderer[] renderers = this.GroundBotAnimator.GetComponentsInChildren<Renderer> ();
				foreach (Renderer renderer in renderers) {
						// Particle renderers are skipped so that only solid parts turn grey.
						if (!renderer.particleSystem)
								renderer.material.color = Color.gray;
				}
		GroundBotAnimator.enabled = false;
		NavAgent.enabled = false;


		foreach (Transform child in PhysicsObjects) {
			// Only parts active in the hierarchy are detached and given physics. Inactive ones
			// stay parented and are still destroyed later.
			if(child.gameObject.activeInHierarchy){
				child.parent=null;
				child.gameObject.AddComponent<Rigidbody>();
				child.collider.enabled=true;
				child.rigidbody.drag=0;
				// The large mass goes with a large impulse: 50000 over 10000 gives an initial
				// speed of about 5 units per second, tilted upward because y is fixed at 1.
				child.rigidbody.mass=10000;
				Vector3 direction= Random.insideUnitSphere;
				child.rigidbody.AddForce(new Vector3(direction.x,1,direction.z)*50000f,
				                         ForceMode.Impulse);
			}

		}		

		// The pieces are left to fly for five seconds before they and the bot are destroyed.
		// Detached parts have to be destroyed one by one because they are no longer children.
		Invoke ("DelayedDestroy", 5f);
	}

	void DelayedDestroy() 
	{
		foreach (Transform child in PhysicsObjects)
			Destroy (child.gameObject);

		Destroy (this.gameObject);			
	}	

	void OnTriggerStay(Collider other){
		
		if(other.transform.root.name=="PlayerTank1"){
			destination= new Vector3(other.transform.position.x+10f,
						other.transform.position.y+10f,
			                          other.transform.position.z+10f);
		}
	}

}
