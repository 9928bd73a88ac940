using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's state while it runs: the server data cached at login, the wallet as shown (a mirror of the
/// server-side one in ServerPreference) and the flags the scenes hand each other.
/// </summary>
public static class Constants
{
    public const string T_ENV_LOCATOR = "EnvLocator";

    public enum Android_Scene
    {
        MENU,
        STORE,
        LOADING,
        GAMEPLAY,
        LEVELFAILCOMPLETE
    }

    public static gangBO CachedServerData_GangBO { get; set; }
    public static List<WeaponInfo> CachedServerData_Weapons;
    public static WeaponInfo discountedWeaponInfo;
    public static string GangName;
    public static bool shouldShowPromoWeapon;
    public static bool ShouldShowLevelUp;

    public static Android_Scene Current_Scene = Android_Scene.LOADING;
    public static bool isComingFromGameplay;
    public static bool isComingFromTutorial;
    /// <summary>Set when the menu is reached from a finished mission's Next or Menu button.</summary>
    public static bool FromNextOrMenu;
    public static bool LevelSwitchFromMenu;
    /// <summary>False while the store is opened from gameplay; reset() sets it back.</summary>
    public static bool StoreFromMenu = true;
    public static bool IsBackAllowed = true;
    /// <summary>True when the in-app screen should open on the cash panel, false for the coins panel.</summary>
    public static bool CashSelected;
    public static string IAPEventFlowString = "";

    /// <summary>The mission to start: its episode and level; a negative level is a random contract.</summary>
    public static int CURRENT_EPISODE = 1;
    public static int Selected_Level = 1;
    public static int Bullet_Fired;

    /// <summary>The mission being played: lost (isGameOver) or not, how, and what it earned and shows.</summary>
    public static bool isGameOver;
    public static bool isDeadByBite;
    public static bool BeginPressed;
    public static bool hasPlayedWithPromo;
    public static bool retryWithPromoTank;
    public static int currentCoin;
    public static int Level_XP;
    public static string Level_Message = "";
    public static int HeadShots;
    public static int WingShots;
    public static int KIll_count_dragons;
    public static int Total_Dragons;

    /// <summary>Seconds left in the leaderboard's daily, weekly and monthly rounds.</summary>
    public static float DailyTimer;
    public static float WeeklyTimer;
    public static float MonthlyTimer;

    private static int playerCoins;
    private static int playerCash;

    public static int getPlayerCoins() { return playerCoins; }
    public static void setPlayerCoins(int coins) { playerCoins = coins; }
    public static void incrementPlayerCoins(int coins) { playerCoins += coins; }
    public static void decrementPlayerCoins(int coins) { playerCoins -= coins; }

    public static int getPlayerCash() { return playerCash; }
    public static void setPlayerCash(int cash) { playerCash = cash; }
    public static void decrementPlayerCash(int cash) { playerCash -= cash; }

    /// <summary>Gun 1 is the player's from the start; the others once bought.</summary>
    public static bool getIsGunUnLocked(int gunId)
    {
        return gunId == 1 || ServerPreference.GetIsWeaponPurchased(gunId);
    }

    public static void setIsGunUnLocked(int gunId, bool unlocked)
    {
        ServerPreference.SetIsWeaponPurchased(gunId, unlocked);
    }

    /// <summary>
    /// Clears what one mission leaves behind. The flags that tell the menu where the player comes from
    /// (isComingFromGameplay, isComingFromTutorial, ShouldShowLevelUp, FromNextOrMenu) and the chosen mission stay.
    /// </summary>
    public static void reset()
    {
        Bullet_Fired = 0;
        killBonus = 0;
        StoreFromMenu = true;
    }

    /// <summary>Frees the tank from every lock the first-mission tutorial put on it.</summary>
    public static void RemoveTutorialConstraints()
    {
        Tank3DGamePlayTutorial.HaltMovement = Tank3DGamePlayTutorial.HaltRotation = Tank3DGamePlayTutorial.HaltTurning = false;
        Tank3DGamePlayTutorial.HaltLeftRotation = Tank3DGamePlayTutorial.HaltRightRotation = Tank3DGamePlayTutorial.HaltTurretRotation = false;
    }

    /// <summary>
    /// Wraps text at its spaces into lines of at most lineLength characters. A word longer than that gets a line
    /// of its own; line breaks already in the text are kept.
    /// </summary>
    public static string ResolveTextSize(string text, int lineLength)
    {
        if (string.IsNullOrEmpty(text))
        {
            return "";
        }
        StringBuilder result = new StringBuilder();
        string[] paragraphs = text.Replace("\r\n", "\n").Split('\n');
        for (int p = 0; p < paragraphs.Length; p++)
        {
            if (p > 0)
            {
                result.Append('\n');
            }
            int lineStart = result.Length;
            foreach (string word in paragraphs[p].Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                int lineSize = result.Length - lineStart;
                if (lineSize == 0)
                {
                    result.Append(word);
                }
                else if (lineSize + 1 + word.Length <= lineLength)
                {
                    result.Append(' ').Append(word);
                }
                else
                {
                    result.Append('\n');
                    lineStart = result.Length;
                    result.Append(word);
                }
            }
        }
        return result.ToString();
    }

    /// <summary>Counts the number shown in text from one value to another over the given seconds.</summary>
    public static void AnimateText(MonoBehaviour host, TextMesh text, int from, int to, float duration)
    {
        host.StartCoroutine(CountText(text, from, to, duration));
    }

    private static IEnumerator CountText(TextMesh text, int from, int to, float duration)
    {
        float elapsed = 0;
        while (elapsed < duration)
        {
            text.text = Mathf.RoundToInt(Mathf.Lerp(from, to, elapsed / duration)).ToString();
            yield return null;
            elapsed += Time.deltaTime;
        }
        text.text = to.ToString();
    }

    // A sniper level's tally: the bonus its kills earn (the mission's cash reward) and the kills of each kind; totalSpawn counts units sent.
    public static int killBonus;
    public static int kill_count_soldier;
    public static int kill_count_tank;
    public static int kill_count_copter;
    public static int totalSpawn;
    public static bool ZoomPressed;
    // The dialog tutorial's awaited actions: the zoom control pressed to zoom back out, a shot fired, a dragon's attack.
    public static bool ZoomControllerPressed, PlayerHasFired, FlyingDragonAttackStart, FireDragonAttackStart;
    public static bool isGotHit;

    /// <summary>The kill points earned so far on the level being played: one a unit killed.</summary>
    public static int getLevelKP()
    {
        return LMC.calculateKp(LMC.currentLevelData) - LMC.g_enemyUnitsRemaining;
    }

    /// <summary>The level's sound of that name, a child of the scene's "AudioContainer"; null when there is none.</summary>
    public static AudioSource getAudioFromContainer(string name)
    {
        GameObject container = GameObject.Find("AudioContainer");
        Transform sound = container == null ? null : container.transform.FindChild(name);
        return sound == null ? null : sound.GetComponent<AudioSource>();
    }
}
