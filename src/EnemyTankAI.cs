/*
 * Moves an enemy tank around the player with the parent's NavMeshAgent and shoots rockets at it on
 * a timer. Update advances timers and keeps eight ring points around the player fresh. It picks a
 * new ring point by the chosen pattern when the agent arrives or the player blocks the way, and it
 * starts an attack when the attack timer runs out. FixedUpdate carries the attack out: it stops
 * the tank, swings the turret onto the player, fires once aligned, swings back and restores speed.
 * Freeze, set from outside, holds attacks and speed. Enforced-path mode replaces pattern targeting
 * with a walk through scene EnforcedPoint objects.
 */
using UnityEngine;
using System.Collections;
public class EnemyTankAI : MonoBehaviour {
	public int _Diff_Level;
	private NavMeshAgent agent;
	public GameObject turret;
	private Transform defaultTurretPosition;
	private GameObject PlayerTank;
	private ArrayList positionsAroundPlayer;
	public enum MovementPatterns
	{
		CIRCLE,
		ZIGZAG,
		RANDOM
	}
	/// <summary>
	/// Next ring index a movement pattern will try; TargetPositionIndex is the index of the
	/// destination last chosen, which checkPlayerCollision aims its ray at.
	/// </summary>
	public int currIndex = 0;
	public int TargetPositionIndex = 0;
	/// <summary>
	/// Patterns index ring points 0 to posCount - 1, so this must match the eight points
	/// RefreshCircularPoints adds.
	/// </summary>
	private int posCount = 8;
	/// <summary>
	/// Each ring point lies at a random multiple in this range of its offset vector; diagonal
	/// offsets are about 0.707 long, so a factor of 20 gives 20 units on an axis but about 14.1 on
	/// a diagonal.
	/// </summary>
	public float TargetPosNearBound = 10.0f;
	public float TargetPosFarBound = 30.0f;
	public float RefreshTargetsTime = 5.0f;
	/// <summary>
	/// Start overwrites both bounds with the turret reload time, so the random attack delay
	/// collapses to that single value.
	/// </summary>
	public float AttackDelayMin = 1.0f;
	public float AttackDelayMax = 3.0f;
	public float MaxAttackDistance = 200.0f;
	/// <summary>
	/// When set, the next arrival first tries a safe point; FindNearestSP clears it, so it acts
	/// once per setting.
	/// </summary>
	public bool Hide = false;
	public float StoppingDistance = 2.0f;
	public float safeDistanceThreshold = 100.0f;
	
	
	private float RefreshPointsTimer = 0.0f;
	private float AttackTimer = 0.0f;
	private float AttackCurrTimer = 0.0f;
	private float TurretTimer = 1.0f;
	private float ThresholdToReOrient = 5.0f;
	private float ReOrientThresholdDistance = 5.0f;
	private EnemyBotControl enemyBotController;
	private float TankMoveSpeed = 0.0f;
	private float TankAcceleration = 0.0f;
	private float TankAngularSpeed = 0.0f;
	private SafePoints[] safePoints;
	private ArrayList safe;
	private bool TargetAssigned;
	
	private bool check=true;
	
	public MovementPatterns pattern;
	private Vector3 LastPosition;
	public bool enforceTPath = false;
	private EnemyBotControl _EnemyBotAnim;
	private RaycastHit hit;
	private RaycastHit PlayerHit;
	private Vector3 direction;
	
	private bool PlayerInSight = false;
	
	public bool isPlayerInWay = false;
	private float collisionDetectionTimer;
	private HealthController healthController;
	private float FreezeAfterTime=2.0f;
	
	private float distance;
	
	private Vector3 PrevPos;
	/// <summary>
	/// False while the turret aims at the player, true while it swings back after firing.
	/// </summary>
	private bool RocketFired;
	public float UnFreezeAfterTime = 3.0f;
	private int currentPathIndex;
	private NavMeshPath path;
	private float TurretRotateSpeed = 2.0f;
	private float TankRotateSpeed = 0.5f;
	private bool TargetFound;
	private NavMeshHit navHit;
	private NavMeshPath _Path;
	private bool Freeze = false;
	
