using System.Collections.Generic;

/// <summary>
/// The game's state while it runs: the server data cached at login, the wallet as shown (a mirror of the
/// server-side one in ServerPreference) and the flags the scenes hand each other.
/// </summary>
public static class Constants
{
    public const string T_ENV_LOCATOR = "EnvLocator";

    public static gangBO CachedServerData_GangBO { get; set; }
    public static List<WeaponInfo> CachedServerData_Weapons;
    public static WeaponInfo discountedWeaponInfo;
    public static string GangName;
    public static bool shouldShowPromoWeapon;
    public static bool ShouldShowLevelUp;

    private static int playerCoins;
    private static int playerCash;

    public static int getPlayerCoins() { return playerCoins; }
    public static void setPlayerCoins(int coins) { playerCoins = coins; }

    public static int getPlayerCash() { return playerCash; }
    public static void setPlayerCash(int cash) { playerCash = cash; }

    /// <summary>Gun 1 is the player's from the start; the others once bought.</summary>
    public static bool getIsGunUnLocked(int gunId)
    {
        return gunId == 1 || ServerPreference.GetIsWeaponPurchased(gunId);
    }

    public static void setIsGunUnLocked(int gunId, bool unlocked)
    {
        ServerPreference.SetIsWeaponPurchased(gunId, unlocked);
    }
}
