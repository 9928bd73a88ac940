/*
 * Player controller that takes hits from enemy rockets and applies damage to the shared
 * HealthManager unless the shield is up. Each hit flashes a hit sprite, and OnGameOver is raised
 * once health reaches zero. The shield grows, spins, and is later shrunk by a timed coroutine that
 * raises OnShieldDisaled. showGuns runs onShowGunComplete, which restores the HUD, enables fire
 * control and starts the timer. hideGuns reverses this.
 */
using UnityEngine;
using System.Collections;

public class PlayerScript : MonoBehaviour {
	#region variable Declarations
	private const float DEATH_TWEEN_TIME = 1f;
	private const float SHIELD_OFFSET_TIME = 5f;
	private const float SHIELD_TWEEN_TIME = 2f;
	private const float MAX_HEALTH = 100f;

	private float shieldTime = SHIELD_OFFSET_TIME;
	/// <summary>
	/// Update flips this every frame, so the player jitters back and forth by a millionth of a unit
	/// with no net drift.
	/// </summary>
	private float offsetForShake = -1f;
	private float hitTweenTime = 0.1f;

	public Timer timer;
	public HudScript hudScript;
	public bool immortal;
	public GameObject guns, shield;
	public MouseLook controlScript;
	public GameObject HUDItems, GameItems;
	public float dirNum = 0;
	public bool isHit = false;
	public AudioSource completeSound;
	
	private oldRocketScript hitBullet;
	/// <summary>
	/// Set once by gameoverFunctionality, after which setDamage ignores every hit.
	/// </summary>
	private bool isDead = false;
	public Transform movTransform;
	
	private Vector3 startLocalPos;
	
	private NavMeshAgent self;
	
	private bool isShieldEnabled = false;
	
	// Blood Splat 
	public tk2dSpriteAnimator BloodSplat;
	public CheckPointGuns[] GunsCheckPoint;
	public tk2dSprite hitSprite;
	private bool isHitSpriteAnimating = false;

	public Radar radar;
	#endregion
	#region Actions
	// Shield Disabled Notification
	public static event System.Action OnShieldDisaled;
	// Game Over notif
	public static event System.Action OnGameOver;
	#endregion
	#region Lifecycle Methods
	void Start() {
		updateStartingHealth();
		self = GetComponent<NavMeshAgent>();
	}
	
	void OnEnable() {
	}
	
	void OnDisable() {
		
	}
	#endregion
	#region Private Methods
	private void updateStartingHealth() {
		hudScript.updateHealthBar();
	}
	
	public void onMovementComplete() {
	}
	
	#endregion
	private void Update() {
		offsetForShake *= -1;
		transform.Translate (0.000001f * offsetForShake, 0, 0);
	}
	
	public void CalculateEnemyDirection(Transform target) {
		BloodSplat.Play ();
		Constants.isGotHit = true;
	}
	
