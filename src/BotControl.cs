/*
 * Drives a player unit from static joystick and fire-button events, subscribed in OnEnable and
 * removed in OnDisable. OnInput filters the stick vector, stores it and feeds it to the Animator.
 * LateUpdate turns Root toward that direction and then clears the stored vector, so each turn
 * needs fresh input. Start gives the rocket its damage and gathers the turret aim script and the
 * Animators under Top. OnFiringStart and OnFiringStop switch those Animators on and off.
 */
using UnityEngine;

public class BotControl : MonoBehaviour
{

	public AudioSource botSound;

	public Animator _AnimControl;



	public Transform Top, Root, Base;

	private Quaternion OriginalRot;
	public PlayerTurret _Rocket;
	private TurretAimScript _Turret;

	public GunController _Gun; public GunController _Gun2;
	private Vector3 Input;

	private float angle;

	Tank3DSoundManager soundmanager;
	Animator[] _FiringAnimators;

	public static class AnimState
	{
		public static class LocoMo
		{
			public const string Horizontal = "Horizontal";
			public const string Vertical = "Vertical";
		}
	}

	void OnEnable()
	{
		SingleJoyStickController.OnInput += OnInput;
		FiringButtonController.OnFiringStart += OnFiringStart;
		FiringButtonController.OnFiringStop += OnFiringStop;
	}
	void OnDisable()
	{
		SingleJoyStickController.OnInput -= OnInput;
		FiringButtonController.OnFiringStart -= OnFiringStart;
		FiringButtonController.OnFiringStop -= OnFiringStop;
	}
	void Start()
	{
		// _Turret, soundmanager and _FiringAnimators are only gathered when a rocket is assigned.
		if(_Rocket)
		{
			if(!_Rocket.OverrideDamage)
				_Rocket.damage = gameObject.GetComponent<HealthController>().damage;

			_Turret = GetComponentInChildren<TurretAimScript>();
			soundmanager = FindObjectOfType<Tank3DSoundManager>();
			_FiringAnimators = Top.GetComponentsInChildren<Animator>();
			// Starts with the firing Animators disabled until the first OnFiringStart event.
			OnFiringStop();
		}

	}
	void Update()
	{
		
	}

	void OnInput(Vector3 input)
	{
        // Tutorial flags filter the stick. HaltMovement zeroes it, and HaltTurning keeps only a
        // positive y: (0.5, -0.3, 0) becomes (0, 0, 0) and (0.5, 0.8, 0) becomes (0, 0.8, 0).
        if(Tank3DGamePlayTutorial.HaltMovement)
            input = new Vector3(0f,0f,0f);

        if (Tank3DGamePlayTutorial.HaltTurning)
            input = new Vector3(0f, (input.y > 0 ? input.y : 0f), input.z);

		Input = input;
		// The stick's x drives Vertical and its y drives Horizontal.
		_AnimControl.SetFloat ("Vertical", input.x);
		_AnimControl.SetFloat ("Horizontal", input.y);
	}


	

	public void fireRocket()
	{
		if(gameObject.CompareTag("PlayerTank"))
		{
			FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.TankFire);
		}
		Vector3 fwd = new Vector3(0, 0, 100); 
		fwd = _Rocket.transform.TransformDirection(fwd);
		Debug.DrawLine (_Rocket.transform.position,fwd * 1000L);
		_Rocket.fire(_Turret._Target);
	}

	public void fireGunBullets()
	{
		if(gameObject.CompareTag("PlayerTank"))
		{
			FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.GunFire);
		}
		Vector3 fwd = new Vector3(0, 0, 100); 
		fwd = _Gun.transform.TransformDirection(fwd);
		Debug.DrawLine (_Gun.transform.position,fwd * 1000L);
		_Gun.fire();
		_Gun2.fire();
        
    }



		
	void LateUpdate () 
	{

		if (Input.magnitude > 0 && !Tank3DGamePlayTutorial.HaltTurning)
		{

			OriginalRot = Top.rotation;
		
			// The dot with right is Input.x, so angle is asin(x) in degrees. For y < 0 it is
			// mirrored into the back half: x = 0.5 gives angle 30 and wSign -1, so -90 + (-90 -
			// 30) = -210.
			angle = Mathf.Rad2Deg * Mathf.Asin (Vector3.Dot (Input, Vector3.right));
			
			float wSign = ((Input.x >= 0) ? -1 : 1);
			
			
			if (Input.y < 0)
			{
				angle = wSign * 90 + (wSign * 90 - angle);
				
			}
			
			// Slerps from Base toward Top's rotation turned by angle about up, moving a
			// Time.deltaTime fraction of the way. Top's rotation is saved before and written back
			// after, so Top keeps the rotation it had before Root changes.
			Root.rotation =  Quaternion.Slerp(Base.rotation,  Quaternion.Euler(Top.rotation.eulerAngles + Vector3.up * angle), Time.deltaTime);
				

			Top.rotation = OriginalRot;

		
	}
		
	// Cleared after every LateUpdate, so turning only continues while OnInput keeps delivering
	// vectors.
	Input = Vector3.zero;
}

void OnFiringStart()
{
	foreach(Animator anim in _FiringAnimators)
	{
		anim.enabled = true;
		anim.enabled = true;
	}
		


}

void OnFiringStop()
{
	foreach(Animator anim in _FiringAnimators)
	{
		anim.enabled = false;
		anim.enabled = false;
	}



}

	private void PlayWalkSound()
	{
	}
	public void getTarget()
	{
		GameObject[] enemyTanks = GameObject.FindGameObjectsWithTag("EnemyTank");
		Vector3 dir =new Vector3(0,0,0);
		foreach(GameObject enemyTank in enemyTanks)
		{
			// dir is replaced by the offset to an enemy only when dir's length exceeds the gap
			// between the two position magnitudes. A nonzero dir then plays the gun sound, nudges
			// _Gun and half-slerps this transform.
			if(dir.magnitude>Mathf.Abs(transform.position.magnitude-enemyTank.transform.position.magnitude))
				dir = transform.position - enemyTank.transform.position;
		}
		
		Vector3 targetPosition = new Vector3(0,0,0);
		
		if(dir!=targetPosition)
		{
			FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.GunFire);
			Vector3 target = dir;
			_Gun.transform.Translate(Vector3.forward * 1 * Time.deltaTime);
			Vector3 _targetDir= Quaternion.LookRotation(target - transform.position).eulerAngles;
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler(_targetDir),0.5f);
			
			thrust += acceleration;
		}
        
    }
	
	private float thrust = 1.0f;
	
	private float acceleration = 10f;
}
