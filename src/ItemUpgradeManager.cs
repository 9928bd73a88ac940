using System;
using UnityEngine;

/// <summary>
/// Collects the cash and gold that item upgrades cost until they are charged to the server-side wallet.
/// </summary>
public static class ItemUpgradeManager
{
    private const string PENDING_CASH = "UPGRADE_PENDING_CASH";
    private const string PENDING_GOLD = "UPGRADE_PENDING_GOLD";

    public static bool getIsUpgradePending()
    {
        return PlayerPrefs.GetInt(PENDING_CASH, 0) > 0 || PlayerPrefs.GetInt(PENDING_GOLD, 0) > 0;
    }

    public static void itemUpgraded(int cash, int gold)
    {
        PlayerPrefs.SetInt(PENDING_CASH, PlayerPrefs.GetInt(PENDING_CASH, 0) + cash);
        PlayerPrefs.SetInt(PENDING_GOLD, PlayerPrefs.GetInt(PENDING_GOLD, 0) + gold);
    }

    public static void Reset()
    {
        PlayerPrefs.DeleteKey(PENDING_CASH);
        PlayerPrefs.DeleteKey(PENDING_GOLD);
    }

    /// <summary>Charges the pending cost; nothing is charged when the wallet cannot pay all of it.</summary>
    public static void UpgradeItems(MonoBehaviour obj, Action<ServerConstants.ResponceStatusCodes, string> upgradeStatusCallback)
    {
        int cash = PlayerPrefs.GetInt(PENDING_CASH, 0);
        int gold = PlayerPrefs.GetInt(PENDING_GOLD, 0);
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
        Reset();
        upgradeStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.Success, "Success");
    }
}
