using UnityEngine;

/// <summary>
/// The game's calls to Google Play Games achievements, made through Unity's Social API for the signed-in player.
/// </summary>
public static class PlayServicesManager
{
    /// <summary>Reports the achievement as complete; nothing is sent while no player is signed in.</summary>
    public static void UnlockAchievement(string id)
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }
        Social.ReportProgress(id, 100.0, (bool success) =>
        {
            if (!success)
            {
                Debug.Log("Achievement " + id + " was not reported");
            }
        });
    }

    public static void SubmitScoreXP(int xp) { SubmitScore(xp, "XP"); }
    public static void SubmitScoreKILLS(int kills) { SubmitScore(kills, "KILLS"); }
    public static void SubmitScoreHUNTS(int hunts) { SubmitScore(hunts, "HUNTS"); }

    /// <summary>Posts the score to its leaderboard; nothing is sent while no player is signed in.</summary>
    static void SubmitScore(long score, string board)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, board, null);
        }
    }

    /// <summary>Signs the player in when needed, then shows the achievements screen.</summary>
    public static void ShowAchievement()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
            return;
        }
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                PreferenceManager.HasLogIn = true;
                Social.ShowAchievementsUI();
            }
        });
    }
}
