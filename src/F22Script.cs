using UnityEngine;

public class F22Script : MonoBehaviour {
	// Use this for initialization
	public Transform[] WayPoints;
	void Start () {
		// A percent of 1 places the object at the end of the waypoint path.
		iTween.PutOnPath(gameObject,WayPoints, 1f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
