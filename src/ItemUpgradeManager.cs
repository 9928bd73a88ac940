using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects the cash and gold that item upgrades cost until they are charged to the server-side wallet, and keeps
/// the upgrade state each gun had before its first pending upgrade, so that Reset can drop unpaid upgrades.
/// </summary>
public static class ItemUpgradeManager
{
    private const string PENDING_CASH = "UPGRADE_PENDING_CASH";
    private const string PENDING_GOLD = "UPGRADE_PENDING_GOLD";
    private const string BACKUP_GUNS = "UPGRADE_BACKUP_GUNS";
    private const string BACKUP = "UPGRADE_BACKUP_";

    public static bool getIsUpgradePending()
    {
        return PlayerPrefs.GetInt(PENDING_CASH, 0) > 0 || PlayerPrefs.GetInt(PENDING_GOLD, 0) > 0;
    }

    public static void itemUpgraded(int cash, int gold)
    {
        PlayerPrefs.SetInt(PENDING_CASH, PlayerPrefs.GetInt(PENDING_CASH, 0) + cash);
        PlayerPrefs.SetInt(PENDING_GOLD, PlayerPrefs.GetInt(PENDING_GOLD, 0) + gold);
    }

    /// <summary>
    /// Called before the equipped gun is upgraded: remembers its stats and levels unless it already has a backup
    /// from an earlier upgrade that is still unpaid. With nothing pending any old backup is stale and dropped.
    /// </summary>
    public static void LoadBackup()
    {
        if (!getIsUpgradePending())
        {
            ClearBackups();
        }
        int gun = PreferenceManager.getSelectedGun() - 1;
        List<int> guns = BackedUpGuns();
        if (guns.Contains(gun))
        {
            return;
        }
        string key = BACKUP + gun + "_";
        PlayerPrefs.SetFloat(key + "DAMAGE", PreferenceManager.getAirGunDamage(gun));
        PlayerPrefs.SetFloat(key + "STABILITY", PreferenceManager.getAirGunStability(gun));
        PlayerPrefs.SetFloat(key + "ZOOM", PreferenceManager.getAirGunZoom(gun));
        PlayerPrefs.SetFloat(key + "CAPACITY", PreferenceManager.getAirGunCapacity(gun));
        PlayerPrefs.SetInt(key + "DAMAGE_LEVEL", PreferenceManager.getAirGunDamageLevel(gun));
        PlayerPrefs.SetInt(key + "STABILITY_LEVEL", PreferenceManager.getAirGunStabilityLevel(gun));
        PlayerPrefs.SetInt(key + "ZOOM_LEVEL", PreferenceManager.getAirGunZoomLevel(gun));
        PlayerPrefs.SetInt(key + "CAPACITY_LEVEL", PreferenceManager.getAirGunCapacityLevel(gun));
        guns.Add(gun);
        PlayerPrefs.SetString(BACKUP_GUNS, string.Join(",", guns));
    }

    /// <summary>
    /// Drops the pending upgrades: every backed-up gun gets its stats and levels back, and the local wallet goes
    /// back to the server-side one, which was never charged for them.
    /// </summary>
    public static void Reset()
    {
        foreach (int gun in BackedUpGuns())
        {
            string key = BACKUP + gun + "_";
            PreferenceManager.upgradeAirGunDamage(gun, PlayerPrefs.GetFloat(key + "DAMAGE") - PreferenceManager.getAirGunDamage(gun));
            PreferenceManager.upgradeAirGunStability(gun, PlayerPrefs.GetFloat(key + "STABILITY") - PreferenceManager.getAirGunStability(gun));
            PreferenceManager.upgradeAirGunZoom(gun, PlayerPrefs.GetFloat(key + "ZOOM") - PreferenceManager.getAirGunZoom(gun));
            PreferenceManager.upgradeAirGunCapacity(gun, PlayerPrefs.GetFloat(key + "CAPACITY") - PreferenceManager.getAirGunCapacity(gun));
            PreferenceManager.upgradeAirGunDamageLevel(gun, PlayerPrefs.GetInt(key + "DAMAGE_LEVEL") - PreferenceManager.getAirGunDamageLevel(gun));
            PreferenceManager.upgradeAirGunStabilityLevel(gun, PlayerPrefs.GetInt(key + "STABILITY_LEVEL") - PreferenceManager.getAirGunStabilityLevel(gun));
            PreferenceManager.upgradeAirGunZoomLevel(gun, PlayerPrefs.GetInt(key + "ZOOM_LEVEL") - PreferenceManager.getAirGunZoomLevel(gun));
            PreferenceManager.upgradeAirGunCapacityLevel(gun, PlayerPrefs.GetInt(key + "CAPACITY_LEVEL") - PreferenceManager.getAirGunCapacityLevel(gun));
        }
        Clear();
        Constants.setPlayerCash(ServerPreference.GetCash());
        Constants.setPlayerCoins(ServerPreference.GetGold());
    }

    /// <summary>Charges the pending cost to the saved wallet, as ServerCallHandler's store calls do; nothing is
    /// charged when the wallet cannot pay all of it.</summary>
    public static void UpgradeItems(MonoBehaviour obj, Action<ServerConstants.ResponceStatusCodes, string> upgradeStatusCallback)
    {
        int cash = PlayerPrefs.GetInt(PENDING_CASH, 0);
        int gold = PlayerPrefs.GetInt(PENDING_GOLD, 0);
        string postData = ServerConstants.GetJSONFromObject(RequestBuilder.GetItemUpgradedRequestObject(cash, gold));
        if (ServerPreference.GetCash() < cash)
        {
            upgradeStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.StoreNotEnoughCash, "Not Enough Cash");
            return;
        }
        if (ServerPreference.GetGold() < gold)
        {
            upgradeStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.StoreNotEnoughGold, "Not Enough Gold");
            return;
        }
        ServerPreference.AddCash(-cash);
        ServerPreference.AddGold(-gold);
        Clear();
        upgradeStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.Success, "Success");
    }

    static void Clear()
    {
        PlayerPrefs.DeleteKey(PENDING_CASH);
        PlayerPrefs.DeleteKey(PENDING_GOLD);
        ClearBackups();
    }

    static void ClearBackups()
    {
        foreach (int gun in BackedUpGuns())
        {
            string key = BACKUP + gun + "_";
            foreach (string stat in new[] { "DAMAGE", "STABILITY", "ZOOM", "CAPACITY" })
            {
                PlayerPrefs.DeleteKey(key + stat);
                PlayerPrefs.DeleteKey(key + stat + "_LEVEL");
            }
        }
        PlayerPrefs.DeleteKey(BACKUP_GUNS);
    }

    static List<int> BackedUpGuns()
    {
        List<int> guns = new List<int>();
        foreach (string part in PlayerPrefs.GetString(BACKUP_GUNS, "").Split(','))
        {
            int gun;
            if (int.TryParse(part, out gun))
            {
                guns.Add(gun);
            }
        }
        return guns;
    }
}
