using UnityEngine;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine.UI;
using TelnoZa.Logic;
using com.shephertz.app42.paas.sdk.csharp.showroom;
using SampleClassLibrary;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using com.shephertz.app42.paas.sdk.csharp.localization;
using System.Linq;

using P31.RestKit;
using P31.RestKit.Infrastructure;

using Path = System.IO.Path;


public class ServerCallHandler : MonoBehaviour {

    #region Constant variables for login API call

    public const string VerificationKeyAlias = "VerificationKey";
    public const string SessionIDAlias = "deviceid";
    private const string _CONTROLLER_URL = "http://127.0.0.1:9090/client/controllerPage.aspx";
    public static string CONTROLLER_URL { get { return _CONTROLLER_URL; } }
    
    private const string _CONTROLLER_URL_TEST = "http://127.0.0.1:9090/client/controllerPage.aspx";
    private const string _CONTROLLER_URL_LIVE = "http://127.0.0.1:9090/client/controllerPage.aspx";

    #endregion
    void Awake() {
    }

    public static void PrintMessageInLog(string message) {
       
    }

    #region Handling Coroutines
    public static WWW SendCallToServer(MonoBehaviour obj, string url, string paramsVal, Action<bool, string> onComplete) {

        WWWForm formData = new WWWForm();

        formData.AddField("callParams", paramsVal);

        Hashtable headers = new Hashtable();
        headers.Add("Content-Type", "application/x-www-form-urlencoded");
        headers.Add(VerificationKeyAlias, "VERIFICATION_KEY_PLACEHOLDER");
        headers.Add(SessionIDAlias, ServerConstants.SessionID);

        WWW www = new WWW(url, formData.data, headers);

        onComplete.Invoke(true, ServerConstants.GetDecryptedText(www.text));



        return www;
    }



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

