/*
 * Plays legacy Animation clips named after EnemyBotAnim values and fires the bot's rockets.
 * PlayAnimation prefers the assigned ani component. Otherwise it uses the object's own animation
 * and records currentState. For Jump it blocks further changes for the clip's length, after which
 * disableJumpState lifts the block and switches to Walk.
 */
using UnityEngine;

public class EnemyBotControl : MonoBehaviour {

	public bool activateJumpMode;
	private bool IsJumpState;
	public enum EnemyBotAnim
	{
		Idle,
		Walk,
		Run,
		TurnLeft,
		TurnRight,
		Jump,
		Attack,
		Death,
		Navigate
}

	public EnemyBotAnim currentState =EnemyBotAnim.Idle;

	public Animation ani;

	public RocketController[] _Rocket;
    private bool flag = true;

	// Use this for initialization
	void Start () 
	{
		PlayAnimation (EnemyBotAnim.Idle);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	void Delay()
	{
		PlayAnimation (EnemyBotAnim.Jump);
	}

	public void PlayAnimation(EnemyBotAnim anim)
	{
		// Objects whose root is named Drone or HoverShip play no animation at all.
		if(transform.root.gameObject.name!="Drone" && transform.root.gameObject.name !="HoverShip")
		{

			if(ani!=null)
			{
				// The enum name is the clip name, and clips not found on the component are
				// skipped.
				if(ani[anim.ToString()])
				{
					ani.Play(anim.ToString());
				}
			}

			else if(animation!=null && animation[anim.ToString()] && !IsJumpState)
			{
				currentState = anim;
				animation.Play(anim.ToString());
				
				if(anim == EnemyBotAnim.Jump)
				{
					IsJumpState= true;
					Invoke("disableJumpState",animation[anim.ToString()].length);
				}
			}
		}
	}

	void disableJumpState()
	{
		IsJumpState = false;
		PlayAnimation (EnemyBotAnim.Walk);
	}

	void PlayMecunumAnimation()
	{
	}


	public void fireRocket()
	{
		if(gameObject.CompareTag("PlayerTank"))
		{
			FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.TankFire);
		}

		for(int i=0;i<_Rocket.Length;i++)
		{
			Vector3 fwd = new Vector3(0, 0, 100); 
			fwd = _Rocket[i].transform.TransformDirection(fwd);
			Debug.DrawLine (_Rocket[i].transform.position,fwd * 1000L);
			// Each rocket is fired with a null target.
			_Rocket[i].fire((GameObject)null);
		}
	}

	public void FireRocket(RocketController controller, Transform player)
	{
		controller.fire (player);
	}
}
