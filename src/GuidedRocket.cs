/*
 * Flies a projectile straight ahead every frame and, while it holds a target, turns it almost
 * fully toward that target each frame. On first contact with anything not tagged Rocket, it spawns
 * an explosion unless IsBullet is set, destroys itself and deals damage based on the tag of what
 * it hit. A launcher can set target before Start runs, and Start then resolves a Transformer
 * target to its currently shown part through isTransformer. locateTarget and findnearestTarget
 * together pick the nearest matching object in a cone ahead.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuidedRocket : MonoBehaviour {
	public GameObject explosionParticle;
	public float acceleration;
	public float lerpFactor;
	public float damage = 3;
	public GameObject target;
	public GameObject target2;
	
	public float timeOut = 5.0f;
	public float thrust = 10.0f;
	
	public bool IsBullet;
	public bool isGuided;
	/// <summary>
	/// Start overwrites acceleration and lerpFactor whatever the Inspector holds; a null target is
	/// left as is, so the rocket just flies straight.
	/// </summary>
	void  Start (){
	    acceleration = 0.7f;
		if(target== null){		
		}
		else
			target=isTransformer(target);
		lerpFactor=0.99f;
	 }
	
	/// <summary>
	/// Inside this method target means the Collision, which hides the target field.
	/// </summary>
	void  OnCollisionEnter (Collision target){
	if(target.gameObject.CompareTag("Rocket"))
		return;
	if (transform.gameObject != null)
	{
		ContactPoint contact = target.contacts[0];
		Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
		if(!IsBullet)
		Instantiate(explosionParticle, contact.point, rotation);
		// Destroy only takes effect at the end of the frame, so the damage steps below still run.
		KillObject();
		if (target.gameObject.CompareTag("PlayerTank")) {
			if(!IsBullet)
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraEffects>().hitShakeCamera();
			// After the damage, an impulse is added whose X and Z signs are each picked by whether
			// Random.Range(0,10) is odd, so each axis gets ±0.7 × 5,000,000 = ±3,500,000 and the
			// push goes along one of four diagonals.
			target.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
			//apply force with random direction
			target.rigidbody.AddForce(new Vector3(Random.Range(0,10)%2!=0 ? -0.7f : 0.7f,0,Random.Range(0,10)%2!=0 ? -0.7f : 0.7f) * 5000*1000,ForceMode.Impulse);
		}else if  (target.gameObject.CompareTag("EnemyTank")) {
			// The NavMeshAgent is searched from the hit object upward and sent to the player's
			// current position; the call sits in a try block whose catch does nothing, so a
			// missing agent ends the step quietly.
			target.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
			// reget to player
			GameObject player = GameObject.FindGameObjectWithTag("PlayerTank");
			if(player != null){
				Vector3 playerPos =player.transform.position;			
				try{
				if(target.gameObject.GetComponentInParent<NavMeshAgent>().enabled)
				target.gameObject.GetComponentInParent<NavMeshAgent>().SetDestination(playerPos);
				}catch(System.Exception qe){					
				}
			}
		}else if  (target.transform.root.gameObject.CompareTag("EnemyTank")) {
			// Covers hits on a child collider whose root carries the EnemyTank tag: damage goes to
			// the root's HealthController, while the agent is still looked up from the hit child
			// upward.
			target.transform.root.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
			GameObject player = GameObject.FindGameObjectWithTag("PlayerTank");
			if(player != null){
				Vector3 playerPos =player.transform.position;			
				try{
				if(target.gameObject.GetComponentInParent<NavMeshAgent>().enabled)
				target.gameObject.GetComponentInParent<NavMeshAgent>().SetDestination(playerPos);				
				}catch(System.Exception e){					
				}
			}				
		} else if  (target.gameObject.CompareTag("SAM")) {
			target.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
		}
	}
	}
	
	/// <summary>
	/// Particle children stop emitting and are set to destroy themselves when done, then are
	/// detached so they outlive the rocket.
	/// </summary>
	private void KillObject ()
	{
		ParticleEmitter emitter = gameObject.GetComponentInChildren<ParticleEmitter>();
		if (emitter != null)
			emitter.emit = false;
		ParticleAnimator animator = gameObject.GetComponentInChildren<ParticleAnimator>();
		if (animator != null)
			animator.autodestruct = true;
		transform.DetachChildren();
		Destroy(gameObject);
	}
	
	void Update ()
	{
		// Moves along local forward at thrust × 20 units per second, e.g. thrust 10 gives 200,
		// whether or not there is a target.
		transform.Translate (Vector3.forward *thrust* Time.deltaTime * 20);
		if(target!= null)
		{
		Vector3 targetEulerAngle = Quaternion.LookRotation(target.gameObject.transform.position-transform.position).eulerAngles;
		// With lerpFactor 0.99 each frame covers 99% of the remaining turn, so the rocket points
		// at the target almost at once.
		transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.Euler(targetEulerAngle), lerpFactor);
		}
	}
	
	GameObject locateTarget() {
        // Gathers every collider in a sphere of radius 100 centred 20 units ahead of the rocket.
        Collider[] targets = Physics.OverlapSphere(transform.position + transform.forward * 20, 100);
        GameObject[] ctargets = new GameObject[targets.Length];
        for (int i = 0; i < ctargets.Length; i++)
        {            	
            ctargets[i] = targets[i].gameObject;            
        }
        return findnearestTarget(ctargets);
    }

    GameObject findnearestTarget(GameObject[] ctargets)
    {
        List<GameObject> suitableTargetList = new List<GameObject>();
	    GameObject suitableTarget;
		// Keeps the root of each object within 30 degrees of forward whose root name is one of the
		// three listed; several colliders under one root add that root several times, which does
		// not change the nearest pick.
		foreach(GameObject item in ctargets)
		{
		Debug.LogError("Current1 :" +item.transform.root.gameObject);
		float angle = Vector3.Angle(transform.forward,item.transform.position-transform.position);
		// set delta to 30
		if(angle<=30) {	
		if(item.transform.root.gameObject.name == "Transformer" || item.transform.root.gameObject.name == "EnemyTank" || item.transform.root.gameObject.name== "EnemyBot-1")	{
		suitableTargetList.Add(item.transform.root.gameObject);
		Debug.LogError ("Current :" + item.transform.root.gameObject);
		}
		}
		}
		if(suitableTargetList.Count>0){
		suitableTarget=suitableTargetList[0];
		// Linear scan for the smallest distance; the strict comparison keeps the earlier entry on
		// ties, e.g. roots at 40, 25 and 25 units yield the first one at 25.
		foreach(GameObject item in suitableTargetList)
		{
			Vector3 iteratedTargetDistance = item.transform.position-transform.position;
			if(Mathf.Abs(iteratedTargetDistance.magnitude) < Mathf.Abs((((suitableTarget.transform.position-transform.position))).magnitude))
			{
				suitableTarget = item;
			}
			Debug.LogError(suitableTarget);
		}
		return isTransformer(suitableTarget);
		}
		return null;
    }
	
	/// <summary>
	/// Returns the Transformer itself while its HIPS child is active, the FlyingBot's follow child
	/// when only FlyingBot is active, and the input unchanged in every other case, including null
	/// or another name.
	/// </summary>
	private GameObject isTransformer(GameObject suitableTarget)	{
	if(suitableTarget!=null && suitableTarget.name == "Transformer") {
	if(suitableTarget.gameObject.transform.Find("HIPS").gameObject.activeSelf) //if tank is active use this tab
	{
	return suitableTarget;
	} //else use flying bot part
	else if(suitableTarget.gameObject.transform.Find("FlyingBot").gameObject.activeSelf)
	{		
		suitableTarget=suitableTarget.gameObject.transform.Find("FlyingBot").gameObject;
		return suitableTarget.gameObject.transform.Find("follow").gameObject;
	}
	}
	return suitableTarget;
	}
}
