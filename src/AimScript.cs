using UnityEngine;

public class AimScript : MonoBehaviour {

	public float moveSpeed;
	
	private bool isMouseDown = false;
	
	Vector3 curPos;
	Vector3 prevPos;
	Vector3 differenceVect;
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	
		if(Input.GetMouseButtonDown(0)) {
			isMouseDown = true;
			curPos = Input.mousePosition;
		}
		if(Input.GetMouseButtonUp(0))
			isMouseDown = false;
		
		if(isMouseDown){
			// A press starts the drag where it is, so its first frame does not move the view.
			prevPos = curPos;
			curPos = Input.mousePosition;
			differenceVect = prevPos - curPos;
			
			Vector3 angls= transform.eulerAngles;
			// Horizontal mouse movement changes pitch and vertical movement changes yaw; roll is
			// kept at zero.
			transform.eulerAngles = new Vector3(angls.x + differenceVect.x,angls.y + differenceVect.y ,0);
		}
	}
}
