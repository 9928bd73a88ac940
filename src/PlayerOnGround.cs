/*
 * Tracks ground contact in static isGround, cleared by any collision exit, and raises jumpLanding
 * briefly on landing.
 */
using UnityEngine;

public class PlayerOnGround : MonoBehaviour 
{
	public Animator animator;
	public bool flag;
	public static bool isGround = false;
	int temp = 1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == "ground")
		{
			isGround = true;
		}
		// The first collision only arms temp; each later ground collision sets jumpLanding for 0.3
		// seconds, as temp drops to 1 and at once returns to 2.
		if(col.gameObject.tag == "ground" && temp == 2)
		{
			Debug.Log("Collide");
			temp = 1;
			animator.SetBool("jumpLanding",true);
			Invoke("Delay",0.3f);
		}
		if(temp == 1)
			temp = 2;
	}
	void OnCollisionExit(Collision col)
	{
		isGround = false;
	}
	void Delay()
	{
		animator.SetBool("jumpLanding",false);
	}
	void Temp()
	{
		animator.SetTrigger("jumpLanding");
	}
}
