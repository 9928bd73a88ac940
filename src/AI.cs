using UnityEngine;

public class AI : MonoBehaviour {

	public Transform target;


	public NavMeshAgent self;
	
	
	void Start () {
		
		
	}
	
	
	
	// Update is called once per frame
	void Update () {
		
		// The destination is set again every frame so the agent keeps following the moving target.
		self.destination = target.transform.position;
		
	
	
	}
	
	
	
	
}