	private float FreezeTimer = 0.0f;
	private float UnfreezeTimer = 0.0f;
	private Quaternion TurretRotation;
	private Quaternion TankRotation;
	/// <summary>
	/// Set by Attack and cleared once the turret has swung back; while set, FixedUpdate runs the
	/// attack and Update stops turning the hull.
	/// </summary>
	private bool rotateTurret;
	private bool TankRotated = false;
	private bool attackWhileMoving;
	/// <summary>
	/// Turret rotation recorded just before shootTarget, used as the target of the swing back after
	/// firing.
	/// </summary>
	private Quaternion initialRotation;
	private EnforcedPoint[] enfPoints;
	/// <summary>
	/// Count of enforced points already handed to the agent; the one being driven to is
	/// enforceIndex - 1.
	/// </summary>
	private int enforceIndex;
	
	// Use this for initialization
	void Start () {
		check=true;
		healthController = GetComponent<HealthController>();
		_EnemyBotAnim = GetComponentInParent<EnemyBotControl>();
		LastPosition = transform.position;
		AttackDelayMin = AttackDelayMax = GetComponentInChildren<AIController>().reloadTime;
		agent = GetComponentInParent<NavMeshAgent>();
		TankMoveSpeed = agent.speed;
		TankAcceleration = agent.acceleration;
		TankAngularSpeed = agent.angularSpeed;
		enemyBotController = gameObject.GetComponentInParent<EnemyBotControl>();
		PrevPos = transform.position;
		PlayerTank = GameObject.FindGameObjectWithTag("PlayerTank");
		positionsAroundPlayer = new ArrayList();
		RefreshCircularPoints();
		AssignTarget();
		AttackTimer = UnityEngine.Random.Range(AttackDelayMin, AttackDelayMax);
		safe = new ArrayList();
		// Only safe points flagged isSafe at start-up go into safe, the list FindNearestSP
		// searches.
		safePoints = GameObject.FindObjectsOfType<SafePoints>();
		foreach (SafePoints safePoint in safePoints)
		{
			if(safePoint.isSafe)
				safe.Add(safePoint);
		}
		enfPoints = GameObject.FindObjectsOfType<EnforcedPoint>();
	}
	
