/*
 * Steers a NavMeshAgent between random EnemyMovePoints, picking a new point once within twice the
 * agent's speed of the current one.
 */
using UnityEngine;

public class TankAI : MonoBehaviour {

	NavMeshAgent _Agent;
	EnemyMovePoint _Target;
	// Use this for initialization
	void Start () {
		_Agent = GetComponent<NavMeshAgent> ();
		_Target = EnemyPath.GetInstance ().GetRandomPoint ();
		// Stopping distance equals speed, inside the switch radius of 2×speed.
		_Agent.stoppingDistance = _Agent.speed;
	}
	
	// Update is called once per frame
	void Update () {
		if (Vector3.Distance (_Target.transform.position, transform.position) > _Agent.speed * 2.0f) {
			_Agent.SetDestination (_Target.transform.position);
		} else {
			_Target = EnemyPath.GetInstance ().GetRandomPoint ();
		}
	}
}
