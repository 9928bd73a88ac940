/*
 * Turns drag gestures into camera look or scope zoom, and turns the fire button or the Space key
 * into raycast shots that damage enemies. updateGun picks the weapon from PreferenceManager or a
 * promo offer, shows one of 24 gun models and sets capacity, damage, zoom range and sway from
 * stored stats. Shots are counted in the shared Constants.Bullet_Fired; once that count reaches
 * capacity, the next tap starts the reload coroutines, which reset the count after
 * AirGunReloadtime. While zoomed, the field of view follows zoomLevel each frame and a repeating
 * LeanTween sway runs on CameraParent. A kill on the last remaining enemy plays a slow-motion
 * kill-shot sequence.
 */
using UnityEngine;
using System.Collections;
using System;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{
	public float minimumX = -360F;
	public float maximumX = 360F;

	/// <summary>
	/// Bounds in degrees for the accumulated pitch rotationY, which OnDrag clamps after every drag
	/// step.
	/// </summary>
	public float minimumY = -60F;
	public float maximumY = 60F;


	public float smoothing = 3;
	/// <summary>
	/// A 0.2 second value used in three places: the reload text blink interval, the blood splat
	/// hide delay and the value setGunsFiringRate leaves in FIRE_RATE.
	/// </summary>
	private const float BLOODSPLAT_DISABLE_TIME = 0.2f;
	public enum RotationAxes
	{
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}

	/// <summary>
	/// OnDrag acts only when this is MouseXAndY; with the other two values, drags change nothing.
	/// </summary>
	public RotationAxes axes = RotationAxes.MouseXAndY;
	/// <summary>
	/// ToggleZoom copies one of these two into currentSensitivity, and OnDrag multiplies each drag
	/// delta by it and by Time.deltaTime.
	/// </summary>
	public float noZoomSensitivity;
	public float zoomSensitivity;
	private float currentSensitivity;

	private float rotationY = 0f;

	public Bullet bulletPrefab;
	private bool isDown;
	/// <summary>
	/// Cleared by each shot in OnTap. Within this class it is set back to true only by OnEnable,
	/// enableFireControl and the enableFire coroutine.
	/// </summary>
	public bool canFire = false;

	private bool isTouchOver=true;
	
	private bool HitYes;

	public GameObject Player;
	
	public Canon Gun;

	private bool SwitchMuzzle = true;

	/// <summary>
	/// The FIRE_RATE.
	/// </summary>
	private float FIRE_RATE;


	/// <summary>
	/// Timer For Grenade Launcher.
	/// </summary>
	private int mGrenadeLauncherReLoadingTime = 0;


	/// <summary>
	/// The m time interval grenade.
	/// </summary>
	private int mGrenadeLauncherTotalDelay;

	private Vector2 pos = new Vector2(20, 40);
	private Vector2 size = new Vector2(96, 96);

	private float b2width = 80f;
	private float b2height = 40f;
	
	// Current swipe direction
	private FingerGestures.SwipeDirection direction;
	
	/// <summary>
	/// Starting values only: CalculateZoomMin overwrites minFOV and maxFOV whenever updateGun runs.
	/// </summary>
	public float minFOV = 10f;

	public float maxFOV = 45f;		
	[Range(0,1)]
	public float zoomLevel = 0.1f;
	
	public float defaultFOV = 60;
	
	
	[Range(0,1)]
	public float Stability = 0.5f;

	private float rotationX = 0f;
	private float tempX;
	private float tempY;
	private Animator Left;
	private Animator Right;
	public GameObject[] GunsSection;
	public Animator[] GunsAnimators;
	private RaycastHit hit;
	private RaycastHit hit1;
	private RaycastHit hit2;
	private RaycastHit hit3;
	private RaycastHit hit4;
	public Transform bulletCastPoint;
	public Transform bulletCastPointLeft;
	public Transform bulletCastPointRight;
	public Transform bulletCastPointUp;
	public Transform bulletCastPointDown;
	private float mBulletDamage;
	private Vector3 MuzzleScale;
	public GameObject Gun1MuzzleLeft;
	public GameObject Gun1MuzzleRight;
	public GameObject Gun2MuzzleLeft;
	public GameObject Gun2MuzzleRight;
	public GameObject Gun3MuzzleLeft;
	public GameObject Gun3MuzzleRight;
	public GameObject Gun4MuzzleLeft;
	public GameObject Gun4MuzzleRight;
	public GameObject Gun5MuzzleLeft;
	public GameObject Gun5MuzzleRight;
	private Vector3 MuzzleScale1;
	private Vector3 MuzzleScale2;
	private Vector3 MuzzleScale3;
	private Vector3 MuzzleScale4;
	private Vector3 MuzzleScale5;
		
	public GameObject BloodSplat;
	public DragRecognizer drag;
	public bool isEnabled;

	/// <summary>
	/// One-based gun number (GunSelected + 1). It is the id used for the firing rate lookup and the
	/// pooled sound name.
	/// </summary>
	private int CurrentGun = 0;

	public bool isMovementDisabled = false;

	public bool isZoomSlider;

	public AudioSource[] gunSounds;

	private AudioSource cg1Sound;

	private AudioSource cg2Sound;

	public AudioSource shellSound;

	private HudScript hud;

	private float AirGunCapacity;

	private float AirGunReloadtime;

	public Texture2D emptyProgressBar;
	public Texture2D fullProgressBar;
	/// <summary>
	/// Shared by drawNow, which counts up the bullet icons, and reloadBullets, which sets it back
	/// to 0 when a reload ends.
	/// </summary>
	private int Count =0;
	private float progress = 0;
	/// <summary>
	/// True for the whole reload wait. It stops OnTap from starting a second reload and stops
	/// special-gun fire animations.
	/// </summary>
	private bool loading = false;

	public GameObject[] bullets;

	public LevelSwitchHandler LevelSwitcher;
	public GameObject Guns;

	public Texture FrontBlue;
	public Texture SideBlue;

	public Texture FrontGreen;
	public Texture SideGreen;

	public Texture FrontRed;
	public Texture SideRed;

	public Texture FrontViolet;
	public Texture SideViolet;

	public Texture FrontFire;
	public Texture SideFire;

	public GameObject MuzzleFront;
	public GameObject MuzzleSide;
	public GameObject MuzzleSide2;

	/// <summary>
	/// Set by onDown and cleared by onUp. While it is true, Update calls OnTap every frame, so
	/// holding the button keeps trying to fire.
	/// </summary>
	private bool isPressed = false;

	public tk2dSprite[] FireButton;

	public GameObject reloadText;

	private Rect box2;

	private GameObject[] gos;

	private AudioSource emptyGunSound;

	public Transform[] firePoints;

	private int firePtIndex;

	private int fireMaterialId;

	/// <summary>
	/// The GunPosition.
	/// </summary>
	private Vector3 GunPosition = new Vector3(0f, 0f, -0.96f);


	public bool isZoomed = false;

	public float minStabilityOffset = 0;
	/// <summary>
	/// updateGun replaces this with a value scaled by the gun's stability stat.
	/// </summary>
	public float maxStabilityOffset = 5;

	public GameObject CameraParent;

	/// <summary>
	/// The flag for knowing whether the dope of camera is in execution.
	/// </summary>
	private bool isTweening=false;

	public ScopeZoomScript scopeSlider;

	public GameObject beginScreen;

	public GameObject beginScreenCamera;

	public TextMesh beginScreenObjective;

	public AnimateTweenUsingPositionArray Fire1;

	public AnimateTweenUsingPositionArray Fire2;

	public AnimateTweenUsingPositionArray ZoomButton;

	public TextMesh gunCapacity;

	public TextMesh gunBullets;

	public SpecialGunAnimScript[] SGAnimation;

	public TextMesh d2txt;
	
	private int totalEnemyCount = 0;

	public Transform shellTransform;

	public GameObject[] MuzzleFlash;

	private GameObject currentMuzzle;

	public GameObject[] fireEffectTransform;

	public GameObject killshotShell;

	public GameObject killshotParticle;

	public GameObject promoPanel;

	/// <summary>
	/// Zero-based index into GunsSection, MuzzleFlash and fireEffectTransform, and the id passed to
	/// PreferenceManager getters.
	/// </summary>
	private int GunSelected;

	/// <summary>
	/// Makes the Space key release call onUp only after a Space key press was handled in Update.
	/// </summary>
	private bool fDown = false;

	private bool found = false;

	public GameObject killShotBullet;

	private bool waiting = true;

	private PoolingSystem poolingSystem;

	private GameObject currentGunSound;
	
	void Start(){
	
		// calculateKp runs on the current level data to get the kill target, and the same value is
		// shown on the begin screen.
		totalEnemyCount = LMC.calculateKp (LMC.currentLevelData);
		LevelSwitcher.setStartingPosition ();
		if (LMC.currentLevelData != null) {
			beginScreenObjective.text=LMC.calculateKp (LMC.currentLevelData)+"";
			if(LMC.currentLevelData.missionType == LevelData.MissionType.PointAtoB){
				d2txt.text="KILL POINTS. Don't let "+LMC.currentLevelData.PABEscapeCount+" units escape";
			}else{
				d2txt.text="KILL POINTS. Don't let the cops kill you";
			}
		}
		GunPosition = Guns.transform.localPosition;
		box2 = new Rect(Screen.width/2 - b2width/2, Screen.height/2 - b2height/2, b2width, b2height);
		Debug.Log ("Gun Selected : "+PreferenceManager.getSelectedGun());
		hud = GameObject.FindGameObjectWithTag ("Hud").GetComponent<HudScript> ();
		// Pools are created here, before any shot or explosion can be spawned.
		bulletPrefab.CreatePool ();
		bulletPrefab.explosionPrefab.CreatePool ();
		setGunsFiringRate ();
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;

		Left = GunsAnimators [0];

		// CurrentGun is still 0 at this point; updateGun below reloads capacity for the real
		// selection.
		AirGunCapacity = PreferenceManager.getAirGunCapacity (CurrentGun);

		// Hides the first five reload icons; drawNow shows them again one by one during a reload.
		for (int i=0; i<5; i++) {
			bullets[i].SetActive(false);
		}
		currentSensitivity = noZoomSensitivity;
		updateGun ();
		gunCapacity.text = "/"+AirGunCapacity;
		gunBullets.text = AirGunCapacity+"";
	}

	private void spawnFireEffect(){
	}

	private void CalculateZoomMin(int Gun){
		// The stored zoom stat is a percentage of the default 60 FOV. Example: zoom 20 gives x =
		// 12, so minFOV = 60 - (12 + 30) = 18 and maxFOV = 30.
		float zoom, defaultZoom = 60;

		float maxDecrementalValue = 30; 
		
		zoom = PreferenceManager.getAirGunZoom (Gun);
		
		float x;
		
		x = defaultZoom * (zoom / 100.0f);
		minFOV = defaultZoom - (x + maxDecrementalValue); 
		maxFOV = defaultZoom - maxDecrementalValue;
		
	}

	private void updateGun(){
		// An unplayed promo weapon takes priority over the stored selection; both ids are
		// one-based, hence the minus one.
		if (Constants.discountedWeaponInfo != null && Constants.shouldShowPromoWeapon && !Constants.hasPlayedWithPromo) {
			GunSelected = Constants.discountedWeaponInfo.id - 1;
			promoPanel.SetActive (true);
		} else {
			GunSelected = PreferenceManager.getSelectedGun () - 1;

			promoPanel.SetActive (false);
		}
		CurrentGun = GunSelected + 1;
		// The sound is pooled one second later. Until then currentGunSound keeps its previous
		// value.
		Invoke ("loadGunSound", 1f);
		AirGunCapacity = PreferenceManager.getAirGunCapacity (GunSelected);
		AirGunReloadtime=2;
		fireMaterialId = GunSelected+1;
		mBulletDamage = PreferenceManager.getAirGunDamage (GunSelected);
		// Stability is a 0 to 100 stat. For example, 60 gives 5 * (1 - 0.6) = 2 degrees of maximum
		// sway.
		maxStabilityOffset = 5.0f*(1.0f - PreferenceManager.getAirGunStability(GunSelected)/100);
		CalculateZoomMin (GunSelected);
		// Exactly one of the 24 gun models stays active. GunsSection must hold at least 24
		// entries.
		for (int Gun=0; Gun<24; Gun++) {
			if (Gun == GunSelected) {
				GunsSection [Gun].SetActive(true);
				// Special guns animate through SGAnimation, so Left keeps the animator of the last
				// regular gun.
				if(!isSpecialGun(Gun)){
					Left = GunsAnimators [Gun];
				}
			}else{
				GunsSection [Gun].SetActive(false);
			}
		}

		// When the selected gun has no flash, currentMuzzle keeps the flash of the previous gun.
		if (MuzzleFlash [GunSelected] != null) {
			currentMuzzle = MuzzleFlash[GunSelected];
		}
		setGunsFiringRate ();
	}

	/// <summary>
	/// Shows the muzzle flash for 0.05 seconds per shot.
	/// </summary>
	private IEnumerator animateMuzzle(){
		currentMuzzle.SetActive (true);
		yield return new WaitForSeconds (0.05f);
		currentMuzzle.SetActive (false);
	}

	public void updateGunAndRate(){
	}
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps a single OnDrag handler per enabled
	/// period.
	/// </summary>
	void OnEnable(){
		canFire = true;
		drag.OnGesture += OnDrag;
	}
	
	void OnDisable(){
		drag.OnGesture -= OnDrag;
	}
	
	void ShakeZoom(){
		isTweening = true;
		// Tweens CameraParent to a random small tilt over 5 seconds. Sin(Time.time * 0.5) scales
		// the random range by a value in -1..1, and Stability narrows only the first axis.
		// ShakeDone clears isTweening, so Update starts the next sway and the sway keeps running
		// while zoomed.
		LeanTween.rotateLocal (CameraParent, new Vector2 (Mathf.Sin (Time.time * 0.5f) * UnityEngine.Random.Range (minStabilityOffset+Stability, maxStabilityOffset-Stability), 
		                                                  Mathf.Sin (Time.time * 0.5f) * UnityEngine.Random.Range (minStabilityOffset, maxStabilityOffset)), 5f)
			.setOnComplete (ShakeDone).setEase (LeanTweenType.easeInOutCubic);
	}
	
	void ShakeDone(){
		isTweening = false;
	}

	void Update(){
		// The Space key stands in for the on-screen fire button.
		if (Input.GetKeyDown (KeyCode.Space)) {
			onDown();
			fDown = true;
		}
		if (fDown && Input.GetKeyUp (KeyCode.Space)) {
			onUp ();
			fDown = false;
		}
		if (isZoomed) {
			// Example with minFOV 18, maxFOV 30 and zoomLevel 0.1: (30 - 18) * 0.1 + 18 = 19.2
			// degrees.
			camera.fieldOfView = (maxFOV - minFOV) * zoomLevel + minFOV;
		}
		
		
		if (isZoomed && !isTweening) {
			
			ShakeZoom ();
			
		} else if (!isZoomed && isTweening) {
			// Leaving zoom stops the sway mid-tween and clears the flag so the next zoom can start
			// a new one.
			LeanTween.cancel (CameraParent);
			isTweening = false;
		}
		
		// Pause and disabled movement skip firing, but the press stays latched until onUp.
		if (isPressed) {
						if (Methods.isPaused ()) {
								return;
						}
						if (isMovementDisabled) {
								return;
						}
						OnTap ();
			}
		if (Input.GetMouseButtonUp (0)) {
		}
	}
	private void ToggleZoom(){
		if (isZoomed) {
			// Unzooming brings the gun model back and restores the normal FOV, sensitivity and
			// crosshair.
			LeanTween.moveLocalY(Guns,0,0.01f);
			currentSensitivity = noZoomSensitivity;
			isZoomed = false;
			Constants.ZoomControllerPressed = true;
			camera.fieldOfView = defaultFOV;
			hud.aim.SetActive(true);
			hud.zoomScope.SetActive(false);
		}
		else {
			LeanTween.moveLocalY(Guns,-40,0.1f);
			currentSensitivity = zoomSensitivity;
			isZoomed = true;
			Constants.ZoomPressed = true;
			// This uses 1 - zoomLevel, but once isZoomed is true, the per-frame formula in Update
			// replaces this value on the next frame.
			camera.fieldOfView =(maxFOV - minFOV) * (1.0f - zoomLevel) + minFOV;
			hud.aim.SetActive(false);
			hud.zoomScope.SetActive(true);
		}
	}

	public void SlowThenStopGuns () {
	}

	/// <summary>
	/// Regular guns switch their animator to the fire-down state and eject a pooled shell. Special
	/// guns play their own fire animation unless a reload is running.
	/// </summary>
	public void onDown() {
		isPressed = true;
		if (isSpecialGun (GunSelected)) {
			if(!loading){
			specialGunAnimationPlay(GunSelected);
			}
		} else {
			if (Left.GetBool ("FireUP")) {
				Left.SetBool ("FireUP", false);
			}
			Left.SetBool ("FireDown", true);
			PoolHandler.Instance.spawnShell (shellTransform.position);
		}
		// Both fire buttons show sprite 17 while held and sprite 18 after release.
		FireButton [0].SetSprite (17);
		FireButton [1].SetSprite (17);
	}
	public void onUp() {

		if (isSpecialGun (GunSelected)) {
			if(!loading){
				specialGunAnimationStop (GunSelected);
			}
		} else {
			Left.SetBool ("FireUP", true);
			Left.SetBool ("FireDown", false);
		}

		FireButton [0].SetSprite (18);
		FireButton [1].SetSprite (18);
		isTouchOver=true;
		isPressed = false;
	}

	private void specialGunAnimationPlay(int id){
		// Maps special gun ids 8-11 to slots 0-3 and 20-23 to slots 4-7. Any other id falls
		// through to slot 0.
		int i = 0;
		switch (id) {
		case 8: 
			i=0;
			break;
		case 9: 
			i=1;
			break;
		case 10: 
			i=2;
			break;
		case 11: 
			i= 3;
			break;
		case 20: 
			i = 4;
			break;
		case 21: 
			i = 5;
			break;
		case 22: 
			i = 6;
			break;
		case 23: 
			i = 7;
			break;
		default:
			break;
		}
		SGAnimation [i].playAnim (SpecialGunAnimScript.GunState.Fire);
	}
	
	private void specialGunAnimationStop(int id){
		int i = 0;
		switch (id) {
		case 8: 
			i=0;
			break;
		case 9: 
			i=1;
			break;
		case 10: 
			i=2;
			break;
		case 11: 
			i= 3;
			break;
		case 20: 
			i = 4;
			break;
		case 21: 
			i = 5;
			break;
		case 22: 
			i = 6;
			break;
		case 23: 
			i = 7;
			break;
		default:
			break;
		}
		SGAnimation [i].playAnim (SpecialGunAnimScript.GunState.Stop);
	}

	private void specialGunAnimationReload(int id){
		int i = 0;
		switch (id) {
		case 8: 
			i=0;
			break;
		case 9: 
			i=1;
			break;
		case 10: 
			i=2;
			break;
		case 11: 
			i= 3;
			break;
		case 20: 
			i = 4;
			break;
		case 21: 
			i = 5;
			break;
		case 22: 
			i = 6;
			break;
		case 23: 
			i = 7;
			break;
		default:
			break;
		}
		SGAnimation [i].playAnim (SpecialGunAnimScript.GunState.Reload);
	}

	
	private void setGunsFiringRate(){
		float rate = getAirgunRate (CurrentGun);
		// Example: a rate of 40 gives 1 - 0.4 = 0.6 seconds, and rates of 90 or more give 0.1. An
		// id outside 1-4 returns -1, which gives 1.01.
		if (rate < 90) {
			FIRE_RATE = (float) ( 1.0 - rate*0.01 );
		} else {
			FIRE_RATE = 0.1f;
		}
		// Whatever the branch above computed, FIRE_RATE ends as 0.2.
		FIRE_RATE = BLOODSPLAT_DISABLE_TIME;
	}
	private IEnumerator enableFire(){
		yield return new WaitForSeconds(10.6f);
		canFire = true;
	}
	private IEnumerator drawNow(){
		for (int i=0; i<5; i++) {
			bullets[i].gameObject.SetActive(false);
		}
		yield return new WaitForSeconds(0.1f);
		// With a 2 second reload, one icon appears every 0.4 seconds. The fifth appears without a
		// further wait, so all five are shown 0.1 + 4 * 0.4 = 1.7 seconds after the start.
		while (Count < 5) {
			bullets[Count++].gameObject.SetActive(true);
			if(Count==5){
				yield break;
			}
			yield return new WaitForSeconds(AirGunReloadtime/5);
		}
		
	}

	private IEnumerator reloadEffectRoutine(){
		while (true) {
			yield return new WaitForSeconds(BLOODSPLAT_DISABLE_TIME);
			// Blinks the reload text every 0.2 seconds until reloadBullets stops the routine.
			reloadText.SetActive(!reloadText.activeSelf);
		}
	}

	private IEnumerator reloadBullets(){
		Methods.playSound (shellSound);
		// Started by name so StopCoroutine with the same name can stop it later.
		StartCoroutine ("reloadEffectRoutine");
		loading = true;
		yield return new WaitForSeconds(AirGunReloadtime);
		// Resetting the shared shot count is what refills the magazine for OnTap.
		Constants.Bullet_Fired = 0;
		loading = false;
		Count=0;
		StopCoroutine ("reloadEffectRoutine");
		reloadText.SetActive (false);
		Left.SetBool ("Reload", false);
		Left.SetBool ("IsReloaded", true);
		gunCapacity.text = "/"+AirGunCapacity;
		gunBullets.text = AirGunCapacity+"";
	}

	private void playReloadSound(){
		// Example: index 5 falls in 4-7 and plays AutoReload. Indexes outside 0-23 play no reload
		// sound.
		if (GunSelected >= 0 && GunSelected <= 3 || GunSelected >= 12 &&  GunSelected <= 15) {
			Methods.playSound(Constants.getAudioFromContainer("SniperReload"));
		} else if (GunSelected >= 4 && GunSelected <= 7 || GunSelected >= 16 && GunSelected <= 19) {
			Methods.playSound(Constants.getAudioFromContainer("AutoReload"));
		} else if (GunSelected >= 8 && GunSelected <= 11 || GunSelected >= 20 && GunSelected <= 23) {
			Methods.playSound(Constants.getAudioFromContainer("SniperReload"));
		}
	}
	public void OnTap () {
		// Shots remain while the fired count is below capacity; at capacity the tap starts a
		// reload instead.
		if (AirGunCapacity > Constants.Bullet_Fired) {
				
				if (canFire) {
						isDown = true;
						canFire = false;
						Constants.Bullet_Fired++;
						Constants.PlayerHasFired = true;
						if (currentMuzzle != null) {
							StartCoroutine(animateMuzzle());
						}
						
						if (fireEffectTransform [GunSelected] != null) {
							PoolHandler.Instance.spawnFireEffect (fireEffectTransform [GunSelected].transform.position, fireEffectTransform [GunSelected].transform.eulerAngles,GunSelected%4);
						}
		
						Methods.playPoolSound(currentGunSound); 
		
						gunBullets.text = (AirGunCapacity - Constants.Bullet_Fired)+"";
		
						// The ray starts at bulletCastPoint and follows this object's forward
						// direction, so it hits whatever sits under the centre of the view.
						if (Physics.Raycast (bulletCastPoint.position, transform.forward, out hit)) {
								// A head hit deals a fixed 30 damage. setDamage returning true
								// counts as a kill, and only soldiers get the kill shot or the
								// blood splat.
								if (hit.collider.gameObject.name.Equals ("Head")) {
										Constants.HeadShots++;
										hud.ShowHeadShot ();
										EnemyScript headScript = hit.transform.GetComponent<EnemyScript> ();
										if (headScript.setDamage (30)) {
												if (headScript.isSoldier) {
														PlayKillShot (hit);
												}
										} else {
												animateBloodSplat (hit.point, headScript.isSoldier);
										}
								}
								// This check is separate from the head check, so a hit can pass
								// both and take 30 plus the weapon damage.
								if (hit.transform.tag.Equals ("enemy")) {
										EnemyScript es = hit.transform.GetComponent<EnemyScript> ();
										if (es.setDamage (mBulletDamage)) {
												if (es.isSoldier) {
														PlayKillShot (hit);
												}
										} else {
												animateBloodSplat (hit.point, es.isSoldier);
										}
								}
						}
				}
		} else if(!loading){
			// StartCoroutine runs reloadBullets up to its first wait at once, so loading is
			// already true before this frame's next OnTap call.
			StartCoroutine(drawNow());
			StartCoroutine("reloadBullets");
			playReloadSound();
			// Leaves zoom for the reload, except on level 1.
			if(isZoomed && Constants.Selected_Level!=1){
				ToggleZoom();
			}
			if(isSpecialGun (GunSelected)){
				specialGunAnimationReload (GunSelected);
			}else{
			Left.SetBool("Reload", true);	
			if(Left.GetBool("IsReloaded")){
				Left.SetBool("IsReloaded", false);
			}
		}
		}
	}
	public void showGuns(){
		Guns.SetActive (true);
	}

	private void animateBloodSplat(Vector3 pos, bool isSoldier){
		// Splats are shown only for soldiers.
		if (isSoldier) {

			PoolHandler.Instance.showSplat (pos);
		}
	}

	private IEnumerator disableBloodSplat(){
		yield return new WaitForSeconds (BLOODSPLAT_DISABLE_TIME);
		BloodSplat.SetActive (false);
	}
	private IEnumerator StopBarrel(){
		yield return new WaitForSeconds (0.5f);
	}
	private IEnumerator SlowBarrel(){
		yield return new WaitForSeconds (BLOODSPLAT_DISABLE_TIME);
	}
	
	void OnDrag(DragGesture gesture)
	{

		
		if (Methods.isPaused ()) {
			return;
		}
		if (isMovementDisabled) {
			return;
		}
		isTouchOver = false;
		if (axes == RotationAxes.MouseXAndY)
		{
			if(isZoomSlider){
				// In slider mode, vertical drag turns the scope slider about z within its limits,
				// and UpdateZoomLevel then reads the new angle.
				tempY = gesture.DeltaMove.y * (Time.deltaTime * scopeSlider.rotTol);
				float z = scopeSlider.transform.localRotation.eulerAngles.z +tempY;
				
				z = Mathf.Clamp(z, scopeSlider.lowZRot, scopeSlider.topZRot);
				scopeSlider.transform.localRotation = Quaternion.Euler(0,0,z);
				scopeSlider.UpdateZoomLevel();
				}else{
				// Example: a 10 pixel drag at deltaTime 0.02 and sensitivity 5 turns the view by 1
				// degree. Yaw builds up in rotationX and is not clamped here.
				tempX = gesture.DeltaMove.x * (Time.deltaTime * currentSensitivity);
				tempY = gesture.DeltaMove.y * (Time.deltaTime * currentSensitivity);
			
				rotationX += tempX;
				rotationY += tempY;
			
				rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
				
				// Pitch is negated so that a positive vertical drag tilts the view upward.
				Vector3 rotation = new Vector3 (-rotationY, rotationX, 0);
				transform.localEulerAngles = rotation;
			}
			return;
		}
	}

	public void disableFireControl(){
		canFire = false;
	}

	public void enableFireControl(){
		canFire = true;
	}
	public int getAirgunRate(int id){
		if(id == 1){
			return PreferenceManager.getAirGunRate1();
		}
		if(id == 2){
			return PreferenceManager.getAirGunRate2();
		}
		if(id == 3){
			return PreferenceManager.getAirGunRate3();
		}
		if(id == 4){
			return PreferenceManager.getAirGunRate4();
		}
		return -1;
	}

	public void resetRotations(){
		rotationX = rotationY = 0;
	}

	public void setSound(int selectedGun){
		// Sounds are stored in pairs per one-based gun number; gun 3 uses entries 4 and 5.
		selectedGun--;
		cg1Sound = gunSounds [selectedGun * 2];
		cg2Sound = gunSounds [selectedGun * 2 + 1];
	}

	public void PlayKillShot(RaycastHit pos){
		// The kill shot plays only when no enemy units remain, so it marks the final kill.
		if (LMC.g_enemyUnitsRemaining < 1) {
			if(isZoomed){
				ToggleZoom();
			}
						hud.gameItems.SetActive (false);
						hud.hudItems.SetActive (false);
						StartCoroutine (killShot (pos));
			hud.hudItems.SetActive (false);
		}
	}



	private IEnumerator killShot(RaycastHit hit){
		Vector3 targetPos = new Vector3 (hit.point.x, hit.point.y + 0.1f, hit.point.z);
		killShotBullet.SetActive (true);
		// Slows the game to 1% speed while the bullet model flies to a point 0.1 above the hit.
		Time.timeScale = 0.01f;
		LeanTween.move (killShotBullet, targetPos, 0.08f).setOnComplete (killShotAnimFinish);
		
		// Waits frame by frame until the bullet is within 3 units of the target, then shows the
		// splat and hides the shell and particle.
		while (Vector3.Distance (killShotBullet.transform.position, targetPos) > 3) {
			yield return null;
		}
		PoolHandler.Instance.showSplat (targetPos);
		killshotShell.gameObject.renderer.enabled=false;
		killshotParticle.gameObject.SetActive(false);

		// Normal speed is restored only after the distance loop ends.
		Time.timeScale = 1;
	}

	private void killShotAnimFinish(){
		waiting = false;
	}
	
	public void OnBeginPressed(){
		Constants.BeginPressed = false;
		Constants.BeginPressed = true;

		LevelSwitcher.startMovement (); 
		isMovementDisabled = false;
		if (PreferenceManager.getStoreTutorialShown () && Constants.Selected_Level == 1) {
		}
		// The tutorial panel stays visible until all three tutorial flags report shown.
		if (!PreferenceManager.getStoreTutorialShown () || 
		    !PreferenceManager.getLevel5TutorialShowin () || 
		    !PreferenceManager.getLevel3TutorialShowin ()) {
						hud.TutorialPanel.SetActive (true);
				} else {
						hud.TutorialPanel.SetActive (false);
				}
		beginScreen.SetActive (false);
		hud.updateHUD ();
	}
	
	public bool isSpecialGun(int gunId){
		// The same eight ids that the special gun animation switches map to SGAnimation slots.
		return (gunId == 8 || gunId == 9 || gunId == 10 || gunId == 11 || gunId == 20 || gunId == 21 || gunId == 22 || gunId == 23);
	}

	// Secondary Function.

	/**
	 * The function for loading the current gun sound.
	 */
	private void loadGunSound(){
		poolingSystem = PoolingSystem.Instance;
		// The pooled sound object is named from the one-based gun number; for example, GunSelected
		// 4 loads "Gun5".
		currentGunSound = poolingSystem.InstantiateAPS ("Gun" + CurrentGun);
	}
}
