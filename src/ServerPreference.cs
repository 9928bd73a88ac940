using UnityEngine;

/// <summary>
/// The player's wallet and profile as the server keeps them (gold, cash, XP, kill points, bought weapons),
/// held on the device in PlayerPrefs.
/// </summary>
public static class ServerPreference
{
    private const string GOLD = "SERVER_GOLD";
    private const string CASH = "SERVER_CASH";
    private const string XP = "SERVER_XP";
    private const string KP = "SERVER_KP";
    private const string WEAPON_PURCHASED = "SERVER_WEAPON_PURCHASED_";

    public static int GetGold() { return PlayerPrefs.GetInt(GOLD, 0); }
    public static void AddGold(int gold) { PlayerPrefs.SetInt(GOLD, GetGold() + gold); }

    public static int GetCash() { return PlayerPrefs.GetInt(CASH, 0); }
    public static void AddCash(int cash) { PlayerPrefs.SetInt(CASH, GetCash() + cash); }

    public static int GetXP() { return PlayerPrefs.GetInt(XP, 0); }
    public static void AddXP(int xp) { PlayerPrefs.SetInt(XP, GetXP() + xp); }

    public static int GetKP() { return PlayerPrefs.GetInt(KP, 0); }
    public static void AddKP(int kp) { PlayerPrefs.SetInt(KP, GetKP() + kp); }

    public static bool GetIsWeaponPurchased(int id) { return PlayerPrefs.GetInt(WEAPON_PURCHASED + id, 0) == 1; }
    public static void SetIsWeaponPurchased(int id, bool purchased) { PlayerPrefs.SetInt(WEAPON_PURCHASED + id, purchased ? 1 : 0); }
}
