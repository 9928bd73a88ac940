using UnityEngine;

public class RotateFan : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 100 degrees every frame, so the speed depends on the frame rate.
		transform.Rotate(Vector3.up * 100);
	}
}
