/*
 * Runs the end-of-mission result screen. When enabled it records the finished hunt, hides gameplay
 * objects and fills in the reward texts. It then reports the mission to the server, after a delay
 * when the mission failed. On success it saves the shown totals, slides the panels in and counts
 * the numbers up from zero. The menu, retry and next actions reset shared Constants counters, set
 * SwitchScreenScript.Target and load "LoadingScene". Most state is shared through static Constants
 * and PreferenceManager. waitTime is set in OnEnable and also times the server call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using static ServerConstants;

public class LevelWinFail : MonoBehaviour 
{
	public AnimateTweenUsingPositionArray MainScreen;
	public AnimateTweenUsingPositionArray BottomArea;
	public AnimateTweenUsingPositionArray loadingScreen;
	public ErrorScreenHandler errorScreen;

	public TextMesh CashReward;
	public TextMesh HeadShots;
	public TextMesh WingShots;
	public TextMesh TotalReward;
	public TextMesh Message;
	public TextMesh totalKP;
	public TextMesh earnedKP;
	
	public GameObject WinTitle;
	public GameObject LoseTitle;
	public GameObject MenuButton;
	public GameObject RetryButton;
	public GameObject HudItems;
	public GameObject GameItems;
	public MouseLook	ControlScript;

	public AnimateTweenUsingPositionArray BiteMark;
	public AnimateTweenUsingPositionArray BloodShed;
	
	private int reward;
	private int xp;

	/// <summary>
	/// Seconds before the result screen shows on failure: 4 after a bite death, 2 otherwise.
	/// ServerCallMissionComplete waits the same total before it calls the server.
	/// </summary>
	float waitTime = 4;

	public TextMesh connectingScreenTxt;
	/// <summary>
	/// Prefix for the dot animation on connectingScreenTxt. OnRetry switches it to "Loading" before
	/// asking the server to start the mission.
	/// </summary>
	string messageToShowOnConnectionScreen = "Saving";

	/// <summary>
	/// Server-confirmed totals read back from the reward texts. AnimateValues uses them as the end
	/// values of the count-up.
	/// </summary>
	private int _TotalReward;
	private int _CashReward;

	/// <summary>
	/// Blocks HUD input, starts the dot animation and shows an ad.
	/// </summary>
	void Start()
	{
		UnityEngine.Object.FindObjectOfType<HudScript>().SetIgnoreInput(true);
		StartCoroutine(LoadingAnim());

		TapdaqAdManagerU4.ShowCP();
	}

	void Update()
	{
	
	}
	
	/// <summary>
	/// Cycles the text through one, two and three dots, one second each, for as long as the
	/// coroutine runs. When the text is null each step yields a single frame, so the endless loop
	/// still gives control back every frame.
	/// </summary>
	IEnumerator LoadingAnim()
	{
		while (true) 
		{
			if(connectingScreenTxt!=null)
			{
				connectingScreenTxt.text = messageToShowOnConnectionScreen + ".";
				yield return new WaitForSeconds(1);
			}
			else
				yield return null;
			
			if(connectingScreenTxt!=null)
			{
				connectingScreenTxt.text = messageToShowOnConnectionScreen + "..";
				yield return new WaitForSeconds(1);
			}
			else
				yield return null;
			
			if(connectingScreenTxt!=null)
			{
				connectingScreenTxt.text = messageToShowOnConnectionScreen + "...";
				yield return new WaitForSeconds(1);
			}
			else
				yield return null;
		}
	}

	void OnEnable()
	{
		GameObject go = GameObject.Find("GameplayTutorial");
		
		if (go != null) 
		{
			GAManager.Instance.LogDesignEvent("Tutorial:end");
			go.SetActive(false);
		}

		Constants.Current_Scene = Constants.Android_Scene.LEVELFAILCOMPLETE;

		UnityEngine.Object.FindObjectOfType<Tank3DSoundManager>().Stop(Tank3DSoundManager.Sound.GunFire);

		// The promo weapon counts as played only when this mission was a retry with the promo
		// tank.
		if (Constants.shouldShowPromoWeapon && !Constants.hasPlayedWithPromo) 
		{
			if (Constants.retryWithPromoTank) 
			{
				Constants.hasPlayedWithPromo = true;
			}
		}

		Methods.resumeGame ();

		// Incremented here, before SetValues, so the HUNTS leaderboard submission at its end
		// already includes this hunt.
		PreferenceManager.setHuntsNumber (PreferenceManager.getHuntsNumber () + 1);

		this.HudItems.SetActive (false);
		this.GameItems.SetActive (false);

		Constants.BeginPressed = false;
		
		// Starts the server coroutine before waitTime is set below. The coroutine reads waitTime
		// only after its first one-second wait, so it sees the value chosen here.
		SetValues ();		

		// After a bite, the bite mark appears at once and the blood after 0.5 s, with the result
		// after 4 s. Any other death shows the blood at once and the result after 2 s.
		if (Constants.isGameOver) 
		{
			if (Constants.isDeadByBite) 
			{
				Constants.isDeadByBite = false;
				BiteMark.MoveToPostion (0, false, 0.0f);
				BloodShed.MoveToPostion (0, false, 0.5f);
				waitTime = 4;
			} 
			else 
			{
				BloodShed.MoveToPostion (0, false, 0.0f);
				waitTime = 2;
			}
			Invoke ("ShowLevelWinFail", waitTime);
		}	

		GAManager.Instance.LogDesignEvent ("MainMenuScreen:PlayButtonMainMenu:TankArea:Battle:MissionScreen:Mission" + Tank3DMenuTutorialManager.GetTutorialLevelTrack () + ":Result");
	}

	void ShowLevelWinFail()
	{
		BloodShed.MoveToPostion(1, false, 0.0f);
	}

	/// <summary>
	/// Counts one more game played and shows an ad. Each way off this screen calls it.
	/// </summary>
	void ShowAdd()
	{
		PreferenceManager.NumberOfTimesGameIsPlayed++;

		AdManager.ShowMopub();
	}

	void OnMainMenu()
	{		
		ShowAdd();		

		Constants.FromNextOrMenu = true;			

		Constants.reset ();
		
		Constants.Total_Dragons = Constants.KIll_count_dragons = Constants.WingShots = Constants.HeadShots = 0;		

		    if (!PreferenceManager.getGameTutorialShowin())
		        Constants.isComingFromTutorial = true;
		    else
		        Constants.isComingFromGameplay = true;

		GAManager.Instance.LogDesignEvent ("MainMenuScreen:PlayButtonMainMenu:TankArea:Battle:MissionScreen:Mission" + Tank3DMenuTutorialManager.GetTutorialLevelTrack () + ":Result:Menu");

		SwitchScreenScript.Target = "Menu";			

		Application.LoadLevel ("LoadingScene");		
	}

	/// <summary>
	/// Energy is spent only after the server accepts the mission start. Any other failure shows the
	/// error screen, whose retry calls OnRetry again, so the ad and the reset repeat as well.
	/// </summary>
	public void OnRetry()
	{
		ShowAdd();

		Constants.reset ();
		
		Constants.Total_Dragons = Constants.KIll_count_dragons = Constants.WingShots = Constants.HeadShots = 0;

		if (EnergyManager.HasEnoughEnergyToPlay ()) 
		{
			messageToShowOnConnectionScreen = "Loading";
			
			ServerCallHandler.SyncMissionStart (this, EnergyManager.EnergyValue, HealthManager.HealthValue, 3, 1, Constants.Selected_Level, (code, msg) => {
				if (code == ResponceStatusCodes.Success) 
				{
					EnergyManager.UseEnergy();
					
					Constants.Bullet_Fired = 0;
					
					SwitchScreenScript.Target = Application.loadedLevelName;
					
					Application.LoadLevel ("LoadingScene");
				}
				else if (code == ResponceStatusCodes.NotEnoughEnergy) 
				{
					// When the server reports too little energy, this leads to the menu just as
					// the local energy check does.
					OnNext ();
				}
				else 
				{
					errorScreen.ShowErrorScreen(msg, () => 
					                            {
						OnRetry();
					});
					
				}
			});
			
		} 
		else 
		{
			OnNext ();
		}
	}

	void OnMoreGames()
	{
	}

	/// <summary>
	/// Same reset and navigation as OnMainMenu, except the ad comes after the analytics event.
	/// </summary>
	void OnNext()
	{
		Constants.FromNextOrMenu = true;

		Constants.reset ();
		
		Constants.Total_Dragons = Constants.KIll_count_dragons = Constants.WingShots = Constants.HeadShots = 0;
		
		    if (!PreferenceManager.getGameTutorialShowin())
		        Constants.isComingFromTutorial = true;
		    else
		        Constants.isComingFromGameplay = true;

		GAManager.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:Battle:MissionScreen:Mission" + Tank3DMenuTutorialManager.GetTutorialLevelTrack () + ":Result:Menu");

		ShowAdd();

		SwitchScreenScript.Target = "Menu";
		Application.LoadLevel ("LoadingScene");
	}

	/// <summary>
	/// Cash is the kill bonus. XP is 10% of cash, truncated: 95 cash gives 9 XP. On failure gold
	/// and XP become 0 and head shots show "0". A win shows head shots times 10.
	/// </summary>
	void SetValues()
	{				
		if (Constants.isGameOver) 
		{
			if(Constants.Selected_Level < 0)
			{
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Contract" + PreferenceManager.getRandomLevelNumber () + ":Failure");
			} 
			else
			{
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Level" + Constants.Selected_Level + ":Failure");
			}
			
			LoseTitle.SetActive(true);
			WinTitle.SetActive(false);
		}
		else
		{
			if(Constants.Selected_Level < 0)
			{
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Contract" + PreferenceManager.getRandomLevelNumber () + ":Success");
			}
			else
			{
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Level" + Constants.Selected_Level + ":Success");
			}
			
			WinTitle.SetActive(true);
			MenuButton.SetActive(true);
			RetryButton.SetActive(false);
		}
		
		Tank3DLevelController levelController = FindObjectOfType<Tank3DLevelController>(); 
		int cashReward = Constants.killBonus;
		int goldReward = Constants.currentCoin;
		// Gold gets a bonus equal to the level number; a contract (a negative level) gets none. With
		// currentCoin 50 and level 3 the total is 53.
		if (Constants.Selected_Level > 0) goldReward += Constants.Selected_Level;
		int killPoints = levelController != null ? levelController.EnemiesEliminated : Constants.getLevelKP();
		
		int xpReward = (int)(cashReward * 0.1f) ;
		
		reward = cashReward;
		
		// Stored before any of the zeroing below, so Level_XP keeps the unzeroed value.
		Constants.Level_XP = xpReward;

		if(Constants.IAPEventFlowString.Contains("Promo"))
		{
			Constants.IAPEventFlowString += ":Result";

			GAManager.Instance.LogDesignEvent(Constants.IAPEventFlowString);
		}			
	
		if (Constants.isGameOver) 
		{						
			CashReward.text = cashReward.ToString ();			
			HeadShots.text = "0";			
			goldReward = 0;			
			TotalReward.text = goldReward.ToString ();			
			Message.text = Constants.Level_Message;			
			earnedKP.text = "+" + killPoints;
			
			xpReward = 0;

			Constants.IsBackAllowed = true;
		}
		else
		{
			CashReward.text = cashReward.ToString ();
			HeadShots.text = (Constants.HeadShots  * 10).ToString();
			TotalReward.text = goldReward.ToString ();
			Message.text = Constants.Level_Message;			
			earnedKP.text = "+" + killPoints;
			
			Tank3DMenuTutorialManager.IsGameplayDone = true;

			Constants.IsBackAllowed = true;
		}

		
		int[] vehicleId = { 6, 12, 16 };
		
		int trackId = Tank3DMenuTutorialManager.GetTutorialLevelTrack();
		
		var found = false;
		int i ;
		for (i = 0; i < vehicleId.Length; i++) {
			if (vehicleId [i] == trackId) {
				found = true;
				break;
			}
		}
		
		// Both branches zero gold and XP whenever trackId was played before, whether or not it is
		// in vehicleId. Only a first win marks the track as played.
		if (found && PreferenceManager.HasPlayedLevelAlready (trackId)) {
			goldReward = 0;
			xpReward = 0;
			TotalReward.text = "0";
		} else if (PreferenceManager.HasPlayedLevelAlready (trackId)) {
			goldReward = 0;
			TotalReward.text = "0";
			xpReward = 0;
		} else if (!Constants.isGameOver) {
			PreferenceManager.HasPlayedLevel (trackId);
		}
		

			Tank3DGamePlayTutorial Tutorial_One = FindObjectOfType<Tank3DGamePlayTutorial> ();

			// Level 1 gives no gold when no Tank3DGamePlayTutorial exists. XP is left as it is.
			if (Constants.Selected_Level == 1 && !Tutorial_One) {
				
				goldReward = 0;
				TotalReward.text = "0";
			}

				
			// Receives the rewards after every zeroing step, so the server gets the same gold that
			// TotalReward shows.
			StartCoroutine(ServerCallMissionComplete(cashReward, goldReward, killPoints, xpReward));
		
			// Submits the stored XP, kill shots and hunt count, not this mission's rewards.
			PlayServicesManager.SubmitScoreXP(PreferenceManager.getXP());

			PlayServicesManager.SubmitScoreKILLS(PreferenceManager.getKillShots());

			PlayServicesManager.SubmitScoreHUNTS(PreferenceManager.getHuntsNumber());
			
	}

	private void AnimationCall()
	{
		StartCoroutine (AnimateValues());
	}

	/// <summary>
	/// Sets the same titles and buttons as the win branch of SetValues.
	/// </summary>
	void Delay()
	{
		WinTitle.SetActive(true);
		MenuButton.SetActive(true);
		RetryButton.SetActive(false);
	}

	/// <summary>
	/// Counts cash up from 0 over 0.5 s. The total starts 0.4 s later, so the two overlap.
	/// </summary>
	IEnumerator AnimateValues()
	{
		yield return new WaitForSeconds(0.4f);
		Constants.AnimateText (this, CashReward, 0, _CashReward, 0.5f);

		yield return new WaitForSeconds(0.4f);
		Constants.AnimateText (this, TotalReward, 0, _TotalReward, 0.5f);
	}

	/// <summary>
	/// On failure the waits add up to waitTime, so the call starts as the result screen appears. On
	/// a win it waits only one frame.
	/// </summary>
	IEnumerator ServerCallMissionComplete(int cashToGive, int goldToGive, int killPointsToGive, int xpToGive)
	{
		if (Constants.isGameOver) 
		{
			yield return new WaitForSeconds (1);

			yield return new WaitForSeconds (waitTime - 1);
		}
		else
		{
			yield return null;
		}

		loadingScreen.MoveToPostion(0);
		ServerCallHandler.SyncMissionComplete (this, EnergyManager.EnergyValue, HealthManager.HealthValue, 3, killPointsToGive, xpToGive, goldToGive, cashToGive, 1, Constants.Selected_Level, (code, msg) => {
			if (code == ResponceStatusCodes.Success) 
			{		
				totalKP.text = Constants.CachedServerData_GangBO.killPoints.ToString();

				// Reads back the numbers SetValues wrote, then zeroes the texts so the count-up
				// starts at 0.
				_TotalReward = Convert.ToInt32(TotalReward.text);
				_CashReward = Convert.ToInt32(CashReward.text);

				CashReward.text = "0";
				TotalReward.text = "0";

				BottomArea.MoveToPostion(0, false, 0.2f);
				// The count-up starts only once the main panel has finished moving in.
				MainScreen.MoveToPostion(0, false, 0.6f, () => {
					AnimationCall();
				});
			} 
			else 
			{
				// A retry restarts the whole coroutine, including the failure delay.
				errorScreen.ShowErrorScreen(msg, () => {
					StartCoroutine(ServerCallMissionComplete(cashToGive, goldToGive, killPointsToGive, xpToGive));
				});
			}

			// Runs after either outcome, so the loading screen also moves back when the error
			// screen appears.
			loadingScreen.MoveToPostion(1);
		});
	}	
}
