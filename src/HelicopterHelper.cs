/*
 * Flies this object past the player. It picks one of four points 300 units along -x, -z, +x or +z
 * from the player's horizontal position at its own height, faces it, and moves forward about Speed
 * units per second until within Threshold. Then it picks again, stopping after the current leg
 * once the player object is gone.
 */
using UnityEngine;
using System.Collections;

public class HelicopterHelper : MonoBehaviour {
	private GameObject _Player;
	private Vector3[] RandomPoints;
	private Vector3 Target;
	private float Speed = 50.0f;
	private float Threshold = 20.0f;
	// Use this for initialization
	void Start () {
		_Player = GameObject.FindGameObjectWithTag("PlayerTank");
		RandomPoints = new Vector3[]{new Vector3(-300.0f, 0.0f, 0.0f),
																 new Vector3(0.0f, 0.0f, -300.0f),
																 new Vector3(300.0f, 0.0f, 0.0f),
																 new Vector3(0.0f, 0.0f, 300.0f)};
		// E.g. a player at (50, 0, 20), an own height of 80 and index 2 give a target of (350, 80,
		// 20).
		Target = RandomPoints[UnityEngine.Random.Range(0, 4)] + Vector3.up * transform.position.y + new Vector3(_Player.transform.position.x, 0.0f, _Player.transform.position.z);
		transform.LookAt(Target);
		HeliMovement();
	}
	private void HeliMovement()
	{
		StartCoroutine("HeliMovementRoutine");
	}
	IEnumerator HeliMovementRoutine()
	{
		while(_Player)
		{
			while(Vector3.Distance(Target, transform.position) > Threshold)
			{
				transform.Translate(Vector3.forward * Speed * Time.deltaTime, Space.Self);
				yield return new WaitForEndOfFrame();
			}
			if(_Player)
			{
				Target = RandomPoints[UnityEngine.Random.Range(0, 4)] + Vector3.up * transform.position.y + new Vector3(_Player.transform.position.x, 0.0f, _Player.transform.position.z);
				transform.LookAt(Target);
			}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
