/*
 * Runs the in-game tutorial as a chain of dialogs. Each continue handler resumes the HUD and uses
 * Invoke delays to schedule the next step, which usually pauses the HUD again. Some steps open a
 * gate flag instead, and Update polls static Constants flags set by gameplay to advance when the
 * player zooms, fires or meets a dragon attack. While enabled it also listens for the HUD shield
 * and refill events that drive the air-strike and refill steps. Completion is saved through
 * PreferenceManager, and separate level-3 and level-5 paths show the dragon warnings.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour {

	public PlayerScript player;
	public HudScript hud;

	public TextMesh WelcomeText;
	public GameObject bg;
	public AnimateTweenUsingPositionArray welcomeDialog;
	public GameObject moveDialog;
	public GameObject airstrikeDialog;
	public GameObject refillDialog;
	public GameObject tutorialCompleteDialog;
	public GameObject navigationDialogue;
	public GameObject airstrikeArrow;
	public GameObject refillArrow;
	public GameObject instructionArrow;


	public GameObject AimTexture;

	/// <summary>
	/// Each step opens its gate when its dialog appears, and Update closes the gate on the first
	/// matching event so each step advances only once.
	/// </summary>
	bool CanCHeckFingerUp = false;
	bool CanCheckZoom = false;
	bool CanCheckZoomController = false;
	bool CanCheckFire = false;
	bool CanCheckDive = false;



	public AnimateTweenUsingPositionArray FireButton;
	public AnimateTweenUsingPositionArray ZoomButton;
	public AnimateTweenUsingPositionArray Fire2;

	public AnimateTweenUsingPositionArray WarningDialogue;
	public AnimateTweenUsingPositionArray AttackDialogue;

	public AnimateTweenUsingPositionArray WarningFire;
	public AnimateTweenUsingPositionArray AttackFire;

	public GameObject Arrow1;
	public GameObject Arrow2;
	public GameObject ArrowZoom;
	public GameObject ArrowZoomOut;
	public GameObject ArrowFire;

	public GameObject btnAirstrike;
	public GameObject btnInVul;
	public GameObject btnMines;
	public GameObject btnHealthUp;
	public GameObject btnPowerUp;

	public GameObject ZoomDialogue;
	public GameObject ZoomInOutDialogue;
	public GameObject FireDialogue;


	public GameObject tutorial2Dialog;

	// Use this for initialization
	void Awake () {
		// Deactivates itself as soon as it wakes, so nothing runs until something activates it
		// again.
		this.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
	// Releasing the pointer after the navigation hint hides the hint, and 1.5 seconds later the
	// zoom step opens.
	if(CanCHeckFingerUp && Input.GetMouseButtonUp(0))
		{
			CanCHeckFingerUp = false;
			navigationDialogue.SetActive(false);
			Invoke("showZoomDialogue",1.5f);
		}

	// Each Constants flag is cleared when consumed, so a later gate needs a fresh event.
	if(CanCheckZoom && Constants.ZoomPressed)
	{
		CanCheckZoom = false;
		ZoomButton.MoveToPostion(1,false,0f);
		Constants.ZoomPressed = false;
		ZoomDialogue.SetActive(false);
		Invoke("ShowZoomInOutDialogue",0.5f);
	}
	if(CanCheckZoomController && Constants.ZoomControllerPressed)
	{
		CanCheckZoomController = false;
		Constants.ZoomControllerPressed = false;
		ZoomInOutDialogue.SetActive(false);
		Invoke("ShowFireDialogue",1f);
			}

	if(CanCheckFire && Constants.PlayerHasFired)
	{
		CanCheckFire = false;
		Constants.PlayerHasFired = false;
		FireDialogue.SetActive(false);
		Invoke("ShowFireAgainDialogue",0.5f);
	}
	// Both dragon checks share one gate, so whichever attack comes first shows its dialog and the
	// other dialog is not shown.
	if(CanCheckDive && Constants.FlyingDragonAttackStart)
	{
		CanCheckDive = false;
		Constants.FlyingDragonAttackStart = false;
		AttackDialogue.MoveToPostion(0,false,0f,hud.OnPausePressed);
	}
	if(CanCheckDive && Constants.FireDragonAttackStart)
	{
		CanCheckDive = false;
		Constants.FireDragonAttackStart = false;
		AttackFire.MoveToPostion(0,false,0f,hud.OnPausePressed);
	}
	}

	/// <summary>
	/// Subscribes on enable and unsubscribes on disable, so the handlers stay paired. The welcome
	/// appears only while the tutorial is not saved as shown.
	/// </summary>
	void OnEnable()
	{
		HudScript.OnShieldPressed += OnAirStrikePressed;
		HudScript.OnRefillBtnPressed += OnRefillPressed;
		if (!PreferenceManager.getGameTutorialShowin())
			ShowWelcome();
	}
	void OnDisable()
	{
		HudScript.OnShieldPressed -= OnAirStrikePressed;
		HudScript.OnRefillBtnPressed -=OnRefillPressed;
	}


	void showTutorialTwo()
	{
		tutorial2Dialog.SetActive(true);
	}
	/// <summary>
	/// Re-enables the buttons, closes the dialog and backdrop, and resumes the HUD.
	/// </summary>
	void onTutorial2DialogPressed()
	{
		enableAllBtns();
		tutorial2Dialog.SetActive(false);
		hud.OnResumePressed();
		bg.SetActive(false);
	}
		


	void ShowWelcome()
	{
		bg.SetActive(true);
		welcomeDialog.MoveToPostion(0,false,0f,PauseHud);
	}

	void ShowWelcome1()
	{
		bg.SetActive(true);
		WarningDialogue.MoveToPostion(0,false,0f,hud.OnPausePressed);
	}

	void ShowWelcome2()
	{
		bg.SetActive(true);
		WarningFire.MoveToPostion(0,false,0f,hud.OnPausePressed);
	}

	void PauseHud()
	{
		hud.OnPausePressed();
	}

	/// <summary>
	/// Resumes, hides the welcome, and 2 seconds later the movement dialog pauses the HUD again.
	/// </summary>
	public void OnWelcomeContinuePressed()
	{
		hud.OnResumePressed();
		welcomeDialog.MoveToPostion(1,false,0f);
		bg.SetActive(false);
		hud.onStoreClosed();
		disableAllBtns();
		Invoke("showMovementDialog",2f);
	}

	public void showMovementDialog()
	{
		bg.SetActive(true);
		moveDialog.SetActive(true);
		hud.OnPausePressed();
	}

	/// <summary>
	/// Restores player movement, and after 2 seconds shows the navigation hint and turns the player
	/// toward the enemy.
	/// </summary>
	public void OnTouchContinuePressed()
	{
		bg.SetActive(false);
		moveDialog.SetActive(false);
		player.controlScript.isMovementDisabled = false;
		hud.OnResumePressed();
		Invoke("showNavigationDialogue",2f);
		Invoke("seeAtEnemy",2f);

	}
	
	public void showNavigationDialogue()
	{
		navigationDialogue.SetActive(true);
		CanCHeckFingerUp = true;
		// Each arrow ping-pongs 50 units left and back, 0.2 seconds a leg.
		LeanTween.moveX(Arrow1,Arrow1.transform.position.x-50,0.2f).setLoopPingPong();
		LeanTween.moveX(Arrow2,Arrow2.transform.position.x-50,0.2f).setLoopPingPong();

	}

	public void showZoomDialogue()
	{
		CanCheckZoom = true;
		ZoomDialogue.SetActive(true);
		ZoomButton.MoveToPostion(0,false,0f);
		LeanTween.moveX(ArrowZoom,ArrowZoom.transform.position.x-30,0.5f).setLoopPingPong();
	}

	public void ShowZoomInOutDialogue()
	{
		CanCheckZoomController = true;
		ZoomInOutDialogue.SetActive(true);
		LeanTween.moveY(ArrowZoomOut,ArrowZoomOut.transform.position.y-5,0.5f).setLoopPingPong();
	}
	public void ShowFireDialogue()
	{
		CanCheckFire = true;
		FireDialogue.SetActive(true);
		Fire2.MoveToPostion(0,false,0f);
		LeanTween.moveX(ArrowFire,ArrowFire.transform.position.x-30,0.5f).setLoopPingPong();
	}

	public GameObject ShootAgainDialogue;
	public void ShowFireAgainDialogue()
	{
		ShootAgainDialogue.SetActive(true);
		hud.OnPausePressed();
	}
	/// <summary>
	/// Closes through hud.onPauseNo rather than OnResumePressed, then starts the 5 second countdown
	/// to the air-strike step.
	/// </summary>
	public void onShootAgainPressed()
	{
		hud.onPauseNo();
		ShootAgainDialogue.SetActive(false);
		spawnEnemiesForTutorial();
	}

	/// <summary>
	/// Saves the level-3 tutorial as shown, resumes through Methods.resumeGame, and opens the
	/// dragon gate checked in Update.
	/// </summary>
	public void OnLevel3WarningPressed()
	{
		bg.SetActive(false);
		CanCheckDive = true;
		Methods.resumeGame();
		WarningDialogue.MoveToPostion(1,false,0f);
		PreferenceManager.setLevel3TutorialShown();
	}

	public void OnLevel3AttackPressed()
	{
		Methods.resumeGame();
		AttackDialogue.MoveToPostion(1,false,0f);
	}

	
	/// <summary>
	/// Same as the level-3 path, but saves the level-5 flag.
	/// </summary>
	public void OnLevel5WarningPressed()
	{
		bg.SetActive(false);
		CanCheckDive = true;
		Methods.resumeGame();
		WarningFire.MoveToPostion(1,false,0f);
		PreferenceManager.setLevel5TutorialShown();
	}
	
	public void OnLevel5AttackPressed()
	{
		Methods.resumeGame();
		AttackFire.MoveToPostion(1,false,0f);
	}

	void seeAtEnemy(){
		player.seeAtEnemy();
	}

	/// <summary>
	/// Only schedules the air-strike step 5 seconds later.
	/// </summary>
	public void spawnEnemiesForTutorial()
	{
		Invoke("useAirStrike",5f);
	}

	public void useAirStrike()
	{
		bg.SetActive(true);
		hud.OnPausePressed();
		airstrikeDialog.SetActive(true);
	}

	/// <summary>
	/// Unlocks only the invulnerability button, with a scale pulse and a pointing arrow.
	/// setUseEstimatedTime keeps both animating regardless of Time.timeScale.
	/// </summary>
	public void OnAirstrikeContinuePressed()
	{

		enableCollider(btnInVul,true);
		bg.SetActive(false);
		airstrikeDialog.SetActive(false);
		airstrikeArrow.SetActive(true);
		LeanTween.scale(btnInVul,new Vector3(1.2f,1.2f,1.2f),0.2f).setLoopPingPong().setUseEstimatedTime(true);
		LeanTween.moveX(airstrikeArrow,145,0.2f).setLoopPingPong().setUseEstimatedTime(true);

	}

	/// <summary>
	/// Runs on HudScript.OnShieldPressed, so any shield press while this is enabled resumes the
	/// game and schedules the refill step 8 seconds later.
	/// </summary>
	public void OnAirStrikePressed()
	{

		hud.OnResumePressed();
		airstrikeArrow.SetActive(false);
		Invoke("showRefillDialog",8);
		enableCollider(btnInVul,false);
		
		// Restores scale 1 alongside the cancel, because cancelling a tween leaves the button at
		// whatever size it had reached.
		btnInVul.transform.localScale = Vector3.one;
		LeanTween.cancel(btnInVul);
	}

	/// <summary>
	/// The power-up collider is enabled here, before the player presses continue.
	/// </summary>
	public void showRefillDialog()
	{
		bg.SetActive(true);
		hud.OnPausePressed();
		refillDialog.SetActive(true);
		enableCollider(btnPowerUp,true);
	}

	public void OnRefillContinuePressed()
	{
		enableCollider(btnPowerUp,true);
		bg.SetActive(false);
		refillDialog.SetActive(false);
		refillArrow.SetActive(true);
		LeanTween.scale(btnPowerUp,new Vector3(1.2f,1.2f,1.2f),0.2f).setLoopPingPong().setUseEstimatedTime(true);
		LeanTween.moveX(refillArrow,225,0.2f).setLoopPingPong().setUseEstimatedTime(true);
	}

	/// <summary>
	/// Runs on HudScript.OnRefillBtnPressed and mirrors OnAirStrikePressed, reaching the
	/// instruction step 10 seconds later.
	/// </summary>
	public void OnRefillPressed()
	{
		LeanTween.cancel(btnPowerUp);
		btnPowerUp.transform.localScale = Vector3.one;
		enableCollider(btnPowerUp,false);
		hud.OnResumePressed();
		refillArrow.SetActive(false);
		Invoke("showInsctructionDialog",10);

	}

	/// <summary>
	/// Points an arrow at the instructions and pauses, and OnRojerThat later resumes.
	/// </summary>
	public void showInsctructionDialog()
	{
		EnemySpawnManager spawnMan = GameObject.FindGameObjectWithTag("SpawnManager").GetComponent<EnemySpawnManager>();
		instructionArrow.SetActive(true);
		LeanTween.moveX(instructionArrow,-100,0.2f).setLoopPingPong().setUseEstimatedTime(true);
		hud.OnPausePressed();
	}

	public void OnRojerThat()
	{
		hud.OnResumePressed();
		instructionArrow.SetActive(false);
		Invoke("showTutorialCompleteDialog",3);
	}

	/// <summary>
	/// Saves completion as soon as the final dialog opens, so OnEnable won't replay the welcome
	/// even if continue is never pressed.
	/// </summary>
	public void showTutorialCompleteDialog()
	{
		bg.SetActive(true);
		PreferenceManager.setGameTutorialShown();
		hud.OnPausePressed();
		tutorialCompleteDialog.SetActive(true);
	}

	public void onTutorialContinuePressed()
	{
		bg.SetActive(false);
		hud.OnResumePressed();
		tutorialCompleteDialog.SetActive(false);
		// Deactivating triggers OnDisable, which removes the HUD handlers, and the remaining line
		// still runs afterwards.
		this.gameObject.SetActive(false);
		enableAllBtns();

	}
	void disableAllBtns()
	{
	}

	/// <summary>
	/// Re-enables colliders on three buttons, while btnAirstrike and btnMines are left as they are.
	/// </summary>
	public void enableAllBtns()
	{
		enableCollider(btnInVul,true);
		enableCollider(btnHealthUp,true);
		enableCollider(btnPowerUp,true);
	}

	void enableCollider(GameObject btn,bool isEnabled)
	{
		// Needs a collider on the given object.
		btn.collider.enabled = isEnabled;
	}
}
