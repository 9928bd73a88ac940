/*
 * Patrols a soldier between the two points under parentTargets that are nearest its start, pausing
 * at each. Update detects arrival or the player coming into range and calls TargetReached, which
 * stops the agent and sets the firing or resting pose. It then restarts the SwitchTarget
 * coroutine, which chooses the next point and resumes walking. functionCalled blocks re-entry
 * while the coroutine runs. AssignedWhilePlayerPresent lets the player-triggered stop happen at
 * most once until the player leaves range.
 */
using UnityEngine;
using System.Collections;

public class MoveSoldier : MonoBehaviour
{    
    private Transform[] Targets;
    public Transform parentTargets;
    public float BreakMin=2;
    public float BreakMax = 4;
    
    private float distanceThreshold=5;
    private float BreakTime;

    private Transform target1;
    private Transform target2;

    private Animator animator;
    private LookAtScript LaScript;

    private NavMeshAgent agent;
    private AIController Ai;

    private float defaultSpeed;

    private GameObject player;
    private bool AssignedWhilePlayerPresent = false;

    private Transform dest;
    private bool functionCalled = false;

	// Use this for initialization
	void Start () {

        // BreakTime is drawn once, so every pause of this soldier lasts the same time.
        BreakTime = Random.Range(BreakMin, BreakMax);
        player = GameObject.FindGameObjectWithTag("PlayerTank");
        LaScript = GetComponentInChildren<LookAtScript>();

        // GetComponentsInChildren includes parentTargets itself; the parent is no point and is
        // passed over below.
        Targets = parentTargets.GetComponentsInChildren<Transform>();
        Ai = GetComponentInChildren<AIController>();
        animator = GetComponentInChildren<Animator>();

        
        Transform nearest = Targets[0];
		Transform secondNearest = Targets[0];
		float distance = 0;
        agent = GetComponent<NavMeshAgent>();
        defaultSpeed = agent.speed;
        
        foreach (Transform target in Targets)
        {
            distance = Vector3.Distance(target.position, transform.position);
            
            // Keeps the nearest point and the second nearest; both start at
            // Targets[0], the parent, which any point replaces.
            if (target == parentTargets)
                continue;
            if (nearest == parentTargets || distance < Vector3.Distance(nearest.position, transform.position))
            {
                secondNearest = nearest;
                nearest = target;

            }
            else if (secondNearest == parentTargets || distance < Vector3.Distance(secondNearest.position, transform.position))
                secondNearest = target;
			
        }
        target1 = nearest;
        
        // The soldier walks to the second-nearest point first, so its first arrival sends it on to
        // the nearest.
        dest = target2 = secondNearest;

        agent.SetDestination(target2.position);


        LaScript.enabled = false;
        LaScript.transform.LookAt(target2.position);
        // SwitchTarget sets Anim 4 for movement with no player in range and 1 for movement with
        // the player in range. TargetReached sets 2 and 3.
        animator.SetInteger("Anim", 4);
        // While fireTrigger is false, Update keeps the look-at child facing dest.
        Ai.fireTrigger = false;
	}
	
	// Update is called once per frame
    void Update()
    {
        float distance = Vector3.Distance(dest.position, transform.position);
        if (distance < distanceThreshold && !functionCalled)
        {
            // With the player in range, arrival only stops the soldier. The coroutine is then
            // restarted below only if it has not run during this stay in range, otherwise the
            // soldier holds its position.
            TargetReached();
            if (!Ai.PlayerInRange)
            {
                // Stopping by name before starting leaves at most one string-started SwitchTarget
                // running.
                StopCoroutine("SwitchTarget");
                StartCoroutine("SwitchTarget");
            }
            
        }

        if (Ai && !Ai.fireTrigger)
            LaScript.transform.LookAt(dest.position);

        if (Ai.PlayerInRange)
        {
            if (!functionCalled && !AssignedWhilePlayerPresent)
            {
                TargetReached();
                StopCoroutine("SwitchTarget");
                StartCoroutine("SwitchTarget");
            }
            
        }
        else
        {
            AssignedWhilePlayerPresent = false;
        }
    }

    void TargetReached()
    {
		// At zero health or below nothing changes here, although Update still starts SwitchTarget
		// afterwards.
		if(gameObject.GetComponent<HealthController>().health > 0)
		{
		        Ai.fireTrigger = true;
		        // Disabling the agent halts the soldier. SwitchTarget enables it again before
		        // setting the next destination.
		        if (agent)
		            agent.enabled = false;

		        if (Ai.PlayerInRange)
		        {
		            animator.SetInteger("Anim", 2);
		            LaScript.enabled = true;
		        }
		        else
		        {
		            animator.SetInteger("Anim", 3);
		        }

		
		}
    }

    IEnumerator SwitchTarget()
    {
        functionCalled = true;
        AssignedWhilePlayerPresent = true;
        // With the player in range, the switch happens on the next frame instead of after
        // BreakTime.
        if (Ai.PlayerInRange)
        {
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(BreakTime);
        }
        if (agent)
        {
            // Without the player, the soldier alternates between the two points.
            if (!Ai.PlayerInRange)
            {
                agent.enabled = true;
                if (dest == target1)
                {
                    agent.SetDestination(target2.position);
                    dest = target2;
                }
                else
                {
                    dest = target1;
                    agent.SetDestination(target1.position);
                }
            }
            else // if the player is in range choose the targets depending on the players position
            {
                agent.enabled = true;

                float distanceToTarget1 = Vector3.Distance(target1.position, player.transform.position);
                float distanceToTarget2 = Vector3.Distance(target2.position, player.transform.position);

                // Example: if target1 is 10 units from the player and target2 is 25, the soldier
                // goes to target1. A tie goes to target2.
                if (distanceToTarget1 < distanceToTarget2)
                {
                    dest = target1;
                    agent.SetDestination(target1.position);
                }
                else
                {
                    agent.SetDestination(target2.position);
                    dest = target2;
                }
            }


        }
        LaScript.enabled = false;
        Ai.fireTrigger = false;
        LaScript.transform.LookAt(dest.position);

        if (Ai.PlayerInRange)
        {
            animator.SetInteger("Anim", 1);
        }
        else
        {
            animator.SetInteger("Anim", 4);
        }
        // Clearing this last lets Update react to the next arrival.
        functionCalled = false;

    }



}
