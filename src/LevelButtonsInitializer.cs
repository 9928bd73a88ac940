using UnityEngine;

/// <summary>
/// Parent of a mission grid: sets up each LevelButtonController below it against the player's XP level
/// (current, played or locked) and, when an unlocked one is pressed, makes its episode and level the mission
/// that starts.
/// </summary>
public class LevelButtonsInitializer : MonoBehaviour
{
    private int currentXP;

    void Start()
    {
        currentXP = PreferenceManager.getXP_LEVEL();
        foreach (LevelButtonController button in GetComponentsInChildren<LevelButtonController>(true))
        {
            button.init(currentXP, this);
        }
    }

    public void LevelSelected(LevelButtonController button)
    {
        if (button.unlockXP > currentXP)
        {
            return;
        }
        Constants.CURRENT_EPISODE = button.Episode;
        Constants.Selected_Level = button.level;
    }
}
