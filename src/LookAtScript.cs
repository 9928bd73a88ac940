/*
 * Each frame, turns toward the PlayerTank found in Start, kept level unless shoudLookAtY is set,
 * then adds yOffset degrees of yaw.
 */
using UnityEngine;

public class LookAtScript : MonoBehaviour
{
	
	private GameObject target;
	
	[SerializeField]
	private bool shoudLookAtY;
	public float yOffset = 45;
	
	void Start ()
	{
		target = GameObject.FindGameObjectWithTag ("PlayerTank");
	}
	
	void Update ()
	{
		Vector3 targetVector = new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z);
		if (shoudLookAtY) {
			
			targetVector.y = target.transform.position.y;
		}
		
		transform.LookAt (targetVector);
		
		transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y + yOffset, transform.eulerAngles.z);
		
	
	}

}
