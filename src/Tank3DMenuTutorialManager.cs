using UnityEngine;

/// <summary>
/// Keeps the menu tutorials' progress in PlayerPrefs: the pre-play hint (Tank3DBeforePlayTutorial) is shown until
/// the first mission has been played, and the post-play step (upgrading stability) until the first upgrade went
/// through.
/// </summary>
public class Tank3DMenuTutorialManager : MonoBehaviour
{
    private const string PRE_PLAY_TUTORIAL = "PRE_PLAY_TUTORIAL_DONE";
    private const string POST_PLAY_TUTORIAL = "POST_PLAY_TUTORIAL_DONE";

    public Tank3DBeforePlayTutorial beforePlayTutorial;

    public static bool IsPostPlayTutorialDone()
    {
        return PlayerPrefs.GetInt(POST_PLAY_TUTORIAL, 0) == 1;
    }

    /// <summary>1 marks the post-play tutorial done, 0 makes it pending again.</summary>
    public static void SetPostPlayTutorialDone(int done)
    {
        PlayerPrefs.SetInt(POST_PLAY_TUTORIAL, done);
    }

    public static bool IsPrePlayTutorialDone()
    {
        return PlayerPrefs.GetInt(PRE_PLAY_TUTORIAL, 0) == 1;
    }

    /// <summary>1 marks the pre-play tutorial done.</summary>
    public static void SetPrePlayTutorialDone(int done)
    {
        PlayerPrefs.SetInt(PRE_PLAY_TUTORIAL, done);
    }

    /// <summary>Set once a mission is won.</summary>
    public static bool IsGameplayDone { get; set; }

    /// <summary>The mission being played, as the analytics events and the once-only rewards count it.</summary>
    public static int GetTutorialLevelTrack()
    {
        return Constants.Selected_Level;
    }

    void Start()
    {
        if (IsPrePlayTutorialDone() && beforePlayTutorial != null)
        {
            beforePlayTutorial.gameObject.SetActive(false);
            Tank3DBeforePlayTutorial.GoToGameplay = false;
        }
    }

    /// <summary>Shows the pre-play hint when no mission has been played yet.</summary>
    public void RunTutorialAfterCheck()
    {
        if (IsPrePlayTutorialDone() || beforePlayTutorial == null)
        {
            return;
        }
        beforePlayTutorial.enabled = true;
        beforePlayTutorial.gameObject.SetActive(true);
    }
}
