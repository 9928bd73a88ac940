/*
 * Builds the request objects for each server call. Every factory creates a new request and fills
 * its call_params with keys from RequestParamKeys: the same build type 2 and app type 2600, a page
 * name that selects the server endpoint, and the IMEI from ServerConstants, read when the factory
 * is called. Factories for gang-specific calls also read Constants.CachedServerData_GangBO at
 * build time, so that data must already be present; login, registration and in-app verification do
 * not.
 */
using UnityEngine;


public static class RequestBuilder
{
    /// <summary>
    /// Sent before the player's gang is known, so only the common fields go out;
    /// LoginSceneController clears the IMEI to an empty string, when needed, before calling this.
    /// </summary>
    public static request GetLoginRequestObject()
    {
        request _requestLogin = new request();

        _requestLogin.call_params.Add(RequestParamKeys.BuildTypeAlias, 2);
        _requestLogin.call_params.Add(RequestParamKeys.AppTypeAlias, 2600);
        _requestLogin.call_params.Add(RequestParamKeys.PageNameAlias, "gw3d_login.aspx");
        _requestLogin.call_params.Add(RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE);

        return _requestLogin;
    }

    /// <summary>
    /// Values go out unchanged; LoginSceneController passes the Play Games user id as email and an
    /// already trimmed and validated gang name.
    /// </summary>
    public static request GetRegistrationRequestObject(string email, string gangName)
    {
        request _requestRegister = new request();

        _requestRegister.call_params.Add(RequestParamKeys.BuildTypeAlias, 2);
        _requestRegister.call_params.Add(RequestParamKeys.AppTypeAlias, 2600);
        _requestRegister.call_params.Add(RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE);
        _requestRegister.call_params.Add(RequestParamKeys.PageNameAlias, "gw3d_register.aspx");
        _requestRegister.call_params.Add(RequestParamKeys.EmailAlias, email);
        _requestRegister.call_params.Add(RequestParamKeys.GangNameAlias, gangName);
        return _requestRegister;
    }

    public static request GetWeaponsRequestObject()
    {
        request _requestWeapons = new request();

        _requestWeapons.call_params.Add(RequestParamKeys.BuildTypeAlias, 2);
        _requestWeapons.call_params.Add(RequestParamKeys.AppTypeAlias, 2600);
        _requestWeapons.call_params.Add(RequestParamKeys.PageNameAlias, "gw3d_getweaponsList.aspx");
        _requestWeapons.call_params.Add(RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE);
        _requestWeapons.call_params.Add(RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId);
        return _requestWeapons;
    }

    /// <summary>
    /// discounted travels as an int under IsDiscounted rather than as a bool.
    /// </summary>
    public static request GetWeaponsPurchaseRequestObject(int itemID, int discounted)
    {
        request _requestWeapons = new request();

        _requestWeapons.call_params.Add(RequestParamKeys.BuildTypeAlias, 2);
        _requestWeapons.call_params.Add(RequestParamKeys.AppTypeAlias, 2600);
        _requestWeapons.call_params.Add(RequestParamKeys.PageNameAlias, "gw3d_store.aspx");
        _requestWeapons.call_params.Add(RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE);
        _requestWeapons.call_params.Add(RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId);
        _requestWeapons.call_params.Add(RequestParamKeys.ItemIDAlias, itemID);
        _requestWeapons.call_params.Add(RequestParamKeys.IsDiscountedAlias, discounted);
        return _requestWeapons;
    }

    /// <summary>
    /// The refill type goes out under the plain key "Id".
    /// </summary>
    public static request GetRefillPurchaseRequestObject(int refillTpye)
    {
        request _requestRefill = new request();

        _requestRefill.call_params.Add(RequestParamKeys.BuildTypeAlias, 2);
        _requestRefill.call_params.Add(RequestParamKeys.AppTypeAlias, 2600);
        _requestRefill.call_params.Add(RequestParamKeys.PageNameAlias, "gw3d_AvailstatsRefill.aspx");
        _requestRefill.call_params.Add(RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE);
        _requestRefill.call_params.Add(RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId);
        _requestRefill.call_params.Add(RequestParamKeys.RefillTpyeAlias, refillTpye);
        return _requestRefill;
    }

