using UnityEngine;

public class LookAtMoveDirection : MonoBehaviour {
	AIController ai;
	private LookAtScript lookscript;
	Vector3 PrevPos;
	Vector3 CurrPos;
	BounceObject bounceScript;
	// Use this for initialization
	void Start () {
		PrevPos=CurrPos=transform.position;
		lookscript=GetComponentInChildren<LookAtScript>();
		lookscript.enabled=false;
		ai=GetComponentInChildren<AIController>();
		bounceScript=transform.GetComponentInParent<BounceObject>();
		bounceScript.enabled=false;
	}
	
	// Update is called once per frame
	void Update () {
		// Faces the direction of travel only while the player is out of range; in range the bounce
		// behaviour runs instead.
		if(!ai.PlayerInRange)
		{
			if(bounceScript.enabled)
			{
				bounceScript.enabled=false;
			}
		PrevPos=CurrPos;
		CurrPos=transform.position;
		// Standing still gives no direction, so the heading is kept.
		if(CurrPos!=PrevPos)
		{
			Quaternion rot=Quaternion.LookRotation(CurrPos-PrevPos);
			transform.rotation=Quaternion.Euler(rot.eulerAngles);
		}
		}else
			bounceScript.enabled=true;
	}


}
