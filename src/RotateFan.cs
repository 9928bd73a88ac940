using UnityEngine;

public class RotateFan : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 100 degrees a second, whatever the frame rate.
		transform.Rotate(Vector3.up * 100 * Time.deltaTime);
	}
}
