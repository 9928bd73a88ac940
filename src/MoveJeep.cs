/*
 * Drives a NavMeshAgent between targets picked at random. It picks a new target whenever the jeep
 * comes within distanceFromTarget of the current one.
 */
using UnityEngine;

public class MoveJeep : MonoBehaviour {

    public Transform[] Targets;
    private int index;
    private NavMeshAgent agent;
    public int distanceFromTarget = 5;
    private Transform currentTarget;
    
	// Use this for initialization
	void Start () {
        index = Random.Range(0, Targets.Length);
        agent = GetComponent<NavMeshAgent>();
        agent.SetDestination(Targets[index].position);
        currentTarget = Targets[index];
        gameObject.transform.LookAt(Targets[index].position);


	}
	
	// Update is called once per frame
	void Update () {
        Vector3 targetPosition = Targets[index].position;
        // The target's height is replaced by the jeep's, so only the horizontal gap counts. The
        // random pick can repeat the same target, and the jeep then stays put.
        float d1 = Vector3.Distance(new Vector3(targetPosition.x, transform.position.y, Targets[index].position.z), transform.position);
        float d2 = Vector3.Distance(currentTarget.position, transform.position);
        if (d1 <= distanceFromTarget)
        {
            index = Random.Range(0, Targets.Length);
            agent.SetDestination(Targets[index].position);
            currentTarget = Targets[index];
            gameObject.transform.LookAt(Targets[index].position);
        }
        
	}
}
