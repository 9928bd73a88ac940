using UnityEngine;

/// <summary>
/// Marker only; MoveHoverShip collects these to form its route.
/// </summary>
public class WayPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
