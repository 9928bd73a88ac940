using UnityEngine;

/// <summary>
/// The player's settings and progress kept on the device (PlayerPrefs).
/// </summary>
public static class PreferenceManager
{
    private const string SELECTED_GUN = "SELECTED_GUN";
    private const string PROMO_SHOWN = "PROMO_SHOWN";
    private const string LATEST_LEVEL = "LATEST_LEVEL";

    /// <summary>Level n spans 100 * n XP: level 1 is 0-99, level 2 is 100-299, level 3 is 300-599.</summary>
    public static int getXP_LEVEL(ref int progressInLevel, ref int levelSpan)
    {
        int xp = ServerPreference.GetXP();
        int level = 1;
        while (xp >= 100 * level)
        {
            xp -= 100 * level;
            level++;
        }
        progressInLevel = xp;
        levelSpan = 100 * level;
        return level;
    }

    public static int getXP_LEVEL()
    {
        int progress = 0, span = 0;
        return getXP_LEVEL(ref progress, ref span);
    }

    /// <summary>1-based gun id; gun 1 until another is chosen.</summary>
    public static int getSelectedGun() { return PlayerPrefs.GetInt(SELECTED_GUN, 1); }
    public static void setSelectedGun(int gunId) { PlayerPrefs.SetInt(SELECTED_GUN, gunId); }
    public static void ResetGunSelection() { PlayerPrefs.DeleteKey(SELECTED_GUN); }

    public static bool getIsPromoShown() { return PlayerPrefs.GetInt(PROMO_SHOWN, 0) == 1; }

    /// <summary>The highest mission level reached.</summary>
    public static int getLevelNumber() { return PlayerPrefs.GetInt(LATEST_LEVEL, 1); }
}