		LoadUserDataFromLoginBO (ServerConstants.GetValueFromJSON<gangBO> ("{\"name\":\"Guest_38291\",\"imei\":null,\"Fetch_cashInHand\":false,\"Fetch_currentEnergy\":false,\"Fetch_currentHealth\":false,\"Fetch_currentStamina\":false,\"Fetch_maxEnergy\":false,\"Fetch_maxHealth\":false,\"Fetch_maxStamina\":false,\"Fetch_healthCounter\":false,\"Fetch_energyCounter\":false,\"Fetch_staminaCounter\":false,\"Fetch_healthInterval\":false,\"Fetch_staminaInterval\":false,\"Fetch_energyInterval\":false,\"HealthCounter\":0.0,\"EnergyCounter\":65.843154499999969,\"StaminaCounter\":0.0,\"CurrentEnergy\":9,\"CurrentHealth\":100,\"CurrentStamina\":10,\"MaxEnergy\":10,\"MaxHealth\":100,\"MaxStamina\":10,\"healthInterval\":12,\"staminaInterval\":120,\"energyInterval\":240,\"Fetch_name\":false,\"Fetch_gangId\":false,\"GangId\":38291,\"AppType\":2600,\"getByemail\":false,\"Fetch_email\":false,\"Fetch_password\":false,\"Email\":\"Auto_Registation_ on_login_38291\",\"Passwrod\":\"Auto_Registation_on_login_38291\",\"LastRequestedTime\":\"2015-03-20T10:37:32.8431545+00:00\",\"Last_requestedtime_energy\":\"2015-03-20T10:37:32.8431545+00:00\",\"Last_requestedtime_stamina\":\"2015-03-20T10:37:32.8431545+00:00\",\"Last_requestedtime_health\":\"2015-03-20T10:35:08\",\"Fetch_lastRequestedTime\":false,\"Fetch_appType\":false,\"Fetch_buildType\":false,\"BuildType\":1,\"CashInHand\":98550.0,\"killPoints\":19,\"Fetch_killPoints\":false,\"Sessionid\":\"AEBDC38B\",\"gold\":990,\"Fetch_gold\":false,\"experiencePoints\":11,\"Fetch_experiencePoints\":false,\"getByImei\":false,\"isLevelup\":false,\"discount_weapon_shown\":0,\"Fetch_discount_weapon_shown\":false,\"avail_discount_weapon_shown\":0,\"Fetch_avail_discount_weapon_shown\":false,\"selectedchracterId\":0,\"selectedcharactername\":null,\"Fetch_selectedchracterId\":false,\"Level\":0,\"slotsList\":[],\"ispvpactive\":0,\"Fetch_ispvpactive\":false,\"Fetch_registrationId\":false,\"registrationId\":null,\"Fetch_userType\":false,\"userType\":0,\"warwons\":0,\"Fetch_warwons\":false,\"warlost\":0,\"Fetch_warlost\":false,\"fbid\":null,\"countryid\":0,\"Fetch_countryid\":false}"),app);
		loginStatusCallback.Invoke (ServerConstants.ResponceStatusCodes.Success , "success"); 
    }

    //Register user
    public static void RegisterUser(MonoBehaviour obj, string email, string gangName, Action<ServerConstants.ResponceStatusCodes, string> registerStatusCallback) {
        //App Info
        AppInfo app = new AppInfo();


        LoadUserDataFromLoginBO (ServerConstants.GetValueFromJSON<gangBO> ("{\"name\":\"Guest_38291\",\"imei\":null,\"Fetch_cashInHand\":false,\"Fetch_currentEnergy\":false,\"Fetch_currentHealth\":false,\"Fetch_currentStamina\":false,\"Fetch_maxEnergy\":false,\"Fetch_maxHealth\":false,\"Fetch_maxStamina\":false,\"Fetch_healthCounter\":false,\"Fetch_energyCounter\":false,\"Fetch_staminaCounter\":false,\"Fetch_healthInterval\":false,\"Fetch_staminaInterval\":false,\"Fetch_energyInterval\":false,\"HealthCounter\":0.0,\"EnergyCounter\":65.843154499999969,\"StaminaCounter\":0.0,\"CurrentEnergy\":9,\"CurrentHealth\":100,\"CurrentStamina\":10,\"MaxEnergy\":10,\"MaxHealth\":100,\"MaxStamina\":10,\"healthInterval\":12,\"staminaInterval\":120,\"energyInterval\":240,\"Fetch_name\":false,\"Fetch_gangId\":false,\"GangId\":38291,\"AppType\":2600,\"getByemail\":false,\"Fetch_email\":false,\"Fetch_password\":false,\"Email\":\"Auto_Registation_ on_login_38291\",\"Passwrod\":\"Auto_Registation_on_login_38291\",\"LastRequestedTime\":\"2015-03-20T10:37:32.8431545+00:00\",\"Last_requestedtime_energy\":\"2015-03-20T10:37:32.8431545+00:00\",\"Last_requestedtime_stamina\":\"2015-03-20T10:37:32.8431545+00:00\",\"Last_requestedtime_health\":\"2015-03-20T10:35:08\",\"Fetch_lastRequestedTime\":false,\"Fetch_appType\":false,\"Fetch_buildType\":false,\"BuildType\":1,\"CashInHand\":98550.0,\"killPoints\":19,\"Fetch_killPoints\":false,\"Sessionid\":\"AEBDC38B\",\"gold\":990,\"Fetch_gold\":false,\"experiencePoints\":11,\"Fetch_experiencePoints\":false,\"getByImei\":false,\"isLevelup\":false,\"discount_weapon_shown\":0,\"Fetch_discount_weapon_shown\":false,\"avail_discount_weapon_shown\":0,\"Fetch_avail_discount_weapon_shown\":false,\"selectedchracterId\":0,\"selectedcharactername\":null,\"Fetch_selectedchracterId\":false,\"Level\":0,\"slotsList\":[],\"ispvpactive\":0,\"Fetch_ispvpactive\":false,\"Fetch_registrationId\":false,\"registrationId\":null,\"Fetch_userType\":false,\"userType\":0,\"warwons\":0,\"Fetch_warwons\":false,\"warlost\":0,\"Fetch_warlost\":false,\"fbid\":null,\"countryid\":0,\"Fetch_countryid\":false}"),app);

        registerStatusCallback.Invoke (ServerConstants.ResponceStatusCodes.Success , "Success"); 

    }

    //Get weapons
    public static void GetWeapons(MonoBehaviour obj, Action<ServerConstants.ResponceStatusCodes, string> weaponsLoadedStatusCallback) {

        Constants.CachedServerData_Weapons = ServerConstants.GetValueFromJSON<WeaponCategory>("{\"weaponList\":{\"weapons\":[{\"id\":1,\"name\":\"AEON\",\"count\":0.0,\"type\":1,\"cash_god\":2,\"buyingAmount\":0.0,\"discount\":0,\"discountedbuyingAmount\":0.0,\"rname\":\"AEON\",\"damage\":0,\"stability\":0,\"zoom\":0.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[1,2,3,4],\"paylineDamage\":[5,6,7,8]},{\"id\":2,\"name\":\"SIG\",\"count\":0.0,\"type\":3,\"cash_god\":2,\"buyingAmount\":250.0,\"discount\":80,\"discountedbuyingAmount\":50.0,\"rname\":\"SIG\",\"damage\":0,\"stability\":0,\"zoom\":0.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":3,\"name\":\"GENE\",\"count\":0.0,\"type\":3,\"cash_god\":2,\"buyingAmount\":500.0,\"discount\":0,\"discountedbuyingAmount\":500.0,\"rname\":\"GENE\",\"damage\":0,\"stability\":0,\"zoom\":0.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":4,\"name\":\"RIX\",\"count\":0.0,\"type\":3,\"cash_god\":2,\"buyingAmount\":750.0,\"discount\":0,\"discountedbuyingAmount\":750.0,\"rname\":\"RIX\",\"damage\":0,\"stability\":0,\"zoom\":0.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":5,\"name\":\"EDGE\",\"count\":0.0,\"type\":3,\"cash_god\":2,\"buyingAmount\":1000.0,\"discount\":0,\"discountedbuyingAmount\":1000.0,\"rname\":\"EDGE\",\"damage\":0,\"stability\":0,\"zoom\":0.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":6,\"name\":\"AK 47\",\"count\":0.0,\"type\":1,\"cash_god\":1,\"buyingAmount\":1000.0,\"discount\":0,\"discountedbuyingAmount\":1000.0,\"rname\":\"AK 47\",\"damage\":0,\"stability\":0,\"zoom\":1.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":6,\"name\":\"Auto Rifle\",\"count\":0.0,\"type\":1,\"cash_god\":1,\"buyingAmount\":2500.0,\"discount\":0,\"discountedbuyingAmount\":2500.0,\"rname\":\"Auto Rifle\",\"damage\":0,\"stability\":0,\"zoom\":1.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":7,\"name\":\"ACWR Rifle\",\"count\":0.0,\"type\":1,\"cash_god\":2,\"buyingAmount\":130.0,\"discount\":0,\"discountedbuyingAmount\":130.0,\"rname\":\"ACWR Rifle\",\"damage\":0,\"stability\":0,\"zoom\":2.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":8,\"name\":\"MOHM 249\",\"count\":0.0,\"type\":1,\"cash_god\":1,\"buyingAmount\":10000.0,\"discount\":0,\"discountedbuyingAmount\":10000.0,\"rname\":\"MOHM 249\",\"damage\":0,\"stability\":0,\"zoom\":1.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":9,\"name\":\"Giant Killer\",\"count\":0.0,\"type\":1,\"cash_god\":2,\"buyingAmount\":500.0,\"discount\":0,\"discountedbuyingAmount\":500.0,\"rname\":\"Giant Killer\",\"damage\":0,\"stability\":0,\"zoom\":2.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":10,\"name\":\"Dragon Fire\",\"count\":0.0,\"type\":2,\"cash_god\":2,\"buyingAmount\":1250.0,\"discount\":0,\"discountedbuyingAmount\":1250.0,\"rname\":\"Dragon Fire\",\"damage\":0,\"stability\":0,\"zoom\":2.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":11,\"name\":\"Volley Gun\",\"count\":0.0,\"type\":2,\"cash_god\":2,\"buyingAmount\":2000.0,\"discount\":0,\"discountedbuyingAmount\":2000.0,\"rname\":\"Volley Gun\",\"damage\":0,\"stability\":0,\"zoom\":2.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":12,\"name\":\"Minigun\",\"count\":0.0,\"type\":2,\"cash_god\":2,\"buyingAmount\":2700.0,\"discount\":0,\"discountedbuyingAmount\":2700.0,\"rname\":\"Minigun\",\"damage\":0,\"stability\":0,\"zoom\":2.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":13,\"name\":\"Scoped UMP\",\"count\":0.0,\"type\":3,\"cash_god\":1,\"buyingAmount\":7500.0,\"discount\":0,\"discountedbuyingAmount\":7500.0,\"rname\":\"Scoped UMP\",\"damage\":0,\"stability\":0,\"zoom\":1.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":14,\"name\":\"Scoped M1\",\"count\":0.0,\"type\":3,\"cash_god\":2,\"buyingAmount\":80.0,\"discount\":0,\"discountedbuyingAmount\":80.0,\"rname\":\"Scoped M1\",\"damage\":0,\"stability\":0,\"zoom\":2.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":15,\"name\":\"Hunting Rifle\",\"count\":0.0,\"type\":3,\"cash_god\":1,\"buyingAmount\":18750.0,\"discount\":0,\"discountedbuyingAmount\":18750.0,\"rname\":\"Hunting Rifle\",\"damage\":0,\"stability\":0,\"zoom\":1.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":16,\"name\":\"Barrett M82\",\"count\":0.0,\"type\":3,\"cash_god\":2,\"buyingAmount\":350.0,\"discount\":0,\"discountedbuyingAmount\":350.0,\"rname\":\"Barrett M82\",\"damage\":0,\"stability\":0,\"zoom\":2.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":17,\"name\":\"Mp5k\",\"count\":0.0,\"type\":1,\"cash_god\":2,\"buyingAmount\":1000.0,\"discount\":0,\"discountedbuyingAmount\":1000.0,\"rname\":\"Mp5k\",\"damage\":0,\"stability\":0,\"zoom\":2.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":18,\"name\":\"UMP-45\",\"count\":0.0,\"type\":1,\"cash_god\":1,\"buyingAmount\":100000.0,\"discount\":0,\"discountedbuyingAmount\":100000.0,\"rname\":\"UMP-45\",\"damage\":0,\"stability\":0,\"zoom\":1.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":19,\"name\":\"ACR\",\"count\":0.0,\"type\":1,\"cash_god\":2,\"buyingAmount\":2500.0,\"discount\":0,\"discountedbuyingAmount\":2500.0,\"rname\":\"ACR\",\"damage\":0,\"stability\":0,\"zoom\":2.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":20,\"name\":\"CM901\",\"count\":0.0,\"type\":1,\"cash_god\":2,\"buyingAmount\":5000.0,\"discount\":0,\"discountedbuyingAmount\":5000.0,\"rname\":\"CM901\",\"damage\":0,\"stability\":0,\"zoom\":2.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":21,\"name\":\"Widow Maker\",\"count\":0.0,\"type\":2,\"cash_god\":2,\"buyingAmount\":3400.0,\"discount\":0,\"discountedbuyingAmount\":3400.0,\"rname\":\"Widow Maker\",\"damage\":0,\"stability\":0,\"zoom\":2.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":22,\"name\":\"Bone Shredder\",\"count\":0.0,\"type\":2,\"cash_god\":2,\"buyingAmount\":4000.0,\"discount\":0,\"discountedbuyingAmount\":4000.0,\"rname\":\"Bone Shredder\",\"damage\":0,\"stability\":0,\"zoom\":2.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":23,\"name\":\"Dual Minigun\",\"count\":0.0,\"type\":2,\"cash_god\":2,\"buyingAmount\":4800.0,\"discount\":0,\"discountedbuyingAmount\":4800.0,\"rname\":\"Dual Minigun\",\"damage\":0,\"stability\":0,\"zoom\":2.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":24,\"name\":\"BFG\",\"count\":0.0,\"type\":2,\"cash_god\":2,\"buyingAmount\":5500.0,\"discount\":0,\"discountedbuyingAmount\":5500.0,\"rname\":\"BFG\",\"damage\":0,\"stability\":0,\"zoom\":2.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]},{\"id\":25,\"name\":\"MOHM Elite\",\"count\":0.0,\"type\":1,\"cash_god\":1,\"buyingAmount\":250000.0,\"discount\":0,\"discountedbuyingAmount\":250000.0,\"rname\":\"MOHM Elite\",\"damage\":0,\"stability\":0,\"zoom\":1.0,\"clip_size\":0,\"energyConsumption\":0,\"paylinequantity\":[],\"paylineDamage\":[]}]},\"slotsList\":{}}").weaponList["weapons"];
        LoadWeaponsInfoFromBO(Constants.CachedServerData_Weapons);
        weaponsLoadedStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.Success, "Success");
    }

    //Buy Weapons
    public static void BuyWeapon(MonoBehaviour obj, int itemID, Action<ServerConstants.ResponceStatusCodes, string, int> weaponsPurchaseStatusCallback) {
        BuyWeapon(obj, itemID, 0, weaponsPurchaseStatusCallback);
    }

    public static void BuyWeapon(MonoBehaviour obj, int itemID, int discounted, Action<ServerConstants.ResponceStatusCodes, string, int> weaponsPurchaseStatusCallback) {
        string url = ServerCallHandler.CONTROLLER_URL;
        string postData = ServerConstants.GetJSONFromObject(RequestBuilder.GetWeaponsPurchaseRequestObject(itemID, discounted));

        if (STATCONSTANTS.gunPurchasePriceType[itemID - 1] == 2) {
            double gold = STATCONSTANTS.gunCashGoldPrice[itemID - 1];
            if (discounted == 1) {
                gold = Constants.discountedWeaponInfo.discountedbuyingAmount;
            }
            if (ServerPreference.GetGold() >= gold) {
                ServerPreference.AddGold(-(int)gold);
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
                weaponsPurchaseStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.StoreNotEnoughGold, "Not Enough Gold",itemID);
            }
        }
    }


    //Buy Refill
    public static void BuyRefill(MonoBehaviour obj, int refillType, Action<ServerConstants.ResponceStatusCodes, string, int> refillPurchaseStatusCallback) {
        string url = ServerCallHandler.CONTROLLER_URL;
        string postData = ServerConstants.GetJSONFromObject(RequestBuilder.GetRefillPurchaseRequestObject(refillType));

        if (ServerPreference.GetGold() >= 10) {
            ServerPreference.AddGold(-10);
            Constants.setPlayerCoins(ServerPreference.GetGold());
            refillPurchaseStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.Success, "Success", refillType);
        } else {
            refillPurchaseStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.StoreNotEnoughGold, "Not Enough Gold", refillType);
        }
    }

    //Mission Start
    public static void SyncMissionStart(MonoBehaviour obj, float energy, float health, float stamina, int missionType, int missionID, Action<ServerConstants.ResponceStatusCodes, string> missionStartStatusCallback) {
        string url = ServerCallHandler.CONTROLLER_URL;
        string postData = ServerConstants.GetJSONFromObject(RequestBuilder.GetMissionStartRequestObject(Mathf.FloorToInt(energy), Mathf.FloorToInt(health), Mathf.FloorToInt(stamina), missionType, missionID));

        if (EnergyManager.HasEnoughEnergyToPlay()) {
            missionStartStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.Success, "SUCCESS");
        } else {
            missionStartStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.NotEnoughEnergy, "Not Enough Energy");
        }
    }

    //Mission Complete
    public static void SyncMissionComplete(MonoBehaviour obj, float energy, float health, float stamina, int killPoints, int xp, int gold, int cash, int missionType, int missionID, Action<ServerConstants.ResponceStatusCodes, string> missionStartStatusCallback) {

        gangBO userBO = ServerConstants.GetValueFromJSON<gangBO> ("{\"name\":\"Guest_38291\",\"imei\":null,\"Fetch_cashInHand\":false,\"Fetch_currentEnergy\":false,\"Fetch_currentHealth\":false,\"Fetch_currentStamina\":false,\"Fetch_maxEnergy\":false,\"Fetch_maxHealth\":false,\"Fetch_maxStamina\":false,\"Fetch_healthCounter\":false,\"Fetch_energyCounter\":false,\"Fetch_staminaCounter\":false,\"Fetch_healthInterval\":false,\"Fetch_staminaInterval\":false,\"Fetch_energyInterval\":false,\"HealthCounter\":0.0,\"EnergyCounter\":65.843154499999969,\"StaminaCounter\":0.0,\"CurrentEnergy\":9,\"CurrentHealth\":100,\"CurrentStamina\":10,\"MaxEnergy\":10,\"MaxHealth\":100,\"MaxStamina\":10,\"healthInterval\":12,\"staminaInterval\":120,\"energyInterval\":240,\"Fetch_name\":false,\"Fetch_gangId\":false,\"GangId\":38291,\"AppType\":2600,\"getByemail\":false,\"Fetch_email\":false,\"Fetch_password\":false,\"Email\":\"Auto_Registation_ on_login_38291\",\"Passwrod\":\"Auto_Registation_on_login_38291\",\"LastRequestedTime\":\"2015-03-20T10:37:32.8431545+00:00\",\"Last_requestedtime_energy\":\"2015-03-20T10:37:32.8431545+00:00\",\"Last_requestedtime_stamina\":\"2015-03-20T10:37:32.8431545+00:00\",\"Last_requestedtime_health\":\"2015-03-20T10:35:08\",\"Fetch_lastRequestedTime\":false,\"Fetch_appType\":false,\"Fetch_buildType\":false,\"BuildType\":1,\"CashInHand\":98550.0,\"killPoints\":19,\"Fetch_killPoints\":false,\"Sessionid\":\"AEBDC38B\",\"gold\":990,\"Fetch_gold\":false,\"experiencePoints\":11,\"Fetch_experiencePoints\":false,\"getByImei\":false,\"isLevelup\":false,\"discount_weapon_shown\":0,\"Fetch_discount_weapon_shown\":false,\"avail_discount_weapon_shown\":0,\"Fetch_avail_discount_weapon_shown\":false,\"selectedchracterId\":0,\"selectedcharactername\":null,\"Fetch_selectedchracterId\":false,\"Level\":0,\"slotsList\":[],\"ispvpactive\":0,\"Fetch_ispvpactive\":false,\"Fetch_registrationId\":false,\"registrationId\":null,\"Fetch_userType\":false,\"userType\":0,\"warwons\":0,\"Fetch_warwons\":false,\"warlost\":0,\"Fetch_warlost\":false,\"fbid\":null,\"countryid\":0,\"Fetch_countryid\":false}");

        ServerPreference.AddCash(cash);
        ServerPreference.AddGold(gold);
        ServerPreference.AddKP(killPoints);
        int previousServerLevel = PreferenceManager.getXP_LEVEL();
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
        userBO.GangId = 1;
        userBO.Sessionid = "1";

        Constants.setPlayerCoins(userBO.gold);
        Constants.setPlayerCash((int)userBO.CashInHand);

        Constants.CachedServerData_GangBO.killPoints = userBO.killPoints;
        Constants.CachedServerData_GangBO.experiencePoints = userBO.experiencePoints;

        if (userBO.experiencePoints >= 1720 && !PreferenceManager.getIsPromoShown()) {
            Constants.shouldShowPromoWeapon = false;
        }
        Constants.ShouldShowLevelUp = userBO.isLevelup;
        missionStartStatusCallback.Invoke(ServerConstants.ResponceStatusCodes.Success, "SUCCESS");
    }
    #endregion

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
						ResponseStatus respstatus = ServerConstants.GetValueFromJSON<ResponseStatus>(response.ServerResponse.Response["ResponseStatus"]);
						ServerConstants.ResponceStatusCodes validCode = ServerConstants.ResponceStatusCodes.Success;
						if (respstatus.info.ContainsKey((int)validCode)) {
							inAppVerifyCallback.Invoke(validCode,respstatus.info[(int)validCode],sku); 	
						} else {
							//Error occured while updating inapp purchases
							PrintMessageInLog("VerifyInappPurchase Failed.");
							inAppVerifyCallback.Invoke (ServerConstants.ResponceStatusCodes.NoResponce , "An Error occurred. Please retry.",sku); 	
						}
					

                } catch (Exception e) {
					Debug.LogError(e.ToString());
                    PrintMessageInLog("VerifyInappPurchase Failed.");
                    inAppVerifyCallback.Invoke(ServerConstants.ResponceStatusCodes.NoResponce, "An Error occurred. Please retry.", sku);
                }
            } else {
                PrintMessageInLog("VerifyInappPurchase Failed.");
                inAppVerifyCallback.Invoke(ServerConstants.ResponceStatusCodes.NoResponce, "Please connect to internet.", sku);
            }
        });
    }


    public static void LoadLeaderboard(MonoBehaviour obj, int leaderboardType, Action<ServerConstants.ResponceStatusCodes, string, LeaderBoard, List<LeaderBoardNewsBo>> leaderboardLoadedStatusCallback) {
    }

    #region Data Loaders from BO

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
        
        if (gang.experiencePoints >= 1720 && !PreferenceManager.getIsPromoShown()) {
            Constants.shouldShowPromoWeapon = false;
        }

    }

    public static void LoadWeaponsInfoFromBO(List<WeaponInfo> list) {
        STATCONSTANTS.gunCashGoldPrice=new int[list.Count];
		STATCONSTANTS.gunPurchasePriceType=new int[list.Count];
		STATCONSTANTS.gunNames=new string[list.Count];
		
        for (int weaponIndex = 0; weaponIndex < list.Count; weaponIndex++) {
            STATCONSTANTS.gunCashGoldPrice[(int)list[weaponIndex].id - 1] = (int)list[weaponIndex].buyingAmount;
			STATCONSTANTS.gunPurchasePriceType[(int)list[weaponIndex].id - 1] = (int)list[weaponIndex].cash_god;
			STATCONSTANTS.gunNames[(int)list[weaponIndex].id - 1] = list[weaponIndex].name;
            if (ServerPreference.GetIsWeaponPurchased((int)list[weaponIndex].id)) {
                list[weaponIndex].count = 1;
            } else {
                list[weaponIndex].count = 0;
            }
            if (list[weaponIndex].discount > 0) {
                Constants.discountedWeaponInfo = list[weaponIndex];
                PrintMessageInLog("*/*/**/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*");
                PrintMessageInLog("Found discounted weapon: " + list[weaponIndex].name);
                PrintMessageInLog("*/*/**/*/*/*/*/*/*/*/*/*/*/*/*/*/*/*");
            }
        }
        if (!Constants.getIsGunUnLocked(PreferenceManager.getSelectedGun())) {
            PreferenceManager.ResetGunSelection();
        }
    }

    #endregion
}
