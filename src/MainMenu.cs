/*
 * Drives the main menu as a small state machine held in currentView, where each button handler
 * tweens panels in or out with MoveToPostion. Start restores audio, option labels and the XP bar,
 * picks the starting view for the scene it came from, and starts two endless coroutines: one for
 * the energy bar and one for the connecting-screen dots. Play steps from START to START2 to
 * LEVELSMAIN, then runs a server mission-start sync, an energy-spend animation and a delayed scene
 * load; Escape, P and the back button walk the states back. The flags ignoreInput and
 * isOnConnectingScreen, and one flag per pop-up panel, gate input, while static Constants and
 * PreferenceManager values carry state across scenes. Each server reply comes back through a
 * callback that either continues the flow, opens the energy panel or offers a retry through the
 * error screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// The numeric value of OPTIONS (0) is tested directly in OnBackButtonPressed, so reordering
	/// members changes which branch handles back from options.
	/// </summary>
	public enum View
	{
		OPTIONS,
		START,
		START2,
		LEVELSMAIN,
		LEVELSSERIAL,
		UPGRADE,
		STOREMAIN,
		StoreCategory
	};

	/// <summary>
	/// RANDOM is paired with Selected_Level -1, which loadGameplayScene treats as a contract level.
	/// </summary>
	public enum LevelType
	{
		SERIAL,
		RANDOM,
		SPECIAL
	};

	public GameObject StorePrefab;
	public GameObject SigIn_Btn;
	public GameObject LevelSelectScreen;

	/// <summary>
	/// Paired handlers bring each panel in with MoveToPostion(0) and send it out with
	/// MoveToPostion(1); later arguments give a delay and a completion callback.
	/// </summary>
	[SerializeField]
	public AnimateTweenUsingPositionArray MainMenuBottomBar,
	StoreCategoryBottom, BackButton, OptionsMenu, BG,
		Main2, Energy, Health, Leaderboard, LevelsMain, RateUs, LevelUp, StoreTitle, OffersButtons, GunsModel,
		CategoryUpgradeSection,
		MachineBottomBar, RifleBottomBar, SpecialBottomBar, UpgradeSectionBottomBar, UpgradeSectionUpgradePanel,
		UpgradeSectionTimer, UpgradeSectionButtons, ButtonsCategorySection;

	[SerializeField]
	public AnimateTweenUsingPositionArray IAPScreen;

	public AnimateTweenUsingPositionArray SniperAlertText;

	public AnimateTweenUsingPositionArray ConnectingScreen;

	public ErrorScreenHandler errorScreen;

	public Transform environmentCamera;

	public Animator anim;

	/// <summary>
	/// Each static event starts with an empty delegate, so raising it without a null check works
	/// even when no other script subscribes.
	/// </summary>
	public static event Action OnPlayPressed = delegate { };

	public static event Action OnLevel1Pressed = delegate { };

	public static event Action OnUpgradePressedEvent = delegate { };

	public static event Action OnBackPressed = delegate { };

	public static event Action OnBackButtonRevoke = delegate { };

	/// <summary>
	/// Base text that LoadingAnim appends one to three dots to; ShowConnectingScreen replaces it.
	/// </summary>
	private string messageToShowOnConnectionScreen = "Connecting";
	public TextMesh connectingScreenTxt;
	public TextMesh coinCurrency;
	public TextMesh cashCurrency;
	public TextMesh levelNumber;

	public Transform levelBar;

	public TextMesh levelUpScreenVal;
	public TextMesh levelUpScreenReward;

	public TextMesh soundLabel;
	public TextMesh musicLabel;
	public TextMesh notificationLabel;
	public TextMesh energyTime;
	public TextMesh healthTime;

	public GameObject[] energyBars;
	public GameObject[] healthBars;

	public GameObject SwapOutBtn;

	public GameObject sparks;

	public ParticleEmitter[] fire;

	/// <summary>
	/// Read by both Play and back handling: Play moves START to START2 to LEVELSMAIN, and back
	/// returns OPTIONS, UPGRADE, STOREMAIN, StoreCategory and LEVELSSERIAL toward START or START2.
	/// </summary>
	public View currentView = View.START;

	public float cameraRotSpeed = 10;

	public AnimateTweenUsingPositionArray tutorialFlow1, tutorialFlow2,
		tutorialFlow4,
		tutorialFlow5;

	public LevelType selectedLevelType = LevelType.SERIAL;

	/// <summary>
	/// Panel flags are checked in Update in a fixed order, so Escape closes an open panel before
	/// the main back handling runs.
	/// </summary>
	private bool isEnergyView;

	private bool isHealthView;

	private bool isLeaderboardView;

	public bool isIAPView;

	public AudioSource energyRefillSound;

	public AudioSource energyConsumedSound;

	public AudioSource levelUpSound;

	public TextMesh position;

	public TextMesh killCount;

	/// <summary>
	/// Leaderboard fetch state: 0 pending, 1 loaded, -1 failed; OnLeaderboardPressed picks its
	/// behaviour from it.
	/// </summary>
	private int leaderboardStatus = 0;

	public WorkshopTouchHandler workshopTouchHandler;

	public EnergyBar mEnergyBar;

	public ItemUpgradePanel UpgradePanel;

	/// <summary>
	/// Static, so it outlives this instance; Start sets it from Constants.FromNextOrMenu and Play
	/// in START sets it true.
	/// </summary>
	public static bool IsTutorialAllowed = false;

	/// <summary>
	/// True from a successful mission start until loadGameplayScene runs nine seconds later; a Play
	/// press in LEVELSMAIN is ignored meanwhile.
	/// </summary>
	private bool loadingEnergy;

	/// <summary>
	/// Set while the spend animation runs so EnergyBarUpdater stops overwriting the lowered bar
	/// with the still-unspent EnergyValue.
	/// </summary>
	private bool IsAnimatingBar;

	private TopBarComponentsAnim topBarAnim;

	private int SelectedEpisode;

	/// <summary>
	/// Y angle the workshop model is rotated back to when leaving the store category view.
	/// </summary>
	private float workshopObjectBaseRotation = -33.60001f;

	/// <summary>
	/// Rate Us and Level Up set this to block Escape and back until their own buttons clear it.
	/// </summary>
	public void SetIgnoreInput(bool flag)
	{
		ignoreInput = flag;
	}

	private LevelData data;

	/// <summary>
	/// When true, Update ignores Escape and P, and OnBackButtonPressed returns early; ItemSelected
	/// sets it for 0.9 s.
	/// </summary>
	bool ignoreInput = false;

	/// <summary>
	/// Set by ShowConnectingScreen and cleared by HideConnectingScreen; while true, Escape and P
	/// are ignored entirely, even past ignoreInput.
	/// </summary>
	bool isOnConnectingScreen = false;

	void Start()
	{
		OptionsMenu.enabled = true;
		topBarAnim = FindObjectOfType<TopBarComponentsAnim>();

		// The music source lives on the EnergyManager object; OnMusicPressed finds it the same
		// way.
		var source = FindObjectOfType<EnergyManager>().GetComponent<AudioSource>();

		// Playback starts only if the source is not already playing, so a running track is not
		// restarted.
		if (PreferenceManager.getMusicStatus())
		{
			if (!source.audio.isPlaying)
			{
				source.audio.Play();
			}
		}

		reloadCash();

		EnvironmentManager eManager = GameObject.FindGameObjectWithTag(Constants.T_ENV_LOCATOR).GetComponent<EnvironmentManager>();

		eManager.SetEnvironmentActive(false);

		// The tutorial is allowed only when the FromNextOrMenu path flag is set.
		if (Constants.FromNextOrMenu)
		{
			IsTutorialAllowed = true;
		}
		else
		{
			IsTutorialAllowed = false;
		}

		AudioListener.volume = 1.0f;
		SingeltonBase<GAManager>.Instance.LogDesignEvent("SplashStart:LoadingStart:LoadingEnd:MainMenuScreen");
		Constants.reset();
		data = Methods.loadAndGetLevelData(1, 1);

		// Both coroutines loop forever for the life of this component.
		StartCoroutine(LoadingAnim());

		StartCoroutine(EnergyBarUpdater());

		if (PreferenceManager.getSoundStatus())
		{
			soundLabel.text = "Sounds / On";
			Methods.isSoundEnabled = true;
		}
		else
		{
			soundLabel.text = "Sounds / Off";
			Methods.isSoundEnabled = false;
		}

		if (PreferenceManager.getMusicStatus())
		{
			musicLabel.text = "Music / On";
			Methods.isMusicEnabled = true;
			Methods.playMusic(source);
		}
		else
		{
			musicLabel.text = "Music / Off";
			Methods.isMusicEnabled = false;
		}

		if (PreferenceManager.getNotificationStatus())
		{
			notificationLabel.text = "Notification / On";
		}
		else
		{
			notificationLabel.text = "Notification / Off";
		}

		// Returning from gameplay skips the first menu screen: the view goes straight to START2,
		// its panels tween in at staggered delays (0.25, 0.5 and 0.7 s), and Rate Us is considered
		// after 0.2 s.
		if (Constants.isComingFromGameplay)
		{
			Invoke("ShowRateUs", 0.2f);
			Constants.isComingFromGameplay = false;
			currentView = View.START2;
			MainMenuBottomBar.MoveToPostion(1, false);
			BackButton.MoveToPostion(0, false, 1);
			Main2.MoveToPostion(0, false, 0.25f);
			GunsModel.MoveToPostion(0, false, 0.5f);
			CategoryUpgradeSection.MoveToPostion(0, false, 0.7f);

			workshopTouchHandler.enableTouchHandler();

			// Snaps the tweened rig to its first position and rotation target with no animation.
			var tnr = FindObjectOfType<AnimateTweenUsingPositionRotationArray>();
			tnr.transform.localPosition = tnr.positionTarget[0];
			tnr.transform.localRotation = Quaternion.Euler(tnr.rotationTarget[0]);

			var dScript = FindObjectOfType<MenuDoorOpenPlayButtonHook>();
			if (dScript != null)
			{
				dScript.ForceSetHasPlayed();
			}

			MenuTankTrackScript.ShakeEnabled = true;
		}
		else if (Constants.isComingFromTutorial)
		{
			// Returning from the tutorial shows the first tutorial step and returns early, so the
			// scene tag, XP bar, sign-in, level-up check and leaderboard load below are all
			// skipped; the environment camera turns off once the background arrives.
			Main2.MoveToPostion(0, false, 0);
			GunsModel.MoveToPostion(0, false, 0);
			CategoryUpgradeSection.MoveToPostion(0, false, 0);

			tutorialFlow1.gameObject.SetActive(true);
			tutorialFlow1.MoveToPostion(0, false, 0);

			BG.MoveToPostion(0, false, 0, () => { environmentCamera.gameObject.SetActive(false); });
			BackButton.MoveToPostion(0, false, 1);
			reloadCash();
			return;
		}
		else
		{
			// On normal entry, the START bottom bar slides in and the fire emitters switch on when
			// it arrives.
			MainMenuBottomBar.MoveToPostion(0, false, 0, () => { enableFire(); });
		}

		Constants.Current_Scene = Constants.Android_Scene.MENU;

		int prevLvlMinAtt = 1;
		int prevLvlMaxAtt = 1;

		// Returns the level and fills the two ref values with progress within it; for example, 30
		// of 120 gives an x scale of 0.25 on the bar.
		int currentLvl = PreferenceManager.getXP_LEVEL(ref prevLvlMinAtt, ref prevLvlMaxAtt);

		levelNumber.text = currentLvl.ToString();

		levelBar.localScale = new Vector3(((float) prevLvlMinAtt/(float) prevLvlMaxAtt), 1, 1);

		reloadCash();

		// Re-authenticates silently only for players who signed in before; OnAuthCB then hides the
		// sign-in button.
		if (PreferenceManager.HasLogIn)
		{
			Social.localUser.Authenticate (OnAuthCB);
		}

		StartCoroutine(ShowLevelUpAfterWait(currentLvl));

		LoadLeaderboard();
		killCount.text = Constants.CachedServerData_GangBO.killPoints.ToString();
	}

	/// <summary>
	/// Once the latest level is above 6, every call increments the counter, and the prompt shows
	/// when the unrated counter is a multiple of 3 before the increment: counts 0, 3 and 6 show it,
	/// while 1, 2, 4 and 5 do not. Input stays blocked until a Rate Us button clears it.
	/// </summary>
	void ShowRateUs()
	{
		if (PreferenceManager.latestLevel > 6)
		{
			if (!PreferenceManager.HasRatedUs)
			{
				if (PreferenceManager.RateUsCounter % 3 == 0)
				{
					RateUs.MoveToPostion(0, false);
					SetIgnoreInput(true);
				}
			}

			PreferenceManager.RateUsCounter++;
		}
	}

	/// <summary>
	/// Waits three fixed-update steps before checking the level-up flag, and clears the flag before
	/// showing the screen so it appears once.
	/// </summary>
	IEnumerator ShowLevelUpAfterWait(int lvlNum)
	{
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForFixedUpdate();
		}

		if (Constants.ShouldShowLevelUp)
		{
			Constants.ShouldShowLevelUp = false;
			ShowLevelUpScreen(lvlNum);
		}
	}

	/// <summary>
	/// Resets the status to pending and requests leaderboard id 3. The reply sets the status to 1
	/// or -1 and, if the panel was opened while waiting, hides the Loading screen that opening
	/// raised.
	/// </summary>
	void LoadLeaderboard()
	{
		leaderboardStatus = 0;
		int id = 3;
		ServerCallHandler.LoadLeaderboard(this,
										id,
										(ServerConstants.ResponceStatusCodes code, string message, LeaderBoard leaderBoard, List<LeaderBoardNewsBo> news) =>
												{
													switch (code)
													{
														case ServerConstants.ResponceStatusCodes.Success:
															{
																ServerCallHandler.PrintMessageInLog("Leaderboard Success: "+ message);
																leaderboardStatus = 1;
																LoadValuesFromLeaderboard(leaderBoard, news);
                                                                if (isShowingConnectingForLeaderboard)
                                                                {
                                                                    isShowingConnectingForLeaderboard = false;
                                                                    HideConnectingScreen();
                                                                }
                                                            }; break;
														default: {
																ServerCallHandler.PrintMessageInLog("Network error: " + message);
																leaderboardStatus = -1;
																if (isShowingConnectingForLeaderboard)
																{
																	isShowingConnectingForLeaderboard = false;
																	HideConnectingScreen();
																	Leaderboard.GetComponent<LeaderboardViewHandler>().OnMonthlyPressed();
																}

															}break;    
													}
												}
										);
	}

    bool isShowingConnectingForLeaderboard = false;

	/// <summary>
	/// Fills both the top-bar rank text and the leaderboard panel from one reply.
	/// </summary>
	public void LoadValuesFromLeaderboard(LeaderBoard board, List<LeaderBoardNewsBo> news)
	{
		SetupTopBarLeaderboardPosition(board);
		int id = 3;
		Leaderboard.GetComponent<LeaderboardViewHandler>().SetupLeaderboard(board, board.MonthlyRemainingSeconds, board.MonthlyRewardLeaderBoard, id, news);
	}

	/// <summary>
	/// Thresholds are tested from Top1Percent down, and the first one count reaches wins. For
	/// example, with Top1Percent 50, Top5Percent 30 and a count of 40, the text is TOP 5%. A count
	/// of 0 or less, or one below every threshold, shows TOP 100%.
	/// </summary>
	public void SetupTopBarLeaderboardPosition(LeaderBoard board)
	{
		if (board.count > 0)
		{
			if (board.count >= board.Top1Percent)
			{
				position.text = "TOP\n1%";
			}
			else if (board.count >= board.Top5Percent)
			{
				position.text = "TOP\n5%";
			}
			else if (board.count >= board.Top20Percent)
			{
				position.text = "TOP\n20%";
			}
			else if (board.count >= board.Top50Percent)
			{
				position.text = "TOP\n50%";
			}
			else
			{
				position.text = "TOP\n100%";
			}
		}
		else
		{
			position.text = "TOP\n100%";
		}
	}

	/// <summary>
	/// Blocks back input for 0.9 s while a selection animates; each call schedules its own release,
	/// and every scheduled release still fires.
	/// </summary>
	public void ItemSelected()
	{
		ignoreInput = true;
		Invoke("SelectionAnimationEnded", 0.9f);
	}

	void SelectionAnimationEnded()
	{
		ignoreInput = false;
	}

	/// <summary>
	/// Refreshes the energy bar once a second from EnergyManager, skipping while a spend animation
	/// runs.
	/// </summary>
	IEnumerator EnergyBarUpdater()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);
			if (!IsAnimatingBar)
			{
				mEnergyBar.updateBar(EnergyManager.EnergyValue);
			}
		}
	}

	/// <summary>
	/// Shows the message with one, two, then three dots, one per second, re-reading the message
	/// each step so new text from ShowConnectingScreen appears within a second; if the text mesh is
	/// missing, it waits a frame instead.
	/// </summary>
	IEnumerator LoadingAnim()
	{
		while (true)
		{
			if (connectingScreenTxt != null)
			{
				connectingScreenTxt.text = messageToShowOnConnectionScreen + ".";
				yield return new WaitForSeconds(1f);
			}
			else
			{
				yield return null;
			}

			if (connectingScreenTxt != null)
			{
				connectingScreenTxt.text = messageToShowOnConnectionScreen + "..";
				yield return new WaitForSeconds(1f);
			}
			else
			{
				yield return null;
			}

			if (connectingScreenTxt != null)
			{
				connectingScreenTxt.text = messageToShowOnConnectionScreen + "...";
				yield return new WaitForSeconds(1f);
			}
			else
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// The message is set before the screen tweens in, so the next dot step shows it.
	/// </summary>
	public void ShowConnectingScreen(string message)
	{
		messageToShowOnConnectionScreen = message;
		ConnectingScreen.MoveToPostion(0);
		isOnConnectingScreen = true;
	}

	public void HideConnectingScreen()
	{
		ConnectingScreen.MoveToPostion(1);
		isOnConnectingScreen = false;
	}

	void enableFire()
	{
		for (int i = 0; i < fire.Length; i++)
		{
			fire[i].emit = true;
		}
	}

	void disableFire()
	{
		for (int i = 0; i < fire.Length; i++)
		{
			fire[i].emit = false;
		}
	}

	/// <summary>
	/// Paired with OnDisable, so a disabled menu stops receiving purchase events.
	/// </summary>
	void OnEnable()
	{
		InAppHandler.AdStatusRecieved += AdStatus;
		InAppHandler.CashPurchased += updateCash;
	}

	void OnDisable()
	{
		InAppHandler.AdStatusRecieved -= AdStatus;
		InAppHandler.CashPurchased -= updateCash;
	}

	void Update()
	{
		// Spins the background camera about Y at cameraRotSpeed degrees per second.
		environmentCamera.Rotate(0.0f, cameraRotSpeed * Time.deltaTime, 0.0f);

		if (EnergyManager.EnergyPercentage == 1)
		{
			energyTime.text = "is currently full";
		}
		else
		{
			// Converts the remaining seconds to whole minutes and adds one: 150 s gives 2 + 1 = 3
			// minutes, and so does 120 s.
			energyTime.text = "will increase in " + ((int)(EnergyManager.TimeTillNextEnergy / 60) + 1) + " minutes";
		}

		// Bar i is lit when i + 1 ≤ EnergyValue, so an energy of 3 lights bars 0 to 2.
		for (int i = 0; i < energyBars.Length; i++)
		{
			if (i + 1 <= EnergyManager.EnergyValue)
			{
				energyBars[i].SetActive(true);
			}
			else
			{
				energyBars[i].SetActive(false);
			}
		}

		for (int i = 0; i < healthBars.Length; i++)
		{
			// Health is scaled to ten bars: a health of 0.45 gives 4.5, which lights bars 0 to 3.
			if (i + 1 <= HealthManager.HealthPercentage * 10)
			{
				healthBars[i].SetActive(true);
			}
			else
			{
				healthBars[i].SetActive(false);
			}
		}

		// Closes the first open panel in the order energy, health, leaderboard, in-app store, and
		// only otherwise runs the full back handling.
		if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.P))
		{
			if (isOnConnectingScreen)
			{
				return;
			}
			if (ignoreInput)
				return;

			Debug.Log("isIAp==" + isIAPView);
			if (isEnergyView)
			{
				isEnergyView = false;
				OnEnergyRefillCanceled();
			}
			else if (isHealthView)
			{
				isHealthView = false;
				OnHealthRefillCanceled();
			}
			else if (isLeaderboardView)
			{
				isLeaderboardView = false;
				OnLeaderboardBack();
			}
			else if (isIAPView)
			{
				isIAPView = false;
				IAPScreen.MoveToPostion(1, false);
			}
			else
			{
				OnBackButtonPressed();
			}
		}
	}

	/// <summary>
	/// Rewrites both currency labels from Constants; called after any change to coins or cash.
	/// </summary>
	public void reloadCash()
	{
		coinCurrency.text = "" + Constants.getPlayerCoins();
		cashCurrency.text = "" + Constants.getPlayerCash();
	}

	/// <summary>
	/// Only a true status is recorded; false leaves the ad-removal preference as it was.
	/// </summary>
	void AdStatus(bool status)
	{
		print("Ad Status = " + status);
		if (status)
		{
			PreferenceManager.AdsRemoved = true;
		}
	}

	void updateCash (int c)
	{
		print ("Coins bought" + c);
		reloadCash ();
	}

	/// <summary>
	/// Hides the START2 panels and the fire without changing currentView.
	/// </summary>
	public void OnStoreButtonPressed()
	{
		TapdaqAdManagerU4.HideMainmenuCP();
		SniperAlertText.MoveToPostion(1, false);
		disableFire();
		Main2.MoveToPostion(1, false);
		GunsModel.MoveToPostion(1, false);
		CategoryUpgradeSection.MoveToPostion(1, false);
	}

	/// <summary>
	/// Opens the upgrade section and opens the store on damage once the post-play tutorial is done,
	/// or on stability before that; OnUpgradePressedEvent is raised last.
	/// </summary>
	void OnUpgradePressed()
	{
		SingeltonBase<GAManager>.Instance.LogDesignEvent("TankArea:Upgrades");
		Constants.Current_Scene = Constants.Android_Scene.STORE;
		currentView = View.UPGRADE;

		disableFire();

		Main2.MoveToPostion(1, false);
		CategoryUpgradeSection.MoveToPostion(1, false);
		UpgradeSectionBottomBar.MoveToPostion(0, false);
		UpgradeSectionUpgradePanel.MoveToPostion(0, false, 0.5f);
		UpgradeSectionTimer.MoveToPostion(0, false, 0.5f);
		UpgradeSectionButtons.MoveToPostion(0, false, 0.5f);

		if (Tank3DMenuTutorialManager.IsPostPlayTutorialDone())
		{
			StorePrefab.GetComponent<NewStoreScript>().OnDamage(true);
		}
		else
		{
			StorePrefab.GetComponent<NewStoreScript>().OnStability(true);
		}

		OnUpgradePressedEvent();
	}

	/// <summary>
	/// Explicit sign-in; on success it does the same as OnAuthCB: records the login, loads
	/// achievements and hides the button.
	/// </summary>
	public void OnLoginPressed()
	{
		Social.localUser.Authenticate((bool success) => {

			if (success) {
				Debug.Log("Log In successfull with google play games");
				PreferenceManager.HasLogIn = true;
				Social.LoadAchievements (OnLoadAC);
				SigIn_Btn.SetActive (false);
			} else {
				Debug.Log ("Failed to sign in with Google Play Games.");
			}
		});
	}

	public void OnAchievementsPressed(){
		PlayServicesManager.ShowAchievement();
	}

	void OnAuthCB(bool result)
	{
		Debug.Log( "GPGUI: Got Login Response: " + result );
		if( result ) {
			PreferenceManager.HasLogIn = true;
			Social.LoadAchievements (OnLoadAC);
			SigIn_Btn.SetActive (false);
		}
	}
	public void OnLoadAC(IAchievement[] achievements)
	{
		Debug.Log( "GPGUI: Loaded Achievements: " + achievements.Length );
	}

	/// <summary>
	/// Every 5 to 10 seconds, fires GroundIdle1 when the 0 to 100 roll is above 70 (about 30% of
	/// the time), otherwise GroundIdle2.
	/// </summary>
	IEnumerator idle()
	{
		while (true)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 10f));
			if (UnityEngine.Random.Range(0f, 100f) > 70f)
			{
				anim.SetTrigger("GroundIdle1");
			}
			else
			{
				anim.SetTrigger("GroundIdle2");
			}
		}
	}

	void OnMoreGamePressed()
	{
	}

	/// <summary>
	/// Advances one step per press depending on currentView; the 0.9 s input block from
	/// ItemSelected applies in every state.
	/// </summary>
	public void OnPlayButtonPressed()
	{
		TapdaqAdManagerU4.HideMainmenuCP();

		ItemSelected();
		// From START to START2: shows the workshop panels at staggered delays, enables model touch
		// and runs the tutorial check.
		if (currentView == View.START)
		{
			if (!PreferenceManager.getGameTutorialShowin())
			{
			}
			Constants.LevelSwitchFromMenu = true;
			MenuTankTrackScript.ShakeEnabled = true;
			OnPlayPressed();
			IsTutorialAllowed = true;
			FindObjectOfType<Tank3DMenuTutorialManager>().RunTutorialAfterCheck();
			currentView = View.START2;
			MainMenuBottomBar.MoveToPostion(1, false);
			BackButton.MoveToPostion(0, false, 1);
			Main2.MoveToPostion(0, false, 0.25f);
			GunsModel.MoveToPostion(0, false, 0.5f);
			CategoryUpgradeSection.MoveToPostion(0, false, 0.7f);

			workshopTouchHandler.enableTouchHandler();
			SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu");
			SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea");

		}
		else if (currentView == View.LEVELSMAIN)
		{
			// Ignored while a started mission is waiting for its delayed scene load.
			if (loadingEnergy)
			{
				return;
			}

			// The first mission after the tutorial marks the tutorial shown and unlocks its
			// achievement, whether or not energy suffices.
			if (Constants.isComingFromTutorial)
			{
				Constants.isComingFromTutorial = false;
				PreferenceManager.setGameTutorialShown();
				PlayServicesManager.UnlockAchievement("YOUR_TUTORIAL_ACHIEVEMENT_ID");
			}
			// Checks energy locally first; the server in LoadGameAfterAllChecks can still refuse
			// with NotEnoughEnergy.
			if (EnergyManager.HasEnoughEnergyToPlay())
			{
				Debug.Log("Current Gun" + PreferenceManager.getSelectedGun());
				LoadGameAfterAllChecks();
			}
			else
			{
				OnEnergyPressed();
			}

		}
		else if (currentView == View.START2)
		{
			OnPlayPressed();
			// A tutorial flag sends the player straight into level 1, skipping the missions
			// screen.
			if (Tank3DBeforePlayTutorial.GoToGameplay)
			{
				Tank3DBeforePlayTutorial.GoToGameplay = false;
				Constants.Selected_Level = 1;
				FindObjectOfType<LevelButtonController>().DelayWalk();
				OnLevel1Pressed();
				LoadGameAfterAllChecks();

				CategoryUpgradeSection.MoveToPostion(1, false);
				return;
			}
			// Otherwise goes from START2 to LEVELSMAIN: the missions panel replaces the workshop
			// panels.
			currentView = View.LEVELSMAIN;
			Main2.MoveToPostion(1, false);
			LevelsMain.MoveToPostion(0, false, 0.5f);
			CategoryUpgradeSection.MoveToPostion(1, false);

			BG.MoveToPostion(1, false, 0.25f);

			SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:Battle");
			SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:Battle:MissionScreen");
		}
	}

	/// <summary>
	/// Reports the mission start with current energy and health before any is spent. Success
	/// continues to the spend animation, NotEnoughEnergy opens the energy panel, and any other code
	/// shows the error screen, whose retry calls this method again.
	/// </summary>
	private void LoadGameAfterAllChecks()
	{

		var energyVal = EnergyManager.EnergyValue;
		var healthVal = HealthManager.HealthValue;
		ServerCallHandler.SyncMissionStart(this, energyVal, healthVal, 3, 1, Constants.Selected_Level, (code, msg) => 
		{
			switch (code)
			{
				case ServerConstants.ResponceStatusCodes.Success:
					{
						AllChecksSuccessfullLoadGameplay();
					}
					break;
				case ServerConstants.ResponceStatusCodes.NotEnoughEnergy:
					{
						OnEnergyPressed();
					}
					break;
				default:
					{
						errorScreen.ShowErrorScreen(msg, () => { LoadGameAfterAllChecks(); });
					}
					break;
			}
		});
	}

	/// <summary>
	/// Plays the spend sound and animation, slides the menu panels out and schedules the scene load
	/// 9 s later, with loadingEnergy guarding that window.
	/// </summary>
	void AllChecksSuccessfullLoadGameplay()
	{
		Methods.playSound(energyConsumedSound);

		ReduceEnergyWithAnim();

		Invoke("loadGameplayScene", 9);
		loadingEnergy = true;
		Main2.MoveToPostion(1);
		LevelsMain.MoveToPostion(1);
		BG.MoveToPostion(1);
		FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.Garage);
		workshopTouchHandler.workShopCam.GetComponent<AnimateTweenUsingPositionRotationArray>().MoveToPostion(0, false, 0, () =>
																											 {
																											 });
	}
	/// <summary>
	/// The bar drops by one at once, but EnergyValue itself is reduced only later in
	/// loadGameplayScene. So index EnergyValue - 1 is the topmost lit bar: energy 3 picks bar 2,
	/// whose first child switches on with the sparks.
	/// </summary>
	private void ReduceEnergyWithAnim()
	{
		IsAnimatingBar = true;
		mEnergyBar.updateBar(EnergyManager.EnergyValue-1);
		GameObject g = energyBars[(int)EnergyManager.EnergyValue - 1].transform.GetChild(0).gameObject;
		
		g.SetActive(true);
		sparks.SetActive(true);
		
		Invoke("MakeEnergyBarDisappear", 1);
	}

	/// <summary>
	/// Runs one second later, while EnergyValue is still unspent, so the same bar index is scaled
	/// to zero over one second.
	/// </summary>
	private void MakeEnergyBarDisappear()
	{
		sparks.SetActive(false);
		iTween.ScaleTo(energyBars[(int)EnergyManager.EnergyValue - 1], new Vector3(0, 0, 1), 1f);
	}

	/// <summary>
	/// Energy is spent only here, when the menu scene is left.
	/// </summary>
	void loadGameplayScene()
	{
		EnergyManager.UseEnergy();

		loadingEnergy = false;

		// A negative level comes from the random hunt (-1) and logs a contract event; other levels
		// log their number.
		if (Constants.Selected_Level < 0)
		{
			GameAnalytics.NewDesignEvent("Contract" + PreferenceManager.getRandomLevelNumber());
			SwitchScreenScript.Target = "DragonSceneContracts";
		}
		else
		{
			GameAnalytics.NewDesignEvent("Level" + Constants.Selected_Level);

			SwitchScreenScript.Target = "DragonScene" + Constants.Selected_Level;

		}

		// This last assignment sets the target that stays whichever branch ran above; for example,
		// level 3 gives LevelScene3.
		SwitchScreenScript.Target = "LevelScene" + Constants.Selected_Level;

		Constants.Bullet_Fired = 0;
		Application.LoadLevel("LoadingScene");
	}

	/// <summary>
	/// From START to OPTIONS; the environment camera turns off once the background tweens in, and
	/// back from options turns it on again.
	/// </summary>
	void OnOptionsPressed()
	{
		TapdaqAdManagerU4.HideMainmenuCP();
		ItemSelected();
		currentView = View.OPTIONS;
		disableFire();
		MainMenuBottomBar.MoveToPostion(1, false);
		BackButton.MoveToPostion(0, false, 1);
		OptionsMenu.MoveToPostion(0, false, 0.5f);
		BG.MoveToPostion(0, false, 0.25f, () => { environmentCamera.gameObject.SetActive(false); });
	}

	/// <summary>
	/// Same as coin offers, with the input block added.
	/// </summary>
	void OnOffersPressed()
	{
		
		TapdaqAdManagerU4.HideMainmenuCP();
		ItemSelected();
		OnAdCoinsPressed();
	}
	/// <summary>
	/// The three store openers differ only in the message sent once the store arrives (onGetCoins,
	/// onGetCash or none); each sets isIAPView so Escape closes the store.
	/// </summary>
	void OnAdCoinsPressed()
	{
		TapdaqAdManagerU4.HideMainmenuCP();
		Constants.IAPEventFlowString = "IAPScreen";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.IAPEventFlowString);
		isIAPView = true;
		IAPScreen.MoveToPostion(0, false, 0, () => { IAPScreen.SendMessage("onGetCoins"); });
	}
	void OnAdCashPressed()
	{
		TapdaqAdManagerU4.HideMainmenuCP();
		Constants.IAPEventFlowString = "IAPScreen";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.IAPEventFlowString);
		isIAPView = true;
		IAPScreen.MoveToPostion(0, false, 0, () => { IAPScreen.SendMessage("onGetCash"); });
	}
	void OnInApPressed()
	{
		TapdaqAdManagerU4.HideMainmenuCP();
		Constants.IAPEventFlowString = "IAPScreen";
		SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.IAPEventFlowString);
		isIAPView = true;
		IAPScreen.MoveToPostion(0, false, 0, () => { });
	}
	void OnStarterPressed()
	{
	}

	/// <summary>
	/// Gated by Constants.IsBackAllowed and ignoreInput; each branch sets the view it returns to
	/// and reverses the tweens that opened the current one.
	/// </summary>
	public void OnBackButtonPressed()
	{
		if (!Constants.IsBackAllowed)
			return;
		if (ignoreInput)
			return;

		if (currentView == View.START)
		{
			// Back from the first screen quits the application.
			Application.Quit();
		}
		else if ((int)currentView == 0)
		{
			
			// Value 0 is View.OPTIONS: back returns to START and restores the fire and the
			// environment camera.
			Debug.LogError("Back from options");
			PlayComponentsAnim selectionButton = GetComponentInChildren<PlayComponentsAnim>();
			if(selectionButton != null)
			{
				selectionButton.buttonUpAnim();
			}
			
			ItemSelected();
			currentView = View.START;
			MainMenuBottomBar.MoveToPostion(0, false, 0.5f, ()=> { enableFire(); });
			BackButton.MoveToPostion(1, false);
			OptionsMenu.MoveToPostion(1, false);
			BG.MoveToPostion(1, false, 0.125f);
			environmentCamera.gameObject.SetActive(true);
		}
		else if (currentView == View.START2)
		{

			PlayComponentsAnim selectionButton = GetComponentInChildren<PlayComponentsAnim>();
			if(selectionButton != null)
			{
				selectionButton.buttonUpAnim();
			}
			
			currentView = View.START;
			
			MainMenuBottomBar.MoveToPostion(0, false, 0.5f);
			BackButton.MoveToPostion(1, false);
			Main2.MoveToPostion(1, false);
			CategoryUpgradeSection.MoveToPostion(1, false);
		}
		else if (currentView == View.LEVELSMAIN)
		{
			// From LEVELSMAIN to START2: the missions panel leaves and the workshop panels return.
			currentView = View.START2;
			BG.MoveToPostion(1, false, 0.125f);
			Main2.MoveToPostion(0, false);
			LevelsMain.MoveToPostion(1, false);
			CategoryUpgradeSection.MoveToPostion(0, false);
		}
		else if (currentView == View.LEVELSSERIAL)
		{
			// LEVELSSERIAL returns all the way to START rather than to LEVELSMAIN.
			currentView = View.START;
			MainMenuBottomBar.MoveToPostion(0, false, 0.5f, ()=> { enableFire(); });
			BackButton.MoveToPostion(1, false);
			BG.MoveToPostion(1, false, 0.125f);
			environmentCamera.gameObject.SetActive(true);
			LevelsMain.MoveToPostion(1, false);
		}
		else if(currentView == View.UPGRADE)
		{
			// The view changes only in backFromUpgradeMenu, after the upgrade request calls back;
			// until then currentView stays UPGRADE.
			UpgradePanel.SendItemsUpgradeRequest( () => backFromUpgradeMenu() );
			// wait for responce
		}
		else if (currentView == View.STOREMAIN)
		{
			currentView = View.START2;
			StoreCategoryBottom.MoveToPostion(1, false);
			Main2.MoveToPostion(0, false, 0.5f, ()=> { enableFire(); });
			StoreTitle.MoveToPostion(1, false);
			OffersButtons.MoveToPostion(1, false);
			// Resets the displayed gun to the saved selection.
			NewStoreScript store = StorePrefab.GetComponent<NewStoreScript>();
			store.ChangeGun(PreferenceManager.getSelectedGun());
			CategoryUpgradeSection.MoveToPostion(0, false, 0.6f);
			// During the tutorial, leaving the store hides step 4 and brings in step 5.
			if (Constants.isComingFromTutorial)
			{
				tutorialFlow4.MoveToPostion(1, true, 0.5f);
				tutorialFlow5.gameObject.SetActive(true);
				tutorialFlow5.MoveToPostion(0, false, 0.9f);
			}
			print("BackPressed From Sotre");
		}
		else if (currentView == View.StoreCategory)
		{
			currentView = View.START2;
			ButtonsCategorySection.MoveToPostion(1, false, 0.5f);
			RifleBottomBar.MoveToPostion(1, false);
			CategoryUpgradeSection.MoveToPostion(1, false);
			GunsModel.MoveToPostion(1, false);
			Main2.MoveToPostion(0, false, 0.5f, ()=> { enableFire(); });
			NewStoreScript store = StorePrefab.GetComponent<NewStoreScript>();
			store.ChangeGun(PreferenceManager.getSelectedGun());
			CategoryUpgradeSection.MoveToPostion(0, false, 0.6f);
			// Freezes the workshop model's physics and touch, then rotates it back to its base
			// angle over one second.
			workshopTouchHandler.rigidbody.isKinematic = true;
			workshopTouchHandler.enabled = false;
			LeanTween.rotateLocal(workshopTouchHandler.gameObject, new Vector3(0f, workshopObjectBaseRotation, 0f), 1.0f).setEase(LeanTweenType.easeOutSine);
		}
	}

	void backFromUpgradeMenu()
	{
		// Raises OnBackButtonRevoke first; OnBackPressed is raised only when Main2 finishes
		// tweening in, and the workshop camera returns to its first position.
		OnBackButtonRevoke();

		currentView = View.START2;
		UpgradeSectionBottomBar.MoveToPostion(1, false);
		UpgradeSectionUpgradePanel.MoveToPostion(1, false, 0.5f);
		UpgradeSectionTimer.MoveToPostion(1, false, 0.5f);
		UpgradeSectionButtons.MoveToPostion(1, false, 0.5f);
		CategoryUpgradeSection.MoveToPostion(0, false, 0.7f);
		Main2.MoveToPostion(0, false, 0.7f, OnBackPressed);
		reloadCash();

		workshopTouchHandler.workShopCam.GetComponent<AnimateTweenUsingPositionRotationArray>().MoveToPostion(0);
	}

	/// <summary>
	/// Each option toggle reads the saved value, stores its inverse, and updates the matching flag
	/// and label.
	/// </summary>
	void OnSoundsPressed()
	{
		if (PreferenceManager.getSoundStatus())
		{
			PreferenceManager.setSoundStatus(false);
			Methods.isSoundEnabled = false;
			soundLabel.text = "Sounds / Off";
		}
		else
		{
			PreferenceManager.setSoundStatus(true);
			Methods.isSoundEnabled = true;
			soundLabel.text = "Sounds / On";
		}
	}

	void OnMusicPressed()
	{
		if (PreferenceManager.getMusicStatus())
		{
			PreferenceManager.setMusicStatus(false);
			Methods.isMusicEnabled = false;
			musicLabel.text = "Music / Off";
			// Uses the same audio source that Start used.
			Methods.stopMusic(FindObjectOfType<EnergyManager>().GetComponent<AudioSource>());
		}
		else
		{
			PreferenceManager.setMusicStatus(true);
			Methods.isMusicEnabled = true;
			musicLabel.text = "Music / On";
			Methods.playMusic(FindObjectOfType<EnergyManager>().GetComponent<AudioSource>());
		}
	}

	void OnNotificationPressed()
	{
		if (PreferenceManager.getNotificationStatus())
		{
			PreferenceManager.setNotificationStatus(false);
			notificationLabel.text = "Notification / Off";

		}
		else
		{
			PreferenceManager.setNotificationStatus(true);
			notificationLabel.text = "Notification / On";
		}
	}

	void OnRemoveAdsPressed()
	{
		InAppHandler.Purchase_AdRemoval();
	}

	void OnFBLikePressed()
	{
		Application.OpenURL("https://www.facebook.com/ExampleGameStudio/");
	}

	void OnRestorePressed()
	{
		InAppHandler.RestorePurchases();
	}

	/// <summary>
	/// Also reached when Play or the server finds too little energy.
	/// </summary>
	void OnEnergyPressed()
	{
		TapdaqAdManagerU4.HideMainmenuCP();
		ItemSelected();
		isEnergyView = true;
		Energy.MoveToPostion(0, false);
	}

	void OnHealthPressed()
	{
		ItemSelected();
		isHealthView = true;
		Health.MoveToPostion(0, false);
	}

	void OnLeaderboardPressed()
	{
		ItemSelected();
		isLeaderboardView = true;
		Leaderboard.MoveToPostion(0, false);

		// Pending: shows "Loading" until the reply hides it, a failed one then falling back as below. Failed: falls
		// back to the monthly tab. Loaded: the board already holds its data.
		if (leaderboardStatus == 0)
		{
			ShowConnectingScreen("Loading");
			isShowingConnectingForLeaderboard = true;
		}
		else if (leaderboardStatus < 0)
		{
			Leaderboard.GetComponent<LeaderboardViewHandler>().OnMonthlyPressed();
		}
	}

	void OnEnergyRefillPressed()
	{
		TapdaqAdManagerU4.HideMainmenuCP();
		// Needs 10 coins and energy below full; with 10 or more coins but full energy, nothing
		// happens.
		if (Constants.getPlayerCoins() >= 10 && EnergyManager.EnergyPercentage < 1)
		{
			ServerCallHandler.BuyRefill(this,
										GetCoinID.ENERGY,
										(ServerConstants.ResponceStatusCodes code, string msg, int itemID) =>
								{
									switch (code)
									{
										case ServerConstants.ResponceStatusCodes.Success:
											{
												// Coins are deducted locally only after the server
												// confirms the purchase.
												EnergyManager.FillEnergy();
												Constants.decrementPlayerCoins(10);
												reloadCash();
												OnEnergyRefillCanceled();
												Methods.playSound(energyRefillSound);
											};
											break;
										default:
											{
												// Retry re-runs the whole handler, including the
												// coin check.
												errorScreen.ShowErrorScreen(msg, () => { OnEnergyRefillPressed();});
											} break;
									}
								});
		}
		else if (Constants.getPlayerCoins() < 10)
		{
			// With under 10 coins, the in-app panel opens and the energy panel closes.
			StorePrefab.GetComponent<NewStoreScript>().ShowInAppPanel(true);
			OnEnergyRefillCanceled();
		}
	}

	void OnHealthRefillPressed()
	{
		if (Constants.getPlayerCoins() >= 10 && HealthManager.HealthPercentage < 1)
		{
			// Unlike the energy refill, a Refilling screen is shown here and hidden after either
			// reply.
			ShowConnectingScreen("Refilling");
			ServerCallHandler.BuyRefill(this,
										GetCoinID.HEALTH,
										(ServerConstants.ResponceStatusCodes code, string msg, int itemID) =>
												{
													switch (code)
													{
														case ServerConstants.ResponceStatusCodes.Success:
															{
																HealthManager.FillHealth();
																Constants.decrementPlayerCoins(10);
																reloadCash();
																OnHealthRefillCanceled();
															}
															break;
														default:
															{
																errorScreen.ShowErrorScreen(msg, ()=> { OnHealthRefillPressed();});
															}break;
													}
													HideConnectingScreen();
												});
		}
		else if (Constants.getPlayerCoins() < 10)
		{
			StorePrefab.GetComponent<NewStoreScript>().ShowInAppPanel(true);
			OnHealthRefillCanceled();
		}
	}

	void OnEnergyRefillCanceled()
	{
		// Clearing the flag here also covers closes that did not come through Escape.
		isEnergyView = false;
		Energy.MoveToPostion(1, false);
	}

	void OnHealthRefillCanceled()
	{
		isHealthView = false;
		Health.MoveToPostion(1, false);
	}

	void OnLeaderboardBack()
	{
		isLeaderboardView = false;
		Leaderboard.MoveToPostion(1, false);
	}

	/// <summary>
	/// Marks the level as -1 and returns to START2 without starting a game; the next Play proceeds
	/// from START2.
	/// </summary>
	void OnRandomHuntPressed()
	{
		selectedLevelType = LevelType.RANDOM;
		LevelsMain.MoveToPostion(1, false);
		Constants.Selected_Level = -1;
		currentView = View.START2;
		Main2.MoveToPostion(0, false, 0.25f, ()=> { enableFire(); });
		GunsModel.MoveToPostion(0, false, 0.5f);
		CategoryUpgradeSection.MoveToPostion(0, false, 0.7f);
	}

	/// <summary>
	/// CURRENT_EPISODE is 1-based while SelectedEpisode is 0-based; the four handlers differ only
	/// in these two values.
	/// </summary>
	void OnSerialHuntPressed1()
	{
		ItemSelected();
		Constants.CURRENT_EPISODE = 1;
		SelectedEpisode = 0;
		currentView = View.LEVELSSERIAL;
		selectedLevelType = LevelType.SERIAL;
		LevelsMain.MoveToPostion(1, false);
	}

	void OnSerialHuntPressed2()
	{
		ItemSelected();
		Constants.CURRENT_EPISODE = 2;
		SelectedEpisode = 1;
		currentView = View.LEVELSSERIAL;
		selectedLevelType = LevelType.SERIAL;
		LevelsMain.MoveToPostion(1, false);
	}

	void OnSerialHuntPressed3()
	{
		ItemSelected();
		Constants.CURRENT_EPISODE = 3;
		SelectedEpisode = 2;
		currentView = View.LEVELSSERIAL;
		selectedLevelType = LevelType.SERIAL;
		LevelsMain.MoveToPostion(1, false);
	}

	void OnSerialHuntPressed4()
	{
		ItemSelected();
		Constants.CURRENT_EPISODE = 4;
		SelectedEpisode = 3;
		currentView = View.LEVELSSERIAL;
		selectedLevelType = LevelType.SERIAL;
		LevelsMain.MoveToPostion(1, false);
	}

	void OnSpecialHuntPressed()
	{

	}

	/// <summary>
	/// Grants one gold through ServerPreference, copies the new total into local coins, refills
	/// energy and closes the pop-up; the reward text "1" matches this amount.
	/// </summary>
	void OnLevelUpContinuePressed()
	{
		SetIgnoreInput(false);
		ServerPreference.AddGold(1);
		Constants.setPlayerCoins(ServerPreference.GetGold());
		reloadCash();
		EnergyManager.FillEnergy();
		LevelUp.MoveToPostion(1, false, 0f, () => { });
	}

	/// <summary>
	/// Records the rating, then closes the pop-up the same way as "later".
	/// </summary>
	void OnRateUsPressed()
	{
		PreferenceManager.HasRatedUs = true;
		OnRateUsLaterPressed();
	}

	void OnRateUsLaterPressed()
	{
		SetIgnoreInput(false);
		RateUs.MoveToPostion(1, false);
	}

	/// <summary>
	/// Blocks back input until Continue, and shows the coin total from before the reward is added.
	/// </summary>
	void ShowLevelUpScreen(int level)
	{
		SetIgnoreInput(true);
		levelUpScreenVal.text = level.ToString();
		levelUpScreenReward.text = "1";
		coinCurrency.text = "" + Constants.getPlayerCoins();
		LevelUp.MoveToPostion(0, false, 0f);
		Methods.playSound(levelUpSound);
	}
}
