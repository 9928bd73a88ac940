using UnityEngine;
using System.Collections;

/// <summary>
/// Wrecks a tank during the cut-scene after destroyAfterTime seconds: the AI is removed, the hull
/// blackened, gun and turret flung off, and smoke spawned.
/// </summary>
public class DestroyTankCinematics : MonoBehaviour {


	public Renderer[] toBlackenOnDeath;
	public Color deadColor;

	public GameObject gun;
	public GameObject turret;
	public Vector3 forceVectorGun;
	public Vector3 forceVectorTurret;
	public GameObject SmokeEffect;
	public float destroyAfterTime;
	GameObject smoke;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void destroyTank()
	{
		StartCoroutine ("destroyTankCoroutine");
	}

	public IEnumerator destroyTankCoroutine()
	{
		yield return new WaitForSeconds(destroyAfterTime);
		//now destroy this thing
		Destroy(transform.FindChild("AIController").gameObject);
		NavMeshAgent navMeshAgent = GetComponent<NavMeshAgent>();
		
		// Destroy takes effect at end of frame, so the agent can still be written below.
		Destroy(navMeshAgent);

		//stop the thing
		navMeshAgent.speed = 0;
		
		//blacken the damn tank
		for( int i = 0; i < toBlackenOnDeath.Length; ++i ) {
			// Renderer.materials returns per-renderer copies, so only this tank is darkened, not
			// the shared material.
			for( int j = 0; j < toBlackenOnDeath[i].materials.Length; ++j ) {
				toBlackenOnDeath[i].materials[j].color = deadColor;
			}
		}
		
		//fling the turret!
		// if on destruction we want to blow off the turret (which is just the turret) do that!
		int minForceX = -10;
		int maxForceX = 10;
		int minForceZ = -10;
		int maxForceZ = 10;
		
		// add Gun on destroy
		if(gun!=null && gun.GetComponent<Rigidbody>()==null)
		{
				gun.AddComponent<Rigidbody>();
				gun.AddComponent<BoxCollider>();
				// Sideways force is a random integer from -10 to 9 on x and z; the Inspector's y
				// is kept.
				forceVectorGun.Set(Random.Range(minForceX,maxForceX), forceVectorGun.y, Random.Range(minForceZ,maxForceZ));
				gun.rigidbody.AddForce(forceVectorGun,ForceMode.Impulse);
				
		}
		
		// add turret on destroy
		if(turret!=null && turret.GetComponent<Rigidbody>()==null)
		{
				turret.AddComponent<Rigidbody>();
				turret.AddComponent<BoxCollider>();
				forceVectorTurret.Set(Random.Range(minForceX,maxForceX), forceVectorTurret.y, Random.Range(minForceZ,maxForceZ));
				turret.rigidbody.AddForce(forceVectorTurret,ForceMode.Impulse);
				
		}
		smoke = Instantiate(SmokeEffect,transform.position,transform.rotation) as GameObject;
	}
}