    /// <summary>
    /// Shares its page with GetMissionStartRequestObject; missionStart 0 here versus 1 there is
    /// what tells the two apart, along with the mission type and id sent only by the start request.
    /// </summary>
    public static request GetSyncRequestObject(int energy, int health, int stamina)
    {
        request _requestObj = new request();

        _requestObj.call_params.Add(RequestParamKeys.BuildTypeAlias, 2);
        _requestObj.call_params.Add(RequestParamKeys.AppTypeAlias, 2600);
        _requestObj.call_params.Add(RequestParamKeys.PageNameAlias, "gw3d_sync.aspx");
        _requestObj.call_params.Add(RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE);
        _requestObj.call_params.Add(RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId);
        _requestObj.call_params.Add(RequestParamKeys.SyncMissionStartStatusAlias, 0);
        _requestObj.call_params.Add(RequestParamKeys.SyncEnergyAlias, energy);
        _requestObj.call_params.Add(RequestParamKeys.SyncHealthAlias, health);
        _requestObj.call_params.Add(RequestParamKeys.SyncStaminaAlias, stamina);
        return _requestObj;
    }

    public static request GetMissionStartRequestObject(int energy, int health, int stamina, int type, int missionID)
    {
        request _requestObj = new request();

        _requestObj.call_params.Add(RequestParamKeys.BuildTypeAlias, 2);
        _requestObj.call_params.Add(RequestParamKeys.AppTypeAlias, 2600);
        _requestObj.call_params.Add(RequestParamKeys.PageNameAlias, "gw3d_sync.aspx");
        _requestObj.call_params.Add(RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE);
        _requestObj.call_params.Add(RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId);
        _requestObj.call_params.Add(RequestParamKeys.SyncMissionStartStatusAlias, 1);
        _requestObj.call_params.Add(RequestParamKeys.SyncEnergyAlias, energy);
        _requestObj.call_params.Add(RequestParamKeys.SyncHealthAlias, health);
        _requestObj.call_params.Add(RequestParamKeys.SyncStaminaAlias, stamina);
        _requestObj.call_params.Add(RequestParamKeys.SyncMissionTypeAlias, type);
        _requestObj.call_params.Add(RequestParamKeys.SyncMissionIDAlias, missionID);
        return _requestObj;
    }

    /// <summary>
    /// Also sends missionStart 1 alongside the gains; cash is the one gain passed as a double, the
    /// rest are ints.
    /// </summary>
    public static request GetMissionCompleteRequestObject(int energy, int health, int stamina, int killPoints, int xp, int gold, double cash, int type, int missionID)
    {
        request _requestObj = new request();

        _requestObj.call_params.Add(RequestParamKeys.BuildTypeAlias, 2);
        _requestObj.call_params.Add(RequestParamKeys.AppTypeAlias, 2600);
        _requestObj.call_params.Add(RequestParamKeys.PageNameAlias, "gw3d_MissionCompleted.aspx");
        _requestObj.call_params.Add(RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE);
        _requestObj.call_params.Add(RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId);
        _requestObj.call_params.Add(RequestParamKeys.SyncMissionStartStatusAlias, 1);
        _requestObj.call_params.Add(RequestParamKeys.SyncEnergyAlias, energy);
        _requestObj.call_params.Add(RequestParamKeys.SyncHealthAlias, health);
        _requestObj.call_params.Add(RequestParamKeys.SyncStaminaAlias, stamina);
        _requestObj.call_params.Add(RequestParamKeys.MissionCompleteKillPointsAlias, killPoints);
        _requestObj.call_params.Add(RequestParamKeys.MissionCompleteXPPointsAlias, xp);
        _requestObj.call_params.Add(RequestParamKeys.MissionCompleteGoldAlias, gold);
        _requestObj.call_params.Add(RequestParamKeys.MissionCompleteCashAlias, cash);
        _requestObj.call_params.Add(RequestParamKeys.SyncMissionTypeAlias, type);
        _requestObj.call_params.Add(RequestParamKeys.SyncMissionIDAlias, missionID);
        return _requestObj;
    }

    /// <summary>
    /// Along with the category, this sends the locally cached kill points, not a value supplied by
    /// the caller.
    /// </summary>
    public static request GetLoadLeaderboardRequestObject(int leaderboardType)
    {
        request _requestLoadLeaderboard = new request();

        _requestLoadLeaderboard.call_params.Add(RequestParamKeys.BuildTypeAlias, 2);
        _requestLoadLeaderboard.call_params.Add(RequestParamKeys.AppTypeAlias, 2600);
        _requestLoadLeaderboard.call_params.Add(RequestParamKeys.PageNameAlias, "gw3d_LeadersBoard.aspx");
        _requestLoadLeaderboard.call_params.Add(RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE);
        _requestLoadLeaderboard.call_params.Add(RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId);
        _requestLoadLeaderboard.call_params.Add(RequestParamKeys.LeaderboardTypeAlias, leaderboardType);
        _requestLoadLeaderboard.call_params.Add(RequestParamKeys.KillPointsAlias, Constants.CachedServerData_GangBO.killPoints);
        return _requestLoadLeaderboard;
    }

