/*
 * Stores the player's device-side settings and progress in PlayerPrefs under the key strings
 * declared below, and each getter falls back to a default when its key was never written. Flags
 * are saved as the ints 1 and 0 through GetFlag and SetFlag. Gun stats are kept per 0-based gun
 * index, under a prefix plus that index. Their upgrade methods add a delta to the stored value, so
 * a negative delta lowers it; ItemUpgradeManager.Reset relies on this to restore backups. XP, the
 * XP level and kill shots come from ServerPreference, not from PlayerPrefs.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's settings and progress kept on the device (PlayerPrefs).
/// </summary>
public static class PreferenceManager
{
    private const string SELECTED_GUN = "SELECTED_GUN";
    private const string PROMO_SHOWN = "PROMO_SHOWN";
    private const string PROMO_TIMER = "PROMO_TIMER";
    private const string RANDOM_LEVEL = "RANDOM_LEVEL_NUMBER";
    private const string SOUND = "SOUND_STATUS";
    private const string MUSIC = "MUSIC_STATUS";
    private const string NOTIFICATION = "NOTIFICATION_STATUS";
    private const string GAME_TUTORIAL = "GAME_TUTORIAL_SHOWN";
    private const string STORE_TUTORIAL = "STORE_TUTORIAL_SHOWN";
    private const string ADS_REMOVED = "ADS_REMOVED";
    private const string HAS_LOG_IN = "HAS_LOG_IN";
    private const string HAS_RATED_US = "HAS_RATED_US";
    private const string RATE_US_COUNTER = "RATE_US_COUNTER";
    private const string PLAYER_HEALTH = "PLAYER_HEALTH";
    private const string INVISIBILITY_LEVEL = "INVISIBILITY_LEVEL";
    /// <summary>
    /// The keys from here to GUN_CAPACITY are prefixes that get the gun index appended, such as
    /// "GUN_DAMAGE_2".
    /// </summary>
    private const string GUN_UPGRADING = "GUN_UPGRADING_";
    private const string GUN_DAMAGE = "GUN_DAMAGE_";
    private const string GUN_STABILITY = "GUN_STABILITY_";
    private const string GUN_ZOOM = "GUN_ZOOM_";
    private const string GUN_CAPACITY = "GUN_CAPACITY_";
    /// <summary>
    /// Appended after prefix and index to make a level key: GUN_DAMAGE + 2 + LEVEL gives
    /// "GUN_DAMAGE_2_LEVEL".
    /// </summary>
    private const string LEVEL = "_LEVEL";
    private const string PLAYER_POWER = "PLAYER_POWER";
    private const string AIR_STRIKE_LEVEL = "AIR_STRIKE_LEVEL";
    private const string MINES_LEVEL = "MINES_LEVEL";
    private const string HUNTS = "HUNTS_NUMBER";
    private const string GAMES_PLAYED = "GAMES_PLAYED";
    private const string LEVEL_PLAYED = "LEVEL_PLAYED_";

    /// <summary>Level n spans 100 * n XP: level 1 is 0-99, level 2 is 100-299, level 3 is 300-599.</summary>
    public static int getXP_LEVEL(ref int progressInLevel, ref int levelSpan)
    {
        // XP is read from the server-side store each time; the level is worked out from it and is
        // not saved.
        int xp = ServerPreference.GetXP();
        int level = 1;
        // Each pass takes away the span of the current level. For example, 250 XP takes 100 for
        // level 1 and leaves 150, which is below 200, so the result is level 2 with progress 150
        // and span 200.
        while (xp >= 100 * level)
        {
            xp -= 100 * level;
            level++;
        }
        // What is left over is the progress within the level that was reached; with 0 XP it is 0,
        // at level 1 with span 100.
        progressInLevel = xp;
        levelSpan = 100 * level;
        return level;
    }

    public static int getXP_LEVEL()
    {
        // Callers that only need the level get the progress and span filled into locals and thrown
        // away.
        int progress = 0, span = 0;
        return getXP_LEVEL(ref progress, ref span);
    }

    /// <summary>1-based gun id; gun 1 until another is chosen.</summary>
    public static int getSelectedGun() { return PlayerPrefs.GetInt(SELECTED_GUN, 1); }
    /// <summary>
    /// The id is 1-based; ItemUpgradeManager subtracts 1 from it to get the index used by the
    /// gun-stat methods.
    /// </summary>
    public static void setSelectedGun(int gunId) { PlayerPrefs.SetInt(SELECTED_GUN, gunId); }
    /// <summary>
    /// Deleting the key makes getSelectedGun return its default, gun 1.
    /// </summary>
    public static void ResetGunSelection() { PlayerPrefs.DeleteKey(SELECTED_GUN); }

    public static bool getIsPromoShown() { return PlayerPrefs.GetInt(PROMO_SHOWN, 0) == 1; }

    /// <summary>When the discounted weapon's offer ends; DateTime.MinValue while no offer runs.</summary>
    public static DateTime getPromoTimer()
    {
        long ticks;
        // The end time is saved as a string of DateTime ticks; a missing or unparsable value reads
        // as DateTime.MinValue.
        return long.TryParse(PlayerPrefs.GetString(PROMO_TIMER, ""), out ticks) ? new DateTime(ticks) : DateTime.MinValue;
    }

    /// <summary>The player's level: the XP level that the menu shows and that opens the missions.</summary>
    public static int getLevelNumber() { return getXP_LEVEL(); }
    /// <summary>
    /// Recomputed from server XP on every read, just as getLevelNumber is.
    /// </summary>
    public static int latestLevel { get { return getLevelNumber(); } }

    /// <summary>The number of the random contract being played.</summary>
    public static int getRandomLevelNumber() { return PlayerPrefs.GetInt(RANDOM_LEVEL, 1); }

    /// <summary>
    /// Sound, music and notifications are on until the player turns them off.
    /// </summary>
    public static bool getSoundStatus() { return GetFlag(SOUND, true); }
    public static void setSoundStatus(bool on) { SetFlag(SOUND, on); }

    public static bool getMusicStatus() { return GetFlag(MUSIC, true); }
    public static void setMusicStatus(bool on) { SetFlag(MUSIC, on); }

    public static bool getNotificationStatus() { return GetFlag(NOTIFICATION, true); }
    public static void setNotificationStatus(bool on) { SetFlag(NOTIFICATION, on); }

    /// <summary>
    /// The tutorial flags read false until their setter has run once; no method here clears them.
    /// </summary>
    public static bool getGameTutorialShowin() { return GetFlag(GAME_TUTORIAL, false); }
    public static void setGameTutorialShown() { SetFlag(GAME_TUTORIAL, true); }

    public static bool getStoreTutorialShown() { return GetFlag(STORE_TUTORIAL, false); }

    /// <summary>
    /// False until set; the setter writes the flag directly.
    /// </summary>
    public static bool AdsRemoved
    {
        get { return GetFlag(ADS_REMOVED, false); }
        set { SetFlag(ADS_REMOVED, value); }
    }

    /// <summary>The player has signed in to Google Play Games once, so sign-in is retried silently.</summary>
    public static bool HasLogIn
    {
        get { return GetFlag(HAS_LOG_IN, false); }
        set { SetFlag(HAS_LOG_IN, value); }
    }

    public static bool HasRatedUs
    {
        get { return GetFlag(HAS_RATED_US, false); }
        set { SetFlag(HAS_RATED_US, value); }
    }

    /// <summary>Returns from gameplay counted for the rate-us prompt.</summary>
    public static int RateUsCounter
    {
        // Starts at 0; the setter overwrites the value, so callers do their own counting.
        get { return PlayerPrefs.GetInt(RATE_US_COUNTER, 0); }
        set { PlayerPrefs.SetInt(RATE_US_COUNTER, value); }
    }

    /// <summary>The player's bought health; 100 to start, 10 more per upgrade.</summary>
    public static int getPlayeHealth() { return PlayerPrefs.GetInt(PLAYER_HEALTH, HealthManager.MAX_HEALTH); }

    public static int getInvisiabilityLevel() { return PlayerPrefs.GetInt(INVISIBILITY_LEVEL, 0); }

    /// <summary>Marks a gun's timed upgrade as running (1) or done (0).</summary>
    public static void setGunUpgrading(int gunIndex, int upgrading) { PlayerPrefs.SetInt(GUN_UPGRADING + gunIndex, upgrading); }

    // The four upgrades of a gun (0-based index): the value starts at the gun's minimum in STATCONSTANTS and
    // each upgrade adds one step to it; the level starts at 0 and counts the upgrades.

    public static float getAirGunDamage(int gunIndex) { return PlayerPrefs.GetFloat(GUN_DAMAGE + gunIndex, STATCONSTANTS.GunMinDamage[gunIndex]); }
    /// <summary>
    /// Adds step to the current value, which falls back to the STATCONSTANTS minimum when none is
    /// saved. For example, Reset passes the backup 10 minus the current 12, which is -2, and the
    /// value goes back to 10.
    /// </summary>
    public static void upgradeAirGunDamage(int gunIndex, float step) { PlayerPrefs.SetFloat(GUN_DAMAGE + gunIndex, getAirGunDamage(gunIndex) + step); }
    public static int getAirGunDamageLevel(int gunIndex) { return PlayerPrefs.GetInt(GUN_DAMAGE + gunIndex + LEVEL, 0); }
    /// <summary>
    /// Same add-a-delta rule for the level count; no lower or upper bound is applied here.
    /// </summary>
    public static void upgradeAirGunDamageLevel(int gunIndex, int levels) { PlayerPrefs.SetInt(GUN_DAMAGE + gunIndex + LEVEL, getAirGunDamageLevel(gunIndex) + levels); }

    /// <summary>
    /// Stability's default comes from GunMinArmor, zoom's from GunMinBarrel and capacity's from
    /// GunMinEngine, and all three are indexed the same way as damage.
    /// </summary>
    public static float getAirGunStability(int gunIndex) { return PlayerPrefs.GetFloat(GUN_STABILITY + gunIndex, STATCONSTANTS.GunMinArmor[gunIndex]); }
    public static void upgradeAirGunStability(int gunIndex, float step) { PlayerPrefs.SetFloat(GUN_STABILITY + gunIndex, getAirGunStability(gunIndex) + step); }
    public static int getAirGunStabilityLevel(int gunIndex) { return PlayerPrefs.GetInt(GUN_STABILITY + gunIndex + LEVEL, 0); }
    public static void upgradeAirGunStabilityLevel(int gunIndex, int levels) { PlayerPrefs.SetInt(GUN_STABILITY + gunIndex + LEVEL, getAirGunStabilityLevel(gunIndex) + levels); }

    public static float getAirGunZoom(int gunIndex) { return PlayerPrefs.GetFloat(GUN_ZOOM + gunIndex, STATCONSTANTS.GunMinBarrel[gunIndex]); }
    public static void upgradeAirGunZoom(int gunIndex, float step) { PlayerPrefs.SetFloat(GUN_ZOOM + gunIndex, getAirGunZoom(gunIndex) + step); }
    public static int getAirGunZoomLevel(int gunIndex) { return PlayerPrefs.GetInt(GUN_ZOOM + gunIndex + LEVEL, 0); }
    public static void upgradeAirGunZoomLevel(int gunIndex, int levels) { PlayerPrefs.SetInt(GUN_ZOOM + gunIndex + LEVEL, getAirGunZoomLevel(gunIndex) + levels); }

    public static float getAirGunCapacity(int gunIndex) { return PlayerPrefs.GetFloat(GUN_CAPACITY + gunIndex, STATCONSTANTS.GunMinEngine[gunIndex]); }
    public static void upgradeAirGunCapacity(int gunIndex, float step) { PlayerPrefs.SetFloat(GUN_CAPACITY + gunIndex, getAirGunCapacity(gunIndex) + step); }
    public static int getAirGunCapacityLevel(int gunIndex) { return PlayerPrefs.GetInt(GUN_CAPACITY + gunIndex + LEVEL, 0); }
    public static void upgradeAirGunCapacityLevel(int gunIndex, int levels) { PlayerPrefs.SetInt(GUN_CAPACITY + gunIndex + LEVEL, getAirGunCapacityLevel(gunIndex) + levels); }

    /// <summary>
    /// The default is turned into 1 or 0 before the read; any stored int other than 1 reads as
    /// false.
    /// </summary>
    private static bool GetFlag(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
    private static void SetFlag(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

    /// <summary>The power (0-100) the HUD's shield, air strike and mines spend from; full until changed.</summary>
    public static float getPlayePower() { return PlayerPrefs.GetFloat(PLAYER_POWER, 100); }
    /// <summary>
    /// Both levels read 0 until something writes them.
    /// </summary>
    public static int getAirStrikeLevel() { return PlayerPrefs.GetInt(AIR_STRIKE_LEVEL, 0); }
    public static int getMinesLevel() { return PlayerPrefs.GetInt(MINES_LEVEL, 0); }

    /// <summary>Missions finished, won or lost.</summary>
    public static int getHuntsNumber() { return PlayerPrefs.GetInt(HUNTS, 0); }
    /// <summary>
    /// Overwrites the count; the caller adds the finished mission to it.
    /// </summary>
    public static void setHuntsNumber(int hunts) { PlayerPrefs.SetInt(HUNTS, hunts); }

    public static int NumberOfTimesGameIsPlayed
    {
        get { return PlayerPrefs.GetInt(GAMES_PLAYED, 0); }
        set { PlayerPrefs.SetInt(GAMES_PLAYED, value); }
    }

    /// <summary>Whether the mission (track) has been won before; its rewards are paid once.</summary>
    public static bool HasPlayedLevelAlready(int track) { return PlayerPrefs.GetInt(LEVEL_PLAYED + track, 0) == 1; }
    /// <summary>
    /// Sets the won flag for the track; nothing here clears it again.
    /// </summary>
    public static void HasPlayedLevel(int track) { PlayerPrefs.SetInt(LEVEL_PLAYED + track, 1); }

    /// <summary>
    /// Both come from ServerPreference rather than PlayerPrefs.
    /// </summary>
    public static int getXP() { return ServerPreference.GetXP(); }
    public static int getKillShots() { return ServerPreference.GetKP(); }

    // The sniper's four air guns' fire rates, and the tutorials of levels 3 and 5.
    public static int getAirGunRate1() { return PlayerPrefs.GetInt(GUN_RATE + 1, 0); }
    /// <summary>
    /// Each gun's rate key is GUN_RATE plus its number from 1 to 4, such as "GUN_RATE_2", and reads
    /// 0 when unset.
    /// </summary>
    public static int getAirGunRate2() { return PlayerPrefs.GetInt(GUN_RATE + 2, 0); }
    public static int getAirGunRate3() { return PlayerPrefs.GetInt(GUN_RATE + 3, 0); }
    public static int getAirGunRate4() { return PlayerPrefs.GetInt(GUN_RATE + 4, 0); }
    public static bool getLevel3TutorialShowin() { return GetFlag(LEVEL3_TUTORIAL, false); }
    public static bool getLevel5TutorialShowin() { return GetFlag(LEVEL5_TUTORIAL, false); }
    public static void setLevel3TutorialShown() { SetFlag(LEVEL3_TUTORIAL, true); }
    public static void setLevel5TutorialShown() { SetFlag(LEVEL5_TUTORIAL, true); }
    /// <summary>
    /// These constants are declared after the methods that use them, which C# allows for const
    /// fields.
    /// </summary>
    private const string GUN_RATE = "GUN_RATE_";
    private const string LEVEL3_TUTORIAL = "LEVEL3_TUTORIAL_SHOWN";
    private const string LEVEL5_TUTORIAL = "LEVEL5_TUTORIAL_SHOWN";
}
