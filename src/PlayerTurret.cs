/*
 * Launches volleys of GuidedRocket copies, one from every pod per round, each given the same
 * damage and target and kept from hitting the ignoreCollision object. Start finds the sound
 * manager by object name and fixes rocketSpeed at 1000.
 */
using UnityEngine;

public class PlayerTurret : MonoBehaviour {
	public GameObject smoke;
	public GuidedRocket RocketInstance;
	public GameObject ignoreCollision;
	public float rocketSpeed;
	public float damage;
	public float ammoCount;
	private GuidedRocket launchedRocket;
	private RocketScript rocket;
	public float fireThreshold;
	public bool OverrideDamage;
	public float fireTimeDelta;
	public int FireBrustCount;
	private Tank3DSoundManager soundManager;
	public GameObject[] RocketPods;
	public float Rounds;
	
	void Start (){
		soundManager = GameObject.Find("SoundManager").GetComponent<Tank3DSoundManager>();
		rocketSpeed = 1000;			
	}
	
	public void fire (GameObject target = null){
		// Rounds is a float, so a fractional value rounds up: Rounds 2.5 with three pods runs
		// three passes for nine rockets.
		for(int i=0;i<Rounds;i++) // since original spacing was big,chassed twice to cover full Height
			for(int j=0;j<RocketPods.Length;j++)
				LaunchRocket(RocketPods[j].transform,target);
	}
	
	void LaunchRocket (Transform rocketPod, GameObject target = null)
	{ 
		GameObject smokePuff = (GameObject)GameObject.Instantiate(smoke, transform.position, transform.rotation);
		smokePuff.transform.parent = gameObject.transform;
		launchedRocket = (GuidedRocket)GameObject.Instantiate(RocketInstance, transform.position, transform.rotation);
		// Before parenting, localPosition is the world position, so the rocket starts at the pod;
		// parenting keeps that world pose, and the rocket then moves with the turret and takes the
		// pod's local rotation.
		launchedRocket.transform.localPosition = rocketPod.position;
		launchedRocket.transform.parent = transform;
		launchedRocket.transform.localRotation = rocketPod.localRotation;
		
		launchedRocket.damage = damage;
		
		// Set before the rocket's Start runs, so Start can resolve a Transformer target.
		launchedRocket.target = target;
		if (ignoreCollision.collider && ignoreCollision.collider.enabled)
			Physics.IgnoreCollision(launchedRocket.collider, ignoreCollision.collider);	
	}
}