	/// <summary>
	/// Returns the side of targetDir relative to fwd around up as 1, -1 or 0, from the sign of
	/// their cross product dotted with up.
	/// </summary>
	private float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		
		if (dir > 0f) {
			return 1f;
		} else if (dir < 0f) {
			return -1f;
		} else {
			return 0f;
		}
	}
	
	/// <summary>
	/// In dogfight missions the guns are hidden and the player tilts over one second. OnGameOver
	/// fires in every mission type.
	/// </summary>
	private void gameoverFunctionality() {
		hitSprite.gameObject.SetActive (false);
		isDead = true;
		LMC.gameplayOver = true;
		
		if(LMC.currentLevelData.missionType == LevelMissionType.DOGFIGHT) {
			guns.SetActive(false);
			LeanTween.rotate(gameObject, new Vector3(300f, 308f, 23f), DEATH_TWEEN_TIME);
		}
		
		if(OnGameOver != null) OnGameOver();
	}
	
	private void loadLoadingScene(){
		Application.LoadLevel("LoadingScene");
	}
	
	private void OnTriggerEnter(Collider collider) {
		// Enemy rockets are checked first, then ship rockets. Either kind deals its damage and
		// returns to the pool, and other colliders are ignored.
		hitBullet = collider.GetComponent<oldRocketScript>();
		
		if(hitBullet != null) {
			this.setDamage(hitBullet.getDamage());
			hitBullet.Recycle<oldRocketScript>();
			
		} else {
			ShipRocketScript pRocket = collider.GetComponent<ShipRocketScript>();
			
			if(pRocket != null) {
				setDamage(pRocket.getDamage());
				pRocket.Recycle<ShipRocketScript>();
			}
		}
	}
	
	public void setDamage(float pDamage) {
		if(isDead) {
			return;
		}
		
		// While the shield is up a hit does nothing. An immortal player still loses health and
		// sees the flash but never reaches game over.
		if(!isShieldEnabled) {
			HealthManager.DeductHealth(pDamage);
			hudScript.updateHealthBar();
			
			animateHitEffect();
			
			if(HealthManager.HealthValue <= 0 && !immortal) {
				gameoverFunctionality();
			}
		}
	}
	
	public bool isPlayerDead() {
		return isDead;
	}
	
    public void moveplayer(Transform moveTransForm, EnemySpawnManager spawn) {
    }
    public void directStart(Vector3 pos) {

        // Places the player and restores guns, HUD and radar, and opens the tutorial panel if it
        // has not been shown yet.
        this.transform.position = pos;
        controlScript.showGuns();
        Methods.stopSound(completeSound);
        if (!PreferenceManager.getGameTutorialShowin())
        {
            Debug.Log("Show tutorial");
            hudScript.TutorialPanel.SetActive(true);
        }
        HUDItems.SetActive(true);
        GameItems.SetActive(true);
        radar.enabled = true;

    }
    private void moveToNewPosition() {
		controlScript.showGuns ();
		Methods.stopSound(completeSound);
		if (!PreferenceManager.getGameTutorialShowin())
        {
            Debug.Log("Show tutorial");
            hudScript.TutorialPanel.SetActive(true);
        }
        HUDItems.SetActive(true);
		GameItems.SetActive (true);
    }
    public string GetLast(string source, int tail_length)
    {
        // Returns the whole string when the tail is at least its length, so GetLast("abcdef", 2)
        // gives "ef".
        if (tail_length >= source.Length)
            return source;
        return source.Substring(source.Length - tail_length);
    }
    public string GetIst(string source, int head_length)
    {
        // Same rule from the front, so GetIst("abcdef", 2) gives "ab".
        if (head_length >= source.Length)
            return source;
        return source.Substring(0, head_length);
    }
	public void updatePlayerDetails() {
		updateStartingHealth();
		controlScript.updateGunAndRate();
		showGuns();
	}
	
	public void hideGuns() {
		HUDItems.SetActive(false);
		// Fire control is cut one second after the HUD and guns are hidden.
		Invoke("dFire", 1f);
		guns.SetActive(false);
	}

	void dFire()
	{
		controlScript.disableFireControl ();
	}
	
	public void showGuns() {
		guns.SetActive(true);
		onShowGunComplete();
	}

	public void onShowGunComplete() {
		hudScript.updateHUD ();
		hudScript.disableEnableHudCamera ();
		 HUDItems.SetActive(true);
		 GameItems.SetActive(true);
		controlScript.enableFireControl ();
		Debug.Log ("Gun show complete");
		
		timer.startTime();
		
	}
	
	public void enableShield() {
		// Calls made while a shield is active are ignored, so they neither extend it nor start a
		// second spin.
		if(!isShieldEnabled) {
			isShieldEnabled = true;
			
			LeanTween.scale(shield, Vector3.one, SHIELD_TWEEN_TIME);
			
			StartCoroutine("disableShield");
			
			StartCoroutine("spinShield");
		}
	}
	IEnumerator spinShield(){
		while(true){
			yield return new WaitForEndOfFrame();
			// Spins 10 degrees per second about the vertical axis until disableShield stops it by
			// name.
			shield.transform.Rotate(new Vector3(0, 10 * Time.deltaTime, 0));
			yield return Methods._sync(this);
		}
	}
	
	IEnumerator disableShield() {
		// The shield lasts the stored invisibility level plus five seconds, so level 3 gives 8
		// seconds.
		yield return new WaitForSeconds(PreferenceManager.getInvisiabilityLevel() + SHIELD_OFFSET_TIME);
		
		isShieldEnabled = false;
		
		LeanTween.scale(shield, Vector3.zero, SHIELD_TWEEN_TIME);
		
		StopCoroutine("spinShield");
		
		if(OnShieldDisaled != null) OnShieldDisaled();
	}
	public void setHealth(float pValue) {
		// Deducts the gap between current and wanted health, so 80 current and 50 wanted deducts
		// 30.
		HealthManager.DeductHealth(getHealth() - pValue);
		hudScript.updateHealthBar();
	}
	
	public float getHealth() {
		return HealthManager.HealthValue;
	}
	
	private void animateHitEffect() {
		// A hit during a running flash stops the old timer and restarts it, so the flash lasts
		// hitTweenTime after the latest hit.
		if(!isHitSpriteAnimating) {
			onHitStart();
		}
		else {
			StopCoroutine("hitEffectRoutine");
			hitSprite.gameObject.SetActive(false);
			onHitStart();
		}
	}

	private void onHitStart() {
		isHitSpriteAnimating = true;
		hitSprite.gameObject.SetActive(true);
		StartCoroutine("hitEffectRoutine");
	}
	
	IEnumerator hitEffectRoutine() {
		yield return new WaitForSeconds(hitTweenTime);
		
		hitSprite.gameObject.SetActive(false);
		isHitSpriteAnimating = false;
	}
	
	public void seeAtEnemy() {
	}
	
	private void onSeeAtEnemyEnd() {
		controlScript.resetRotations();
		controlScript.isMovementDisabled = false;
	}
}