	// Update is called once per frame
	void Update () {
		if(healthController.health<=0)return;
		RefreshPointsTimer += Time.deltaTime;
		AttackCurrTimer += Time.deltaTime;
		FreezeTimer += Time.deltaTime;
		collisionDetectionTimer += Time.deltaTime;
		if(Freeze)
		{
			UnfreezeTimer += Time.deltaTime;
			FreezeTimer = 0.0f;
		}
		if(collisionDetectionTimer >= 1.0f)
		{	
			isPlayerInWay = checkPlayerCollision();
			if(isPlayerInWay && !enforceTPath)
			{
				AssignTarget();
			}
			collisionDetectionTimer = 0.0f;
		}
		if(agent && !enforceTPath)
			chooseNextTarget();
		if(RefreshPointsTimer >= RefreshTargetsTime)
		{
			RefreshCircularPoints();
		}
		if(AttackCurrTimer >= AttackTimer && !Freeze)
		{
			
			initialRotation = turret.transform.rotation;
			shootTarget();
		}
		
		if(enforceTPath)
			AssignEnforcedTarget();
		
		Vector3 direction = (transform.parent.position - LastPosition).normalized;
		
		// The hull turns to its frame-to-frame direction of travel only when it moved more than
		// 0.01 units, which keeps LookRotation off a near-zero vector, and not during an attack.
		if(!rotateTurret && Vector3.Distance(transform.parent.position, LastPosition) > 0.01f)
		{
		transform.parent.rotation = Quaternion.LookRotation(new Vector3(direction.x,0,direction.z), Vector3.up);
		}
		LastPosition = transform.parent.position;
	}
	void FixedUpdate()
	{
		if(GetComponent<HealthController>().health <= 0){setSpeed(0.0f);return;}
		
		if(rotateTurret && !Freeze)
		{
			if(!RocketFired)
			{
				setSpeed(0.0f);
				turret.transform.rotation = Quaternion.Slerp(turret.transform.rotation, TurretRotation, Time.deltaTime * TurretRotateSpeed);
				
				// Re-aiming after each step keeps the turret following a moving player; the slerp
				// covers deltaTime × 2 of the remaining angle, about 4% per step at a 0.02 s
				// physics step.
				TurretRotation = Quaternion.LookRotation(PlayerTank.transform.position - turret.transform.position);
				
				Vector3 dir1 = TurretRotation.eulerAngles;
				if(Mathf.Abs(dir1.y - turret.transform.rotation.eulerAngles.y) < 10)_EnemyBotAnim.PlayAnimation(EnemyBotControl.EnemyBotAnim.Walk);
				// Firing needs the yaw of the aim and of the turret to agree within 2 degrees; the
				// walk animation starts earlier, within 10.
				if(Mathf.Abs(dir1.y - turret.transform.rotation.eulerAngles.y) < 2)
				{
					fireRocket();
					RocketFired = true;
					AttackTimer = UnityEngine.Random.Range(AttackDelayMin, AttackDelayMax);
				}
				// Holding AttackCurrTimer at zero stops Update from starting another attack while
				// this one runs.
				AttackCurrTimer = 0.0f;
			}
			else
			{
				turret.transform.rotation = Quaternion.Slerp(turret.transform.rotation, initialRotation, TurretRotateSpeed * Time.deltaTime);
				_EnemyBotAnim.PlayAnimation(EnemyBotControl.EnemyBotAnim.Walk);
				Vector3 tempRotation = initialRotation.eulerAngles;
				// Within 5 degrees of the recorded rotation the attack ends: flags clear, a new
				// delay is drawn and speed returns to default.
				if(Mathf.Abs(tempRotation.y - turret.transform.rotation.eulerAngles.y) < 5)
				{
					rotateTurret = false;
					RocketFired = false;
					AttackTimer = UnityEngine.Random.Range(AttackDelayMin, AttackDelayMax);
					restoreSpeedToDefault();
				}
				AttackCurrTimer = 0.0f;
			}
		}
		else if(!Freeze)
		{
			setSpeed(TankMoveSpeed);
		}
	}
	//Refresh positions around player
	private void RefreshCircularPoints()
	{
		
		if(PlayerTank == null)return;
		
		Vector3 PlayerEnemyDir = PlayerTank.transform.position + new Vector3(0.0f,0.0f,-1.0f) * UnityEngine.Random.Range(TargetPosNearBound, TargetPosFarBound);
		
		// Points go around the player at 45-degree steps from -z through +x, +z and -x, each with
		// its own random distance.
		positionsAroundPlayer.Clear();
		positionsAroundPlayer.Add(PlayerTank.transform.position + new Vector3(0.0f,0.0f,-1.0f) * UnityEngine.Random.Range(TargetPosNearBound, TargetPosFarBound));
		positionsAroundPlayer.Add(PlayerTank.transform.position + new Vector3(0.5f,0.0f,-0.5f) * UnityEngine.Random.Range(TargetPosNearBound, TargetPosFarBound));
		positionsAroundPlayer.Add(PlayerTank.transform.position + new Vector3(1.0f,0.0f,0.0f) * UnityEngine.Random.Range(TargetPosNearBound, TargetPosFarBound));
		positionsAroundPlayer.Add(PlayerTank.transform.position + new Vector3(0.5f,0.0f,0.5f) * UnityEngine.Random.Range(TargetPosNearBound, TargetPosFarBound));
		positionsAroundPlayer.Add(PlayerTank.transform.position + new Vector3(0.0f,0.0f,1.0f) * UnityEngine.Random.Range(TargetPosNearBound, TargetPosFarBound));
		positionsAroundPlayer.Add(PlayerTank.transform.position + new Vector3(-0.5f,0.0f,0.5f) * UnityEngine.Random.Range(TargetPosNearBound, TargetPosFarBound));
		positionsAroundPlayer.Add(PlayerTank.transform.position + new Vector3(-1.0f,0.0f,0.0f) * UnityEngine.Random.Range(TargetPosNearBound, TargetPosFarBound));
		positionsAroundPlayer.Add(PlayerTank.transform.position + new Vector3(-0.5f,0.0f,-0.5f) * UnityEngine.Random.Range(TargetPosNearBound, TargetPosFarBound));
		RefreshPointsTimer = 0.0f;
	}
	