    /// <summary>
    /// Carries no gang id; the market and game key are fixed strings, and the purchase JSON,
    /// signature and order id pass through as given.
    /// </summary>
    public static request GetInAppVerifyRequestObject(int actionType, string jsonData, string signature, string orderID)
    {
        request _request = new request();

        _request.call_params.Add(RequestParamKeys.BuildTypeAlias, 2);
        _request.call_params.Add(RequestParamKeys.AppTypeAlias, 2600);
        _request.call_params.Add(RequestParamKeys.PageNameAlias, "gw3d_inAppServerLogs.aspx");
        _request.call_params.Add(RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE);
        _request.call_params.Add(RequestParamKeys.GameIDAlias, "YOUR_GAME_KEY");
        _request.call_params.Add(RequestParamKeys.InAppMarketAlias, "google");
        _request.call_params.Add(RequestParamKeys.InAppActionTypeAlias, actionType);
        _request.call_params.Add(RequestParamKeys.InAppJSONDataAlias, jsonData);
        _request.call_params.Add(RequestParamKeys.InAppSignatureAlias, signature);
        _request.call_params.Add(RequestParamKeys.InAppOrderIDAlias, orderID);

        return _request;
    }

    /// <summary>
    /// Uses the same page as the weapon purchase; it sends IsUpgradeItems 1 and the two amounts to
    /// deduct instead of an item id.
    /// </summary>
    public static request GetItemUpgradedRequestObject(int cashDelta, int goldDelta)
    {
        request _requestUpgrade = new request();

        _requestUpgrade.call_params.Add(RequestParamKeys.BuildTypeAlias, 2);
        _requestUpgrade.call_params.Add(RequestParamKeys.AppTypeAlias, 2600);
        _requestUpgrade.call_params.Add(RequestParamKeys.PageNameAlias, "gw3d_store.aspx");
        _requestUpgrade.call_params.Add(RequestParamKeys.IMEI_Alias, ServerConstants.IMEI_VALUE);
        _requestUpgrade.call_params.Add(RequestParamKeys.GangIDAlias, Constants.CachedServerData_GangBO.GangId);
        _requestUpgrade.call_params.Add(RequestParamKeys.cashDelta, cashDelta);
        _requestUpgrade.call_params.Add(RequestParamKeys.goldDelta, goldDelta);
        _requestUpgrade.call_params.Add(RequestParamKeys.IsUpgradeItems, 1);
        return _requestUpgrade;
    }

    /// <summary>
    /// The string values are the names the server receives, so changing one changes the request.
    /// Several constant names differ from their values (EmailAlias is "eid", GangNameAlias is
    /// "name", RefillTpyeAlias is "Id"), so check the value, not the name.
    /// </summary>
    public static class RequestParamKeys
    {
        public const string IMEI_Alias = "imeiNumber";
        public const string BuildTypeAlias = "buildType";
        public const string AppTypeAlias = "appType";
        public const string PageNameAlias = "PageName";
        public const string EmailAlias = "eid";
        public const string GangNameAlias = "name";
        public const string GangIDAlias = "gangId";
        public const string GameIDAlias = "gameKey";
        public const string ItemIDAlias = "ItemId";
        public const string IsDiscountedAlias = "IsDiscounted";
        public const string RefillTpyeAlias = "Id";

        //Sync
        public const string SyncEnergyAlias = "CurrentEnergy";
        public const string SyncHealthAlias = "CurrentHealth";
        public const string SyncStaminaAlias = "CurrentStamina";
        public const string SyncMissionStartStatusAlias = "missionStart";
        public const string SyncMissionTypeAlias = "missionType";
        public const string SyncMissionIDAlias = "missionID";

        //Mission Complete
        public const string MissionCompleteKillPointsAlias = "KillPointsGained";
        public const string MissionCompleteXPPointsAlias = "ExperiencePointsGained";
        public const string MissionCompleteCashAlias = "CashGained";
        public const string MissionCompleteGoldAlias = "GoldGained";

        //Leaderboard
        public const string LeaderboardTypeAlias = "leaderBoardCategory";
        public const string KillPointsAlias = "killPoints";

        //InApp
        public const string InAppSignatureAlias = "signature";
        public const string InAppJSONDataAlias = "jsonData";
        public const string InAppActionTypeAlias = "actionType";
        public const string InAppOrderIDAlias = "orderId";
        public const string InAppMarketAlias = "market";

        // upgrade item stats
        public const string cashDelta = "cashTodeduct";
        public const string goldDelta = "goldTodeduct"; 
        public const string IsUpgradeItems="IsUpgradeItems";

    }
}
