using UnityEngine;

/// <summary>
/// Drives the tank to Target by navmesh, facing it at once, and starts the engine sound after one
/// second.
/// </summary>
public class MoveTowardsTarget : MonoBehaviour {

	public GameObject Target;
	float speed;
	private NavMeshAgent nma;
	public AudioSource audios;
	// Use this for initialization
	void Start () 
	{
		nma = GetComponent<NavMeshAgent> ();
		nma.SetDestination (Target.transform.position);
		transform.LookAt (Target.transform);
		Invoke ("PlayTankSound", 1);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	public void PlayTankSound()
	{
		audios.Play ();
	}
}