	private void chooseNextTarget()
	{
		
		// Arrival means the agent's remaining distance has dropped below StoppingDistance; a safe
		// point is tried first when Hide is set, the movement pattern otherwise.
		if(agent.enabled && agent.remainingDistance < StoppingDistance)
		{
			TargetAssigned = false;
			if(Hide)
			{
				TargetAssigned = FindNearestSP();
			}
			if(!TargetAssigned)
			 AssignTarget();
			
			foreach (SafePoints safePoint in safePoints)
			{
				if(safePoint.isSafe)
					safe.Add(safePoint);
			}
		}
	}
	private void AssignTarget()
	{
		if(pattern == EnemyTankAI.MovementPatterns.CIRCLE)
		{
			CircularMovement();
		}
		else if(pattern == EnemyTankAI.MovementPatterns.RANDOM)
		{
			RandomMovement();
		}
		else if(pattern == EnemyTankAI.MovementPatterns.ZIGZAG)
		{
			ZigzagMovement();
		}
		
		_EnemyBotAnim.PlayAnimation(EnemyBotControl.EnemyBotAnim.Walk);
	}
	private void DelayToWalk()
	{
		_EnemyBotAnim.PlayAnimation(EnemyBotControl.EnemyBotAnim.Walk);
		agent.enabled = true;
	}
	private bool checkPlayerCollision()
	{
		direction = (Vector3)positionsAroundPlayer[TargetPositionIndex] - transform.position;				
		direction = direction / direction.magnitude;	//normalizing direction vector
		Physics.Raycast(transform.position, direction, out PlayerHit);
		Physics.Raycast(transform.position, direction, out hit);
		if(PlayerHit.collider && hit.collider)
		{
			if(PlayerHit.collider.CompareTag("PlayerTank") || hit.collider.CompareTag("PlayerTank"))
			{
				return true;
			}
		}
		return false;
	}
	private void CircularMovement()
	{
		// Walks the ring from currIndex until a point samples onto the NavMesh within 6 units,
		// leaving currIndex one past it; e.g. from 3, a failure at 3 and a success at 4 send the
		// tank to point 4 and leave currIndex at 5. Past point 7 it wraps to 0 and stops.
		while(!TargetFound)
		{
			if(currIndex >= posCount)
			{
				currIndex = 0;
				TargetPositionIndex = currIndex;
				break;
			}
			Vector3 TargetPosition = (Vector3)positionsAroundPlayer[currIndex];			
			TargetFound = NavMesh.SamplePosition(TargetPosition, out navHit, 6.0f, -1);
			if(agent.enabled)
			{
				agent.SetDestination(navHit.position);
				if(agent)
				{
					_Path = new NavMeshPath();
				}
			}
			TargetPositionIndex = currIndex;
			currIndex++;
		}
		TargetFound = false;
	}
	private void OrientInPath()
	{
		StartCoroutine("OrientInPathRoutine");
	}
	IEnumerator OrientInPathRoutine()
	{
		Vector3 PreviousPos = transform.position;
			yield return new WaitForSeconds(0.1f);
		while(true)
		{
			Vector3 dir = (transform.position - PreviousPos).normalized;
				Debug.Log("Pivoting" + Time.deltaTime);
				transform.rotation = Quaternion.LookRotation(new Vector3(dir.x,0,dir.z), Vector3.up);
			PreviousPos = transform.position;
			yield return new WaitForEndOfFrame();
		}
	}
	private void RandomMovement()
	{
		// Random start index; the loop walks on from it until a point samples onto the NavMesh,
		// and past the last point it wraps to 0 without one, as CircularMovement does.
		currIndex = UnityEngine.Random.Range(0,posCount);
		while(!TargetFound)
		{
			if(currIndex >= posCount)
			{
				currIndex = 0;
				TargetPositionIndex = currIndex;
				break;
			}
			Vector3 TargetPosition = (Vector3)positionsAroundPlayer[currIndex];			
			TargetFound = NavMesh.SamplePosition(TargetPosition, out navHit, 6.0f, -1);
			agent.SetDestination(navHit.position);
			TargetPositionIndex = currIndex;
			currIndex++;
		}
		TargetFound = false;
	}
	private void ZigzagMovement()
	{
		// Maps the index so that from 0 the tank visits 0, 7, 1, 6, 2, 5, 3, 4 and back to 0,
		// crossing the ring each time.
		if(currIndex == 4)
			currIndex = 0;
		else if(currIndex > 3)
		{
			currIndex = posCount - (currIndex + 1) + 1;
		}
		else
			currIndex = posCount - (currIndex + 1);
		Vector3 TargetPosition = (Vector3)positionsAroundPlayer[currIndex];
		
		TargetFound = NavMesh.SamplePosition(TargetPosition, out navHit, 6.0f, -1);
			agent.SetDestination(navHit.position);
			
			TargetPositionIndex = currIndex;
		TargetFound = false;
	}
	public void FreezeTank()
	{
		// With Freeze set, FixedUpdate leaves speed alone and Update starts no attacks, so the
		// tank stays at zero speed until UnFreezeTank.
		Freeze = true;
		
		if(agent)
		{
			agent.speed = 0.0f;
			
		}
	}
	public void UnFreezeTank()
	{
		Freeze = false;
		
		if(agent)
		{
			agent.speed = TankMoveSpeed;
		}
	}
	
