/*
 * Moves the object in an endless chain of LeanTween moves to random points within Radius of its
 * start on the horizontal plane, keeping its height. Each finished move picks the next point and
 * starts another. The object is destroyed once its child HealthController reports health at or
 * below zero.
 */
using UnityEngine;
public class MoveShip : MonoBehaviour {

	private Vector3 initialPos;
	
	public float Radius = 10.0f;
	public float moveTimeEach = 4f;
	float RangeX, RangeY;

	Vector3 RandomVector;
	Vector3 targetPosition;
	Quaternion targetRotation;

	HealthController hc;
	// Use this for initialization
	void Start () 
	{
		hc = GetComponentInChildren <HealthController>();
		initialPos = transform.position;
		// The offset is up to Radius long, and only its x and z are used.
		RandomVector = Random.insideUnitSphere * Radius;

		targetPosition= new Vector3(transform.position.x+RandomVector.x,transform.position.y , transform.position.z + RandomVector.z);
		MoveShipLoop();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void MoveShipLoop()
	{
		targetRotation = Quaternion.LookRotation(RandomVector-transform.position,transform.up);
		LeanTween.move (gameObject, targetPosition, moveTimeEach).setEase (LeanTweenType.easeInOutSine).setOnComplete ((object obj) => {

			 
		
			// Later points are measured from initialPos, so the ship never strays more than Radius
			// from where it began.
			RandomVector = Random.insideUnitSphere * Radius;
			targetPosition= new Vector3(initialPos.x+RandomVector.x, initialPos.y, initialPos.z + RandomVector.z);
			if(hc.health<=0)
			{
				targetPosition= transform.position;

				Destroy(gameObject);
			}
			
			
			MoveShipLoop();
		});
	}
}
