/*
 * Drives a leaderboard screen. Update counts down the shown period's remaining seconds and the
 * shared timers in Constants, and a coroutine redraws a minutes-only countdown once a minute. Tab
 * presses go through LoadLeaderboard, which marks the tab and asks the server for the board. On
 * success SetupLeaderboard stores the percentile thresholds, places the player's bar among them
 * and queues news popups; on failure the error screen offers a retry. When the countdown hits
 * zero, timerEnded reloads the period last shown.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class LeaderboardViewHandler : MonoBehaviour 
{
	[SerializeField]Transform[] positionBars;
	[SerializeField]TextMesh timer;
	[SerializeField]TextMesh participants;

	[SerializeField]string defaultSprite;
	[SerializeField]string selectedSprite;
	[SerializeField]tk2dSprite[] buttons;
	[SerializeField]MainMenu mainMenu;
	[SerializeField]ErrorScreenHandler errorScreen;
	[SerializeField]GameObject[] rewardScreens;
	[SerializeField]RewardPopupHandler rewardPopUp;

	/// <summary>
	/// Point thresholds shown on the bars: bar i shows killValues[i-1], and the final 0 belongs to
	/// the lowest bar.
	/// </summary>
	long[] killValues = {4000L,3000L,2000L,1000L,0L};
	long userPoints = 9999L;
	double remaningSecs = 9999f;
	/// <summary>
	/// Starts as a no-op so Update can call it safely before Start assigns a real handler.
	/// </summary>
	System.Action timerEnded = ()=>{};
	/// <summary>
	/// Makes timerEnded fire once per expiry; it is re-armed only when remaningSecs becomes
	/// positive again, which happens when SetupLeaderboard stores new seconds.
	/// </summary>
	bool waitingForTimerEnd = true;

	void Start()
	{
		StartCoroutine(timerUpdate());
		timerEnded = OnDailyPressed;
	}

	void Update()
	{
		remaningSecs -= Time.deltaTime;
		
		Constants.DailyTimer -= Time.deltaTime;
		Constants.WeeklyTimer -= Time.deltaTime;
		Constants.MonthlyTimer -= Time.deltaTime;

		if( remaningSecs <= 0)
		{	
			remaningSecs = 0;
			if( waitingForTimerEnd)
			{
				waitingForTimerEnd = false;
				timerEnded();
			}
		}
		else
		{
			waitingForTimerEnd = true;
		}
	}


	IEnumerator timerUpdate()
	{
		while(true)
		{
			SetupClock();
			// The text has minute resolution, so a refresh each minute is enough; SetupLeaderboard
			// also calls SetupClock so new data shows at once.
			yield return new WaitForSeconds(60);
		}
	}

	void SetupClock()
	{
		if( remaningSecs < 0 )
		{
			remaningSecs = 0;
		}

		// Example: 90061 seconds gives "1 DAYS, 1 HOURS, 1 MINUTES REMAINING."; zero days or hours
		// are left out and seconds are dropped.
		TimeSpan time = TimeSpan.FromSeconds(remaningSecs);

		string timeS = string.Empty;
		if( time.Days > 0)
		{
			timeS += time.Days.ToString() + " DAYS, ";
		}
		if( time.Hours > 0 )
		{
			timeS += time.Hours.ToString() + " HOURS, ";
		}
		timeS += time.Minutes.ToString() + " MINUTES";
		timer.text = timeS + " REMAINING.";
	}

	void SetUpbars(int pos)
	{
		// Example: with a span of 100, each step is 17.5 and the gap around the player's bar is
		// 30.
		float total = positionBars[0].localPosition.y - positionBars[positionBars.Length-1].localPosition.y;
		float totalBar = (total/4) * 0.7f;
		float totalSpace = total * 0.3f;
		float currentPos = totalBar;

		// Middle bars are first moved back to the first bar's position, so repeated calls don't
		// add up their offsets; the first and last bars are never moved.
		for( int i = 1 ; i < positionBars.Length-1; i++)
		{
			positionBars[i].FindChild("Self").gameObject.SetActive(false);
			positionBars[i].FindChild("Other").gameObject.SetActive(false);
			positionBars[i].transform.localPosition = positionBars[0].transform.localPosition;
		}

		positionBars[ positionBars.Length-1].FindChild("Self").gameObject.SetActive(false);
		positionBars[ positionBars.Length-1].FindChild("Other").gameObject.SetActive(false);



		for( int i = 1 ; i < positionBars.Length-1; i++)
		{
			if( i == pos )
			{
				// Gives the player's bar the larger gap. Trace with span 100 and pos 2: bar 1
				// moves down 17.5, bar 2 moves down 47.5 and bar 3 moves down 65.
				currentPos += totalSpace - totalBar;
				Transform selfTransform = positionBars[i].FindChild("Self");
				selfTransform.gameObject.SetActive(true);
				selfTransform.FindChild("KillVal").GetComponent<TextMesh>().text = userPoints.ToString("N0");
			}
			else
			{ 
				Transform otherTransform = positionBars[i].FindChild("Other");
				otherTransform.gameObject.SetActive(true);
				otherTransform.FindChild("KillVal").GetComponent<TextMesh>().text = killValues[i-1].ToString("N0");
			}
			positionBars[i].Translate(0,-currentPos,0);
			currentPos += totalBar;
		}	

		

		// The last bar is handled outside the loop, showing either the player's points or
		// killValues[Length-2].
		if( pos == positionBars.Length-1)
		{
			Transform selfTransform = positionBars[positionBars.Length-1].FindChild("Self");
			selfTransform.gameObject.SetActive(true);
			selfTransform.FindChild("KillVal").GetComponent<TextMesh>().text = userPoints.ToString("N0");
		}
		else
		{
			Transform otherTransform = positionBars[positionBars.Length-1].FindChild("Other");
			otherTransform.gameObject.SetActive(true);
			otherTransform.FindChild("KillVal").GetComponent<TextMesh>().text = killValues[positionBars.Length-1-1].ToString("N0");
		}
	}

	public void SetupLeaderboard(LeaderBoard board, double secs, System.Collections.Generic.List<LeaderboarRewardBO> rewards, int type, List<LeaderBoardNewsBo> news)
	{
		Constants.DailyTimer = (float)board.dailyRemainingSeconds;
		Constants.WeeklyTimer = (float)board.WeeklyRemainingSeconds;
		Constants.MonthlyTimer = (float)board.MonthlyRemainingSeconds;

		userPoints = board.count;

		remaningSecs = secs;
		SetupClock();
		participants.text = board.TotalUserCount.ToString("N0") + " PARTICIPANTS";

		killValues[0] = board.Top1Percent;
		killValues[1] = board.Top5Percent;
		killValues[2] = board.Top20Percent;
		killValues[3] = board.Top50Percent;
		killValues[4] = 0L;

		int playerBar;
		// Uses >=, so a tie goes to the higher bar. Example: with thresholds 4000/3000/2000/1000,
		// 2500 points gives bar 3.
		if(userPoints >= board.Top1Percent)
		{
			playerBar = 1;
		}
		else if( userPoints >= board.Top5Percent)
		{
			playerBar = 2;
		}
		else if( userPoints >= board.Top20Percent)
		{
			playerBar = 3;
		}
		else if( userPoints >= board.Top50Percent)
		{
			playerBar = 4;
		}
		else
		{
			playerBar = 5;
		}

		SetUpbars(playerBar);
		SetupRewards(rewards, type);

		// Picks which period reloads on expiry: 3 is monthly, 2 is weekly, and any other value is
		// daily.
		if( type == 3)
		{
			timerEnded = OnMonthlyPressed;
		}
		else if( type == 2)
		{
			timerEnded = OnWeeklyPressed;
		}
		else
		{
			timerEnded = OnDailyPressed;
		}

		if( news.Count > 0)
		{
			ShowRewardNews(news);
		}
	}

	void ShowRewardNews(List<LeaderBoardNewsBo> news)
	{
		// One popup a news item; the next shows once the previous is closed.
		mainMenu.SetIgnoreInput(true);
		rewardPopUp.SetUp(news[0], () =>
		{
			// Each item is removed only when its popup closes, so the caller's list ends up empty.
			news.RemoveAt(0);
			if (news.Count > 0)
			{
				ShowRewardNews(news);
			}
		});
	}

	void SetupRewards (System.Collections.Generic.List<LeaderboarRewardBO> rewards, int type)
	{
	}

	void ResetSprites()
	{
		for(int i = 0 ; i < buttons.Length; i++)
		{
			buttons[i].SetSprite(defaultSprite);
			buttons[i].collider.enabled = true;
		}
	}

	public void OnDailyPressed()
	{
		LoadLeaderboard(1);
	}
	
	public void OnWeeklyPressed()
	{
		LoadLeaderboard(2);
	}

	public void OnMonthlyPressed()
	{
		LoadLeaderboard(3);
	}

	/// <summary>
	/// Marks the period's tab (buttons run daily, weekly, monthly) and shows that period's board once the
	/// server answers, or the error screen with a retry.
	/// </summary>
	void LoadLeaderboard(int type)
	{
		ResetSprites();
		// type 1 to 3 indexes the buttons. Turning off the chosen button's collider blocks presses
		// on the open tab until ResetSprites turns it back on.
		buttons[type - 1].SetSprite(selectedSprite);
		buttons[type - 1].collider.enabled = false;
		ServerCallHandler.LoadLeaderboard(this, type, (ServerConstants.ResponceStatusCodes code, string message, LeaderBoard board, List<LeaderBoardNewsBo> news) =>
		{
			if (code != ServerConstants.ResponceStatusCodes.Success)
			{
				// The retry runs the same type again.
				errorScreen.ShowErrorScreen(message, () => LoadLeaderboard(type));
				return;
			}
			double[] secs = { board.dailyRemainingSeconds, board.WeeklyRemainingSeconds, board.MonthlyRemainingSeconds };
			// Uses the chosen period's seconds; rewards are passed only for the monthly board.
			SetupLeaderboard(board, secs[type - 1], type == 3 ? board.MonthlyRewardLeaderBoard : null, type, news);
		});
	}

	void OnGWPlacementPressed()
	{
	}
}