	//Find out whether the bot is near a player to shoot it or not
	private void shootTarget()
	{
		//Shoot the player at random intervals, if the player is within shooting distance
		
		if(PlayerTank == null)return;
		distance = Vector3.Distance(PlayerTank.transform.position, transform.position);
		
		//Finding if the player is within sight of the enemy
		direction = PlayerTank.transform.position - transform.parent.position;				
		direction = direction / direction.magnitude;	//normalizing direction vector
		Physics.Raycast(transform.position, direction, out hit);
		Debug.DrawLine(transform.position, gameObject.transform.position + direction * 200.0f);
		// When the ray hits nothing, PlayerInSight keeps its value from the last check.
		if(hit.collider != null)
		{
			if(hit.collider.CompareTag("PlayerTank"))
				PlayerInSight = true;
			else
				PlayerInSight = false;
		}
		
		// If this fails, AttackCurrTimer is not reset, so the check repeats each frame until the
		// player is in range and in sight.
		if(distance < MaxAttackDistance && PlayerInSight && !Freeze)
		{
			int nAttackWhileMoving = UnityEngine.Random.Range(0,2);
			if(nAttackWhileMoving == 1)attackWhileMoving = true;
			else attackWhileMoving = false;
			Attack();
			AttackCurrTimer = 0.0f;
		}
	}
	private void Attack()
	{
		if(!attackWhileMoving)
		{
			agent.speed = 0.0f;
		}
		rotateTurret = true;
		TurretRotation = Quaternion.LookRotation(PlayerTank.transform.position - turret.transform.position);
		
	}
	private void refreshSafePoints()
	{
		safe.Clear();
		foreach (SafePoints safePoint in safePoints)
		{
			if(safePoint.isSafe)
				safe.Add(safePoint);
		}
	}
	private bool FindNearestSP()
	{
		// Hide is cleared first, so hiding is tried once whatever the result; the first safe point
		// in list order within safeDistanceThreshold wins.
		Hide = false;
		foreach(SafePoints safePoint in safe)
		{
			float pointDistance = Vector3.Distance(safePoint.transform.position, transform.position);
			if(pointDistance<safeDistanceThreshold)
			{
				agent.SetDestination(safePoint.transform.position);
				return true;
			}
		}
		return false;
	}
	
	private void restoreSpeedToDefault()
	{
		if(agent)
		{
				agent.speed = TankMoveSpeed;
		}
	}
	
	private void fireRocket()
	{
		enemyBotController.fireRocket();
	}
	
	private void setSpeed(float s)
	{
		agent.speed = s;
	}
	private void setAcceleration(float a)
	{
		agent.acceleration = a;
	}
	private void setStoppingDistance(float s)
	{
		agent.stoppingDistance = s;
	}
	private void setAngularSpeed(float a)
	{
		agent.angularSpeed = a;
	}
	private void OnTriggerEnter(Collider other)
	{
	}
	private void AssignEnforcedTarget()
	{
		if(enforceTPath)
		{
			// With three points: index 0 sends the tank to p0 and sets 1; within 15 units of p0 it
			// goes to p1, then to p2; within 15 units of p2, with the index equal to the length 3,
			// the index resets and enforced mode ends.
			if(enforceIndex == 0)
			{
				agent.SetDestination(enfPoints[enforceIndex].transform.position);
				enforceIndex++;
			}
			else
			{
				if(Vector3.Distance(transform.position, enfPoints[enforceIndex-1].transform.position) < 15.0f)
				{
					
					
					if(enforceIndex == enfPoints.Length)
					{
						enforceIndex = 0;
						enforceTPath = false;
					}
					else
					{
						agent.SetDestination(enfPoints[enforceIndex].transform.position);
						enforceIndex++;
					}
				}
				else
					agent.SetDestination(enfPoints[enforceIndex-1].transform.position);
			}
		}
	}
}
