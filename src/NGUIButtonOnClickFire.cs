/*
 * Relays a button click by sending the configured message name to target through SendMessage.
 */
using UnityEngine;

public class NGUIButtonOnClickFire : MonoBehaviour {
	public GameObject target;
	
	public string message;

	public void OnClick()
	{
		target.SendMessage(message);
	}
}
