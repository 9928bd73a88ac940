using UnityEngine;

public class ScaleLaser : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Grows the length by 0.5 per frame, so the rate depends on frame rate.
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z +0.5f );
	
	}
}
