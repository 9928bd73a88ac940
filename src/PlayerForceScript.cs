using UnityEngine;

public class PlayerForceScript : MonoBehaviour 
{
	public ConstantForce force;
	// Use this for initialization
	void Start ()
	{
		EnableForce();
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void EnableForce()
	{
		Debug.Log("force on "+force.gameObject.activeSelf);
		// Turns on only the ConstantForce component; the game object's active state is just
		// logged.
		force.enabled = true;
	}
	public void DisableForce()
	{
		Debug.Log("force off "+force.gameObject.activeSelf);
		force.enabled = false;
	}
}
