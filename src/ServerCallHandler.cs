/*
 * Serves the game's account, store, mission and leaderboard requests. Login, registration, weapon
 * loading, purchases, refills and mission sync resolve locally: they read canned JSON from
 * FakeServer and balances kept by ServerPreference, then invoke their callbacks synchronously
 * before returning. Only in-app verification and leaderboard loading go over HTTP, through
 * SendCallToServer. Its coroutine posts form data and hands either the decrypted body or the error
 * text to a callback. GetWeapons must run before BuyWeapon, because LoadWeaponsInfoFromBO fills
 * the STATCONSTANTS arrays that BuyWeapon indexes. Login or registration fills
 * Constants.CachedServerData_GangBO and ServerConstants.SessionID, which SyncMissionComplete and
 * the request headers rely on.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Linq;


using Path = System.IO.Path;


/// <summary>
/// All members are static, and the obj parameters are used only to host the request coroutine
/// started in SendCallToServer.
/// </summary>
public class ServerCallHandler : MonoBehaviour {

    #region Constant variables for login API call

    /// <summary>
    /// Header names attached to every request built by SendCallToServer.
    /// </summary>
    public const string VerificationKeyAlias = "VerificationKey";
    public const string SessionIDAlias = "deviceid";
    private const string _CONTROLLER_URL = "http://127.0.0.1:9090/client/controllerPage.aspx";
    /// <summary>
    /// Endpoint used by both network-backed calls, VerifyInappPurchase and LoadLeaderboard.
    /// </summary>
    public static string CONTROLLER_URL { get { return _CONTROLLER_URL; } }
    
    private const string _CONTROLLER_URL_TEST = "http://127.0.0.1:9090/client/controllerPage.aspx";
    private const string _CONTROLLER_URL_LIVE = "http://127.0.0.1:9090/client/controllerPage.aspx";

    #endregion
    void Awake() {
    }

    public static void PrintMessageInLog(string message) {
       
    }

    #region Handling Coroutines
    /// <summary>
    /// Wraps paramsVal in a single "callParams" form field, adds headers, starts WaitForRequest on
    /// obj and returns the WWW at once; onComplete runs later, once the request has finished, never
    /// before this method returns.
    /// </summary>
    public static WWW SendCallToServer(MonoBehaviour obj, string url, string paramsVal, Action<bool, string> onComplete) {

        WWWForm formData = new WWWForm();

        formData.AddField("callParams", paramsVal);

        Hashtable headers = new Hashtable();
        headers.Add("Content-Type", "application/x-www-form-urlencoded");
        headers.Add(VerificationKeyAlias, "VERIFICATION_KEY_PLACEHOLDER");
        // SessionID is read when the request is built; LoadUserDataFromLoginBO sets it, so a
        // request sent before login carries whatever value it held before.
        headers.Add(SessionIDAlias, ServerConstants.SessionID);

        WWW www = new WWW(url, formData.data, headers);

        obj.StartCoroutine(WaitForRequest(www, onComplete));



        return www;
    }



    /// <summary>
    /// Yields until the WWW completes; success means a null error, and only then is the body run
    /// through GetDecryptedText. On failure the raw error string is passed instead, so callbacks
    /// must treat the string differently depending on the flag.
    /// </summary>
    static IEnumerator WaitForRequest(WWW www, Action<bool, string> onComplete) {
        yield return www;

        // check for errors
        if (www.error == null) {
            onComplete.Invoke(true, ServerConstants.GetDecryptedText(www.text));
        }
        else {
            onComplete.Invoke(false, www.error);
        }
    }
    #endregion
    #region Login,Register,Weapons api callers



    //login via IMEI
    public static void LoginIMEI(MonoBehaviour obj, Action<ServerConstants.ResponceStatusCodes, string> loginStatusCallback) {

        string url = ServerCallHandler.CONTROLLER_URL;
        string postData = ServerConstants.GetJSONFromObject(RequestBuilder.GetLoginRequestObject());
        //App Info
        AppInfo app = new AppInfo();

		// Builds the player from FakeServer.GangInfo, then LoadUserDataFromLoginBO overwrites its
		// balances with locally stored values; the callback always reports Success.
		LoadUserDataFromLoginBO (ServerConstants.GetValueFromJSON<gangBO> (FakeServer.GangInfo),app);
		loginStatusCallback.Invoke (ServerConstants.ResponceStatusCodes.Success , "success"); 
    }

    //Register user
    public static void RegisterUser(MonoBehaviour obj, string email, string gangName, Action<ServerConstants.ResponceStatusCodes, string> registerStatusCallback) {
        //App Info
        AppInfo app = new AppInfo();


        // Registration takes the same path as login, so it also always succeeds with locally
        // stored balances.
        LoadUserDataFromLoginBO (ServerConstants.GetValueFromJSON<gangBO> (FakeServer.GangInfo),app);

        registerStatusCallback.Invoke (ServerConstants.ResponceStatusCodes.Success , "Success"); 

    }

    //Get weapons
    public static void GetWeapons(MonoBehaviour obj, Action<ServerConstants.ResponceStatusCodes, string> weaponsLoadedStatusCallback) {

        // The parsed list is cached, and LoadWeaponsInfoFromBO then builds the price tables from
        // it and marks owned weapons.
        Constants.CachedServerData_Weapons = ServerConstants.GetValueFromJSON<WeaponCategory>(FakeServer.WeaponResponse).weaponList["weapons"];
        LoadWeaponsInfoFromBO(Constants.CachedServerData_Weapons);
        weaponsLoadedStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.Success, "Success");
    }

    //Buy Weapons
    public static void BuyWeapon(MonoBehaviour obj, int itemID, Action<ServerConstants.ResponceStatusCodes, string, int> weaponsPurchaseStatusCallback) {
        // Convenience overload that buys at the normal price (discounted = 0).
        BuyWeapon(obj, itemID, 0, weaponsPurchaseStatusCallback);
    }

    public static void BuyWeapon(MonoBehaviour obj, int itemID, int discounted, Action<ServerConstants.ResponceStatusCodes, string, int> weaponsPurchaseStatusCallback) {
        string url = ServerCallHandler.CONTROLLER_URL;
        string postData = ServerConstants.GetJSONFromObject(RequestBuilder.GetWeaponsPurchaseRequestObject(itemID, discounted));

        // itemID is 1-based, so it indexes slot itemID - 1. Price type 2 charges gold and any
        // other value charges cash; an itemID outside 1..weapon count throws when the array is
        // indexed.
        if (STATCONSTANTS.gunPurchasePriceType[itemID - 1] == 2) {
            double gold = STATCONSTANTS.gunCashGoldPrice[itemID - 1];
            if (discounted == 1) {
                // With discounted == 1, the price becomes the amount of the weapon stored in
                // Constants.discountedWeaponInfo by LoadWeaponsInfoFromBO.
                gold = Constants.discountedWeaponInfo.discountedbuyingAmount;
            }
            if (ServerPreference.GetGold() >= gold) {
                // The price is compared as a double but deducted after an int cast, which
                // truncates; for example a price of 49.9 against 50 gold passes the check and
                // deducts 49, leaving 1.
                ServerPreference.AddGold(-(int)gold);
                // Mirrors the new balance into Constants so displayed coins match storage before
                // the callback runs.
                Constants.setPlayerCoins(ServerPreference.GetGold());
                ServerPreference.SetIsWeaponPurchased(itemID,true);
                weaponsPurchaseStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.Success, "Success",itemID);
            } else {
                weaponsPurchaseStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.StoreNotEnoughGold, "Not Enough Gold",itemID);
            }
        } else {
            double cash = STATCONSTANTS.gunCashGoldPrice[itemID - 1];
            if (discounted == 1) {
                cash = Constants.discountedWeaponInfo.discountedbuyingAmount;
            }
            if (ServerPreference.GetCash() >= cash) {
                ServerPreference.AddCash(-(int)cash);
                Constants.setPlayerCash(ServerPreference.GetCash());
                ServerPreference.SetIsWeaponPurchased(itemID,true);
                weaponsPurchaseStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.Success, "Success",itemID);
            } else {
                weaponsPurchaseStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.StoreNotEnoughCash, "Not Enough Cash",itemID);
            }
        }
    }


    //Buy Refill
    public static void BuyRefill(MonoBehaviour obj, int refillType, Action<ServerConstants.ResponceStatusCodes, string, int> refillPurchaseStatusCallback) {
        string url = ServerCallHandler.CONTROLLER_URL;
        string postData = ServerConstants.GetJSONFromObject(RequestBuilder.GetRefillPurchaseRequestObject(refillType));

        // Each refill costs a flat 10 gold whatever refillType is; refillType is only echoed back
        // to the callback.
        if (ServerPreference.GetGold() >= 10) {
            ServerPreference.AddGold(-10);
            refillPurchaseStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.Success, "Success", refillType);
        } else {
            refillPurchaseStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.StoreNotEnoughGold, "Not Enough Gold", refillType);
        }
    }

    //Mission Start
    public static void SyncMissionStart(MonoBehaviour obj, float energy, float health, float stamina, int missionType, int missionID, Action<ServerConstants.ResponceStatusCodes, string> missionStartStatusCallback) {
        string url = ServerCallHandler.CONTROLLER_URL;
        // Float stats are floored before going into the request object, e.g. 7.9 energy becomes 7.
        string postData = ServerConstants.GetJSONFromObject(RequestBuilder.GetMissionStartRequestObject(Mathf.FloorToInt(energy), Mathf.FloorToInt(health), Mathf.FloorToInt(stamina), missionType, missionID));

        // The outcome depends only on EnergyManager.HasEnoughEnergyToPlay.
        if (EnergyManager.HasEnoughEnergyToPlay()) {
            missionStartStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.Success, "SUCCESS");
        } else {
            missionStartStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.NotEnoughEnergy, "Not Enough Energy");
        }
    }

    //Mission Complete
    public static void SyncMissionComplete(MonoBehaviour obj, float energy, float health, float stamina, int killPoints, int xp, int gold, int cash, int missionType, int missionID, Action<ServerConstants.ResponceStatusCodes, string> missionStartStatusCallback) {

        // A fresh gangBO from FakeServer serves as scratch space for this result, while the cached
        // GangBO is updated field by field below.
        gangBO userBO = ServerConstants.GetValueFromJSON<gangBO> (FakeServer.GangInfo);

        ServerPreference.AddCash(cash);
        ServerPreference.AddGold(gold);
        ServerPreference.AddKP(killPoints);
        // Level-up is detected by comparing the level PreferenceManager reports before and after
        // the XP is added; e.g. going from level 4 to 5 sets isLevelup.
        int previousServerLevel = PreferenceManager.getXP_LEVEL();
        // Writes into the object stored by LoadUserDataFromLoginBO, so login or registration must
        // have run first.
        Constants.CachedServerData_GangBO.experiencePoints = ServerPreference.GetXP();

        ServerPreference.AddXP(xp);
        Constants.CachedServerData_GangBO.experiencePoints = ServerPreference.GetXP();
        int currentServerLevel = PreferenceManager.getXP_LEVEL();

        if (previousServerLevel != currentServerLevel) {
            userBO.isLevelup = true;
        }

        userBO.CashInHand = ServerPreference.GetCash();
        userBO.gold = ServerPreference.GetGold();
        userBO.experiencePoints = ServerPreference.GetXP();
        userBO.killPoints = ServerPreference.GetKP();
        // Same fixed id and session values that LoadUserDataFromLoginBO assigns.
        userBO.GangId = 1;
        userBO.Sessionid = "1";

        Constants.setPlayerCoins(userBO.gold);
        Constants.setPlayerCash((int)userBO.CashInHand);

        Constants.CachedServerData_GangBO.killPoints = userBO.killPoints;
        Constants.CachedServerData_GangBO.experiencePoints = userBO.experiencePoints;

        if (userBO.experiencePoints >= 1720 && !PreferenceManager.getIsPromoShown()) {
            Constants.shouldShowPromoWeapon = false;
        }
        // Overwritten on every call with userBO.isLevelup, which is only forced true above.
        Constants.ShouldShowLevelUp = userBO.isLevelup;
        missionStartStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.Success, "SUCCESS");
    }
    #endregion

    /// <summary>
    /// Parses the store's purchase JSON first; if parsing throws, it reports NoResponce and returns
    /// without contacting the server. Otherwise it posts the purchase for verification and forwards
    /// the server's success message, or a generic retry message, with the product id.
    /// </summary>
    public static void VerifyInappPurchase(MonoBehaviour obj, string purchaseData, string signature, Action<ServerConstants.ResponceStatusCodes, string, string> inAppVerifyCallback) {

		
		string transactionId = string.Empty;
		int purchaseState = 0;
		bool jsonException=false;
		string sku=string.Empty;
		try{
			Purchase playerPurchase = ServerConstants.GetValueFromJSON<Purchase>(purchaseData);
			
			purchaseState = playerPurchase.purchaseState;
			transactionId = playerPurchase.orderId;
			sku = playerPurchase.productId;
			
			
			
		}catch(Exception){
			// sku is reported as it stood when parsing failed.
			inAppVerifyCallback.Invoke (ServerConstants.ResponceStatusCodes.NoResponce , "Invalid responce from Google.",sku); 
			jsonException=true;
		}
		if(jsonException){
			return;
		}

        string postData = ServerConstants.GetJSONFromObject(RequestBuilder.GetInAppVerifyRequestObject(purchaseState, purchaseData, signature, transactionId));

        SendCallToServer(obj, CONTROLLER_URL, postData, (bool success, string responce) => {
            if (success) {
                try {
                    PrintMessageInLog("Done_VerifyInappPurchase: " + responce);

	                    FinalServerResponse response = ServerConstants.GetValueFromJSON<FinalServerResponse>(responce);
						PrintMessageInLog("ResponseStatus: " + response.ServerResponse.Response["ResponseStatus"]);
						// ResponseStatus arrives as a JSON string nested inside the Response
						// dictionary, so it is parsed a second time.
						ResponseStatus respstatus = ServerConstants.GetValueFromJSON<ResponseStatus>(response.ServerResponse.Response["ResponseStatus"]);
						ServerConstants.ResponceStatusCodes validCode = ServerConstants.ResponceStatusCodes.Success;
						// Success means the status info contains an entry keyed by the Success
						// code's int value. That entry's text goes to the caller, and any other
						// outcome collapses into NoResponce.
						if (respstatus.info.ContainsKey((int)validCode)) {
							inAppVerifyCallback.Invoke(validCode,respstatus.info[(int)validCode],sku); 	
						} else {
							//Error occured while updating inapp purchases
							PrintMessageInLog("VerifyInappPurchase Failed.");
							inAppVerifyCallback.Invoke (ServerConstants.ResponceStatusCodes.NoResponce , "An Error occurred. Please retry.",sku); 	
						}
					

                } catch (Exception e) {
					// Any parse failure, including a missing "ResponseStatus" key, lands here and
					// is reported as a retryable error.
					Debug.LogError(e.ToString());
                    PrintMessageInLog("VerifyInappPurchase Failed.");
                    inAppVerifyCallback.Invoke(ServerConstants.ResponceStatusCodes.NoResponce, "An Error occurred. Please retry.", sku);
                }
            } else {
                PrintMessageInLog("VerifyInappPurchase Failed.");
                // Transport failures are all reported as a connectivity problem, whatever the
                // actual error text was.
                inAppVerifyCallback.Invoke(ServerConstants.ResponceStatusCodes.NoResponce, "Please connect to internet.", sku);
            }
        });
    }


    /// <summary>
    /// Uses the same response envelope as VerifyInappPurchase, then decodes the "LeaderBoard" and
    /// "News" parts only when the status contains the Success code.
    /// </summary>
    public static void LoadLeaderboard(MonoBehaviour obj, int leaderboardType, Action<ServerConstants.ResponceStatusCodes, string, LeaderBoard, List<LeaderBoardNewsBo>> leaderboardLoadedStatusCallback) {

        string postData = ServerConstants.GetJSONFromObject(RequestBuilder.GetLoadLeaderboardRequestObject(leaderboardType));

        SendCallToServer(obj, CONTROLLER_URL, postData, (bool success, string responce) => {
            if (!success) {
                leaderboardLoadedStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.NoResponce, "Please connect to internet.", null, null);
                return;
            }
            LeaderBoard board = null;
            List<LeaderBoardNewsBo> news = null;
            string message = null;
            try {
                Dictionary<string, string> parts = ServerConstants.GetValueFromJSON<FinalServerResponse>(responce).ServerResponse.Response;
                // TryGetValue places the server's success text into message, which becomes the
                // callback message.
                if (ServerConstants.GetValueFromJSON<ResponseStatus>(parts["ResponseStatus"]).info.TryGetValue((int)ServerConstants.ResponceStatusCodes.Success, out message)) {
                    board = ServerConstants.GetValueFromJSON<LeaderBoard>(parts["LeaderBoard"]);
                    news = ServerConstants.GetValueFromJSON<List<LeaderBoardNewsBo>>(parts["News"]);
                }
            } catch (Exception e) {
                Debug.LogError(e.ToString());
            }
            // A non-null board alone decides success. Exceptions are logged above and fall through
            // here with board still null, so they reach the error callback.
            if (board != null) {
                leaderboardLoadedStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.Success, message, board, news);
            } else {
                leaderboardLoadedStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.NoResponce, "An Error occurred. Please retry.", null, null);
            }
        });
    }

    #region Data Loaders from BO

    /// <summary>
    /// Takes balances from ServerPreference rather than from the JSON, so cash, gold, XP and kill
    /// points always reflect local storage. It stores this same object as the cached GangBO and
    /// sets the session id used in request headers.
    /// </summary>
    public static void LoadUserDataFromLoginBO(gangBO gang,AppInfo resp) {
        gang.CashInHand = ServerPreference.GetCash();
        gang.gold = ServerPreference.GetGold();
        gang.experiencePoints = ServerPreference.GetXP();
        gang.killPoints = ServerPreference.GetKP();
        gang.GangId = 1;
        gang.Sessionid = "1";

        Constants.CachedServerData_GangBO = gang;

        Constants.setPlayerCoins(gang.gold);
        Constants.setPlayerCash((int)gang.CashInHand);

        Constants.GangName = gang.name;

        ServerConstants.SessionID = gang.Sessionid;
        
        // Same 1720-experience-point check as in SyncMissionComplete.
        if (gang.experiencePoints >= 1720 && !PreferenceManager.getIsPromoShown()) {
            Constants.shouldShowPromoWeapon = false;
        }

    }

    /// <summary>
    /// The arrays are sized by list.Count and filled at id - 1, so ids must run exactly 1..Count.
    /// For example, ids 1, 2 and 4 give a Count of 3, and id 4 indexes slot 3, which throws;
    /// duplicate ids leave a slot unset.
    /// </summary>
    public static void LoadWeaponsInfoFromBO(List<WeaponInfo> list) {
        STATCONSTANTS.gunCashGoldPrice=new int[list.Count];
		STATCONSTANTS.gunPurchasePriceType=new int[list.Count];
		STATCONSTANTS.gunNames=new string[list.Count];
		
        for (int weaponIndex = 0; weaponIndex < list.Count; weaponIndex++) {
            STATCONSTANTS.gunCashGoldPrice[list[weaponIndex].id - 1] = (int)list[weaponIndex].buyingAmount;
			STATCONSTANTS.gunPurchasePriceType[list[weaponIndex].id - 1] = list[weaponIndex].cash_god;
			STATCONSTANTS.gunNames[list[weaponIndex].id - 1] = list[weaponIndex].name;
            // count becomes 1 for weapons recorded as purchased and 0 otherwise, so ownership
            // always follows local storage.
            if (ServerPreference.GetIsWeaponPurchased(list[weaponIndex].id)) {
                list[weaponIndex].count = 1;
            } else {
                list[weaponIndex].count = 0;
            }
            if (list[weaponIndex].discount > 0) {
                // When several weapons have a discount, the last one in list order is kept; when
                // none do, the earlier value stays.
                Constants.discountedWeaponInfo = list[weaponIndex];
                PrintMessageInLog("*/*/**/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*");
                PrintMessageInLog("Found discounted weapon: " + list[weaponIndex].name);
                PrintMessageInLog("*/*/**/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*");
            }
        }
        // After the tables are rebuilt, a selected gun that Constants.getIsGunUnLocked reports as
        // locked has its selection reset.
        if (!Constants.getIsGunUnLocked(PreferenceManager.getSelectedGun())) {
            PreferenceManager.ResetGunSelection();
        }
    }

    #endregion
}
