using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
#if UNITY_IOS                                      
using Prime31;
#endif
using System.Collections;

public class NewStoreScript : MonoBehaviour
{
	public TextMesh txtPlayerCash;
	public TextMesh txtPlayerCoins;
	public TextMesh txtGunUpgradeCost;
	public TextMesh txtGunPrice;
	public TextMesh txtGunTitle;
	//Local references
	public GameObject selectedSprite;
	public GameObject lockSprite;
	public GameObject gunUpgradeBarSprite;
	public GameObject GunUpgradePanel;
	public GameObject GunBuyPanel;
	public GameObject GunsModelParent;
	public GameObject[] GunsModelArray;
	public GameObject CoinBuyPanel;
	
	public GameObject[] DownSprites;
	public GameObject[] DownSpritesUpgrade;
	public GameObject[] DownSpritesRifle;
	public GameObject[] DownSpritesSniper;
	public GameObject[] DownSpritesSpecial;
	public AnimateTweenUsingPositionArray RifleBottomBar;
	public AnimateTweenUsingPositionArray MachineBottomBar;
	public AnimateTweenUsingPositionArray SpecialBottomBar;
	public AnimateTweenUsingPositionArray MainScreenBottomBar;
	public AnimateTweenUsingPositionArray CategoryScreenUpgrdaesection;
	public AnimateTweenUsingPositionArray GunsModel;
	public AnimateTweenUsingPositionArray MainScreenTitle;
	public AnimateTweenUsingPositionArray MainScreenOffersButton;
	public AnimateTweenUsingPositionArray UpgradeConfirmation;
	public AnimateTweenUsingPositionArray ButtonsCategorySection;
	public TextMesh UpGradeConfirmationText;
	public TextMesh UpGradeArriveText;
	public GameObject[] Guns;
	public TextMesh[] GunNames;
	private int gunMoveCounter;
	public MainMenu MenuScript;
	
	public GameObject ButtonBuyGun;
	public GameObject ButtonquipGun;
	
	public TextMesh DamageText;
	public TextMesh DamageText1;
	public TextMesh StabilityText;
	public TextMesh StabilityText1;
	public TextMesh ZoomText;
	public TextMesh ZoomText1;
	public TextMesh ClipSize;
	public TextMesh ClipSize1;
	public TextMesh GunPrice;
	
	public TextMesh txtGunUpgradeCostCoins;
	public TextMesh txtGunUpgradeCostCash;
	
	//UpgradeStuff
	private bool isWitchCash = true;
	private bool isFromAwake;
	public AnimateTweenUsingPositionArray tutorialFlow2;
	public AnimateTweenUsingPositionArray tutorialFlow3;
	public AnimateTweenUsingPositionArray tutorialFlow4;
	public AnimateTweenUsingPositionArray IAPScreen;
	
	public UpgradePrices[] GunLevelPrice = null;
	public AnimateTweenUsingPositionArray UgrdaeSpeedUp;
	
	public GameObject flareobject;
    private int RequiredCoins;
    private int RquiredCash;
    private bool IsFromUpdate;
    private int DelayedUpdateId;
    private int DelayedGunId;
	private int UpdateId;
	private Action inAppCanceled;

	public static event Action OnStorePlayPressed;
	public static event Action OnGunUpgraded;
	public static event Action OnShieldUpgraded;
	public static event Action OnDamageEvent = delegate { };
	public static event Action OnClipSizeEvent = delegate { };
	public static event Action UpgradeWithCashEvent = delegate { };
	public static class GunIDForGunMoveCounter
	{
		public const int Sniper1 = 0;
		public const int Sniper2 = 1;
		public const int Sniper3 = 2;
		public const int Sniper4 = 3;
		
		public const int Auto1 = 0;
		public const int Auto2 = 1;
		public const int Auto3 = 2;
		public const int Auto4 = 3;
		
		public const int Special1 = 8;
		public const int Special2 = 9;
		public const int Special3 = 10;
		public const int Special4 = 11;
		
		public const int Sniper5 = 12;
		public const int Sniper6 = 13;
		public const int Sniper7 = 14;
		public const int Sniper8 = 15;
		
		public const int Auto5 = 4;
		public const int Auto6 = 17;
		public const int Auto7 = 18;
		public const int Auto8 = 19;
		
		public const int Special5 = 20;
		public const int Special6 = 21;
		public const int Special7 = 22;
		public const int Special8 = 23;
		
		public const int Auto9 = 24;
	}
	
	void Awake ()
	{
		isFromAwake=true;
		UpdateGunsStats(PreferenceManager.getSelectedGun()-1);
		OnDamage(false);

		for (int i = 0; i < GunNames.Length; i++) {
			if(GunNames[i] != null)
			{
				GunNames [i].text = Constants.ResolveTextSize(STATCONSTANTS.gunNames[i],11);
			}
		}
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
		
	}

	//Stats Update
	public void UpdateGunsStats(int index)
	{
		StabilityText.text = PreferenceManager.getAirGunStability(index).ToString("N2")+"%";
		StabilityText1.text = PreferenceManager.getAirGunStability(index).ToString("N2")+"%";
		ZoomText.text = PreferenceManager.getAirGunZoom(index).ToString("N2");
		ZoomText1.text = PreferenceManager.getAirGunZoom(index).ToString("N2");
		DamageText.text = Mathf.RoundToInt(PreferenceManager.getAirGunDamage(index)).ToString();
		Debug.Log("DamageFromPref"+PreferenceManager.getAirGunDamage(index));
		DamageText1.text = Mathf.RoundToInt(PreferenceManager.getAirGunDamage(index)).ToString();
		ClipSize.text = PreferenceManager.getAirGunCapacity(index).ToString("N2");
		ClipSize1.text = PreferenceManager.getAirGunCapacity(index).ToString("N2");

		PurchaseMenuStats.updateFillerScales(index);
		upgradeMenuStats.updateFillerScales(index);

		if (isFromAwake) {
			for (int i = 0; i < Guns.Length; i++) {
				if (index == i) {
					Guns [i].gameObject.SetActive (true);
				} else {
					Guns [i].gameObject.SetActive (false);
				}
			}
			isFromAwake = false;
		}
	}

	private void MoveMainScreenItems()
	{
		MainScreenBottomBar.MoveToPostion(1,false,0.0f);
		MainScreenOffersButton.MoveToPostion(1,false,0.0f);
		MainScreenTitle.MoveToPostion(1,false,0.0f);
	}
	
	public void OnRifle()
	{
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank");
		
		MenuScript.OnStoreButtonPressed();
		MenuScript.ItemSelected();
		CheckGunStatus (1);
		MenuScript.currentView=MainMenu.View.StoreCategory;
		Debug.Log("Rifle");
		setDownSprite(0);
		setDownSpriteRifle(0);
		gunMoveCounter = 0;
		MoveMainScreenItems();
		RifleBottomBar.MoveToPostion(0,false,0.5f);
		ButtonsCategorySection.MoveToPostion(0,false,0.65f);
		CategoryScreenUpgrdaesection.MoveToPostion(0,false,0.7f);
		Rifle1();
		if(Constants.isComingFromTutorial)
		{
			tutorialFlow2.MoveToPostion(1,true,0.5f);
			tutorialFlow3.gameObject.SetActive(true);
			tutorialFlow3.MoveToPostion(0,false,0.9f);
			gunMoveCounter = 0;
			GunPrice.text = STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
			Constants.incrementPlayerCoins(50);
			updateCashCoin();
		}
		MenuScript.workshopTouchHandler.GetComponent<Rigidbody>().isKinematic = false;
		MenuScript.workshopTouchHandler.enabled = true;
		MenuScript.workshopTouchHandler.workShopCam.GetComponent<AnimateTweenUsingPositionRotationArray> ().MoveToPostion (0);
	}
	
	public void OnRifle(int id)
	{
		MenuScript.OnStoreButtonPressed();
		MenuScript.ItemSelected();
		CheckGunStatus (1);
		MenuScript.currentView=MainMenu.View.StoreCategory;
		Debug.Log("Rifle");
		setDownSprite(0);
		setDownSpriteRifle(0);
		gunMoveCounter = 0;
		MoveMainScreenItems();
		RifleBottomBar.MoveToPostion(0,false,0.5f);
		ButtonsCategorySection.MoveToPostion(0,false,0.65f);
		CategoryScreenUpgrdaesection.MoveToPostion(0,false,0.7f);
		switch (id)
		{
			case 0:
			Rifle1();
			break;
			case 1:
			Rifle2();
			break;
			case 2:
			Rifle3();
			break;
			case 4:
			Rifle4();
			break;
			default:
			Rifle4();
			break;
		}
		if(Constants.isComingFromTutorial)
		{
			tutorialFlow2.MoveToPostion(1,true,0.5f);
			tutorialFlow3.gameObject.SetActive(true);
			tutorialFlow3.MoveToPostion(0,false,0.9f);
			gunMoveCounter = 0;
			GunPrice.text = STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
			Constants.incrementPlayerCoins(50);
			updateCashCoin();
		}
		MenuScript.workshopTouchHandler.GetComponent<Rigidbody>().isKinematic = false;
		MenuScript.workshopTouchHandler.enabled = true;
		MenuScript.workshopTouchHandler.workShopCam.GetComponent<AnimateTweenUsingPositionRotationArray> ().MoveToPostion (0);
	}
	
	void OnMachineGun()
	{
		MenuScript.ItemSelected();
		setDownSpriteSniper(0);
		CheckGunStatus (1);
		MenuScript.currentView=MainMenu.View.StoreCategory;
		Debug.Log("MachineGun");
		setDownSprite(1);
		MoveMainScreenItems();
		MachineBottomBar.MoveToPostion(0,false,0.5f);
		gunMoveCounter = 0;
		ButtonsCategorySection.MoveToPostion(0,false,0.65f);
		CategoryScreenUpgrdaesection.MoveToPostion(0,false,0.7f);
		Sniper2();
	}
	
	void OnSpecial()
	{
		MenuScript.ItemSelected();
		MenuScript.currentView=MainMenu.View.StoreCategory;
		Debug.Log("Specials");
		setDownSprite(2);
		setDownSpriteSpecial(0);
		MoveMainScreenItems();
		SpecialBottomBar.MoveToPostion(0,false,0.5f);
		gunMoveCounter = 8;
		ButtonsCategorySection.MoveToPostion(0,false,0.65f);
		CategoryScreenUpgrdaesection.MoveToPostion(0,false,0.7f);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
		Special1();
	}
	
	//Upgrade tanks
	
	void OnDamage()
	{
		OnDamage (true);
	}

	public StatsPanel PurchaseMenuStats;
	public StatsPanel upgradeMenuStats;
	
	public GameObject upgradeButtons;

	public void OnDamage(bool animate)
	{
		int gunIndex = PreferenceManager.getSelectedGun () - 1;
		int damageLevel = PreferenceManager.getAirGunDamageLevel (gunIndex);
		
		upgradeButtons.SetActive (damageLevel < 10);
		if (damageLevel < 6) {
			upgradeButtons.transform.FindChild ("Btn_CashUpdate").gameObject.SetActive (true);
		}else
			upgradeButtons.transform.FindChild ("Btn_CashUpdate").gameObject.SetActive (false);
		
		if (OnDamageEvent != null)
			OnDamageEvent ();
		if (damageLevel < 10) {
			txtGunUpgradeCostCoins.text = GunLevelPrice[gunIndex].GetDamageCostGold(damageLevel).ToString();
			txtGunUpgradeCostCash.text = GunLevelPrice[gunIndex].GetDamageCost(damageLevel).ToString();
			if (IsFromUpdate) {
				RequiredCoins = GunLevelPrice[gunIndex].GetDamageCostGold(damageLevel - 1);
				RquiredCash = GunLevelPrice[gunIndex].GetDamageCost(damageLevel - 1);
                IsFromUpdate = false;
            } else {
                RequiredCoins = GunLevelPrice[gunIndex].GetDamageCostGold(damageLevel);
                RquiredCash = GunLevelPrice[gunIndex].GetDamageCost(damageLevel);
            }
        }
		SingeltonBase<GAManager>.Instance.LogDesignEvent("TankArea:Upgrades:Turret");
		UpGradeConfirmationText.text="UPGRADE?";
		UpdateId = 0;
		setDownSpriteUpgrade(0);
		upgradeMenuStats.upgradeAttributeSelectionChanged (STATCONSTANTS.TANK_UPGRADES.TURRET);

		if(animate)
		{
		MenuScript.workshopTouchHandler.workShopCam.GetComponent<AnimateTweenUsingPositionRotationArray> ().MoveToPostion (0); //Animate Zoom in
		}
	}

	void OnStability()
	{
		OnStability(false);
	}

	public void OnStability(bool dontTouchButtons)
	{
		int gunIndex = PreferenceManager.getSelectedGun () - 1;
		int armourlevel = PreferenceManager.getAirGunStabilityLevel (gunIndex);
		

		upgradeButtons.SetActive (armourlevel < 10);
		if (!dontTouchButtons) {
			if (armourlevel < 6) {
				upgradeButtons.transform.FindChild ("Btn_CashUpdate").gameObject.SetActive (true);
			} else
				upgradeButtons.transform.FindChild ("Btn_CashUpdate").gameObject.SetActive (false);
		}
		if (armourlevel < 10) {
			txtGunUpgradeCostCoins.text = GunLevelPrice[gunIndex].GetStabilityCostGold(armourlevel).ToString();
			txtGunUpgradeCostCash.text = GunLevelPrice[gunIndex].GetStabilityCost(armourlevel).ToString();
			if (IsFromUpdate) {

				RequiredCoins = GunLevelPrice [gunIndex].GetStabilityCostGold (armourlevel - 1);
				RquiredCash = GunLevelPrice [gunIndex].GetStabilityCost (armourlevel - 1);
				IsFromUpdate = false;
			} else {
				RequiredCoins = GunLevelPrice [gunIndex].GetStabilityCostGold (armourlevel);
				RquiredCash = GunLevelPrice [gunIndex].GetStabilityCost (armourlevel);
			}
		} 
		SingeltonBase<GAManager>.Instance.LogDesignEvent("TankArea:Upgrades:Armor");
		UpGradeConfirmationText.text="UPGRADE?";
		UpdateId = 1;
		setDownSpriteUpgrade(1);
		upgradeMenuStats.upgradeAttributeSelectionChanged (STATCONSTANTS.TANK_UPGRADES.ARMOR);

		MenuScript.workshopTouchHandler.workShopCam.GetComponent<AnimateTweenUsingPositionRotationArray> ().MoveToPostion (0); //Animate Zoom in
		
	}
	
	void OnZoom()
	{

		int gunIndex = PreferenceManager.getSelectedGun () - 1;
		int zoomLevel = PreferenceManager.getAirGunZoomLevel(gunIndex);
		upgradeButtons.SetActive (zoomLevel < 10);
		if (zoomLevel < 6) {
			upgradeButtons.transform.FindChild ("Btn_CashUpdate").gameObject.SetActive (true);
		} else
			upgradeButtons.transform.FindChild ("Btn_CashUpdate").gameObject.SetActive (false);
		if (zoomLevel < 10) {
			txtGunUpgradeCostCoins.text = GunLevelPrice[gunIndex].GetZoomCostGold(zoomLevel).ToString();
			txtGunUpgradeCostCash.text = GunLevelPrice[gunIndex].GetZoomCost(zoomLevel).ToString();
			if (IsFromUpdate) {

				RequiredCoins = GunLevelPrice [gunIndex].GetZoomCostGold (zoomLevel - 1);
				RquiredCash = GunLevelPrice [gunIndex].GetZoomCost (zoomLevel - 1);
				IsFromUpdate = false;
			} else {
				RequiredCoins = GunLevelPrice [gunIndex].GetZoomCostGold (zoomLevel);
				RquiredCash = GunLevelPrice [gunIndex].GetZoomCost (zoomLevel);
			}
		}
		SingeltonBase<GAManager>.Instance.LogDesignEvent("TankArea:Upgrades:Barrel");
		UpGradeConfirmationText.text="UPGRADE?";
		UpdateId = 2;
		setDownSpriteUpgrade(2);
		upgradeMenuStats.upgradeAttributeSelectionChanged (STATCONSTANTS.TANK_UPGRADES.BARREL);

		
		MenuScript.workshopTouchHandler.workShopCam.GetComponent<AnimateTweenUsingPositionRotationArray> ().MoveToPostion (0); //Animate Zoom in
	}
	
	void OnClipSize()
	{
		if (OnClipSizeEvent != null)
			OnClipSizeEvent ();
		int gunIndex = PreferenceManager.getSelectedGun () - 1;
		int clipsizelevel = PreferenceManager.getAirGunCapacityLevel (gunIndex);
		
		upgradeButtons.SetActive (clipsizelevel < 10);
		if (clipsizelevel < 6) {
			upgradeButtons.transform.FindChild ("Btn_CashUpdate").gameObject.SetActive (true);
		} else
			upgradeButtons.transform.FindChild ("Btn_CashUpdate").gameObject.SetActive (false);
		if (clipsizelevel < 10) {
			txtGunUpgradeCostCoins.text = GunLevelPrice[gunIndex].GetClipSizeCostGold(clipsizelevel).ToString();
			txtGunUpgradeCostCash.text = GunLevelPrice[gunIndex].GetClipSizeCost(clipsizelevel).ToString();
			if (IsFromUpdate) {

				RequiredCoins = GunLevelPrice [gunIndex].GetClipSizeCostGold (clipsizelevel - 1);
				RquiredCash = GunLevelPrice [gunIndex].GetClipSizeCost (clipsizelevel - 1);
				IsFromUpdate = false;
			}  else {
				RequiredCoins = GunLevelPrice [gunIndex].GetClipSizeCostGold (clipsizelevel);
				RquiredCash = GunLevelPrice [gunIndex].GetClipSizeCost (clipsizelevel);
			}
		}
		SingeltonBase<GAManager>.Instance.LogDesignEvent("TankArea:Upgrades:Engine");
		UpGradeConfirmationText.text="UPGRADE?";
		UpdateId = 3;
		setDownSpriteUpgrade(3);
		upgradeMenuStats.upgradeAttributeSelectionChanged (STATCONSTANTS.TANK_UPGRADES.ENGINE);
		
		MenuScript.workshopTouchHandler.workShopCam.GetComponent<AnimateTweenUsingPositionRotationArray> ().MoveToPostion (0); //Animate Zoom in
	}
	
	//Upgradtion provecfesses
	void OnUpgradeWithCoins()
	{
		
		string gaEvent = "TankArea:Upgrades";
		
		switch (UpdateId) {
		case 0:
			gaEvent += ":Turret";
			break;
		case 1:
			gaEvent += ":Armor";
			break;
		case 2:
			gaEvent += ":Barrel";
			break;
		case 3:
			gaEvent += ":Engine";
			break;
		default:
			break;
		}
		
		gaEvent += ":GoldUpgrade";
		
		SingeltonBase<GAManager>.Instance.LogDesignEvent(gaEvent);
		
		if (Constants.getPlayerCoins() >= RequiredCoins) {
			UpgradeConfirmation.MoveToPostion (0, false, 0.0f);
			isWitchCash = false;
			
		} else {
			gaEvent += ":UpgradeFail";
			SingeltonBase<GAManager>.Instance.LogDesignEvent(gaEvent);
			
			MenuScript.isIAPView = true;
			Constants.IAPEventFlowString = gaEvent+":IAPScreen";
			SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.IAPEventFlowString);
			
			IAPScreen.MoveToPostion (0, false, 0.2f, ()=>IAPScreen.SendMessage("onGetCoinsNoGa"));
			
		}
	}
	
	void OnUpgradeWithCash()
	{
		Tank3DTutorialPointerAnimation tutorial_Tank3D = FindObjectOfType<Tank3DTutorialPointerAnimation>();
		if (tutorial_Tank3D)
			tutorial_Tank3D.gameObject.SetActive(false);
		
		string gaEvent = "TankArea:Upgrades";
		
		switch (UpdateId) {
		case 0:
			gaEvent += ":Turret";
			break;
		case 1:
			gaEvent += ":Armor";
			break;
		case 2:
			gaEvent += ":Barrel";
			break;
		case 3:
			gaEvent += ":Engine";
			break;
		default:
			break;
		}
		
		gaEvent += ":CashUpgrade";
		
		SingeltonBase<GAManager>.Instance.LogDesignEvent(gaEvent);
		
		if (Constants.getPlayerCash() >= RquiredCash) {
			UpgradeConfirmation.MoveToPostion (0, false, 0.0f);
			isWitchCash = true;
			
		} else {
			gaEvent += ":UpgradeFail";
			SingeltonBase<GAManager>.Instance.LogDesignEvent(gaEvent);
			MenuScript.isIAPView = true;
			
			Constants.IAPEventFlowString = gaEvent+":IAPScreen";
			IAPScreen.MoveToPostion (0, false, 0.2f, ()=>IAPScreen.SendMessage("onGetCashNoGa"));
			
			SingeltonBase<GAManager>.Instance.LogDesignEvent(Constants.IAPEventFlowString);
		}
	}
	
	float StepCountDamage()
	{
		int gunIndex = PreferenceManager.getSelectedGun () - 1;
		Debug.Log("DamageCalculated="+((STATCONSTANTS.GunMaxDamage[gunIndex]-STATCONSTANTS.GunMinDamage[gunIndex])/9f));
		return ((STATCONSTANTS.GunMaxDamage[gunIndex] - STATCONSTANTS.GunMinDamage[gunIndex]) / 9f);
	}
	
	float StepCountStability()
	{
		int gunIndex = PreferenceManager.getSelectedGun () - 1;
		Debug.Log("StaabilityCalculated="+((STATCONSTANTS.GunMaxArmor[gunIndex]-STATCONSTANTS.GunMinArmor[gunIndex])/9f));
		return ((STATCONSTANTS.GunMaxArmor[gunIndex] - STATCONSTANTS.GunMinArmor[gunIndex]) / 9f);
	}
	
	float StepCountZoom()
	{
		int gunIndex = PreferenceManager.getSelectedGun () - 1;
		Debug.Log("ZoomCalculated="+((STATCONSTANTS.GunMaxBarrel[gunIndex]-STATCONSTANTS.GunMinBarrel[gunIndex])/9f));
		return ((STATCONSTANTS.GunMaxBarrel[gunIndex] - STATCONSTANTS.GunMinBarrel[gunIndex]) / 9f);
	}
	
	float StepCountClipSize()
	{
		int gunIndex = PreferenceManager.getSelectedGun () - 1;
		return ((STATCONSTANTS.GunMaxEngine[gunIndex] - STATCONSTANTS.GunMinEngine[gunIndex]) / 9f);
	}
	
	IEnumerator waittimer(GenericTimer tim)
	{
		while(tim.RemainingSeconds>0)
			yield return null;
		
		switch (DelayedUpdateId) 
		{
		case 1:
			
			PreferenceManager.upgradeAirGunDamage(DelayedGunId,StepCountDamage());
			PreferenceManager.setGunUpgrading(DelayedGunId,0);
			break;
		case 2:
			
			PreferenceManager.upgradeAirGunStability(DelayedGunId,StepCountStability());
			PreferenceManager.setGunUpgrading(DelayedGunId,0);
			break;
		case 3:
			
			PreferenceManager.upgradeAirGunZoom(DelayedGunId,StepCountZoom());
			PreferenceManager.setGunUpgrading(DelayedGunId,0);
			break;
		case 4:
			
			PreferenceManager.upgradeAirGunCapacity(DelayedGunId,StepCountClipSize());
			PreferenceManager.setGunUpgrading(DelayedGunId,0);
			break;
		}
	}
	
	void OnUpgradeConfirmationYes()
	{
		if (UpgradeWithCashEvent != null)
			UpgradeWithCashEvent ();
		int gunIndex = PreferenceManager.getSelectedGun () - 1;
		int airGun = 0;
		Debug.Log("GunIs"+gunIndex+" and Index"+UpdateId);

		ItemUpgradeManager.LoadBackup ();
		int cash = RquiredCash, coins = RequiredCoins;
		
		string gaEvent = "TankArea:Upgrades";
		FindObjectOfType<Tank3DSoundManager> ().Play (Tank3DSoundManager.Sound.Purchase);
		switch (UpdateId) {
		case 0:
			if (airGun == 0) {
				PreferenceManager.upgradeAirGunDamage (gunIndex, StepCountDamage ());
				DamageText1.gameObject.GetComponent<ScaleAnimation>().enabled=true;}
			
			gaEvent += ":Turret";
			PreferenceManager.upgradeAirGunDamageLevel(gunIndex, 1);
			OnDamage();
			break;
		case 1:
			if (airGun == 0) {
				PreferenceManager.upgradeAirGunStability(gunIndex,StepCountStability());
				StabilityText1.gameObject.GetComponent<ScaleAnimation>().enabled=true;
			}
			PreferenceManager.upgradeAirGunStabilityLevel(gunIndex,1);
			gaEvent += ":Armor";
			OnStability();
			break;
		case 2:
			if (airGun == 0) {
				PreferenceManager.upgradeAirGunZoom (gunIndex, StepCountZoom ());
				ZoomText1.gameObject.GetComponent<ScaleAnimation>().enabled=true;}
			PreferenceManager.upgradeAirGunZoomLevel(gunIndex,1);
			gaEvent += ":Barrel";
			OnZoom();
			break;
		case 3:
			if (airGun == 0) {
				PreferenceManager.upgradeAirGunCapacity (gunIndex, StepCountClipSize ());
				ClipSize1.gameObject.GetComponent<ScaleAnimation>().enabled=true;}
			PreferenceManager.upgradeAirGunCapacityLevel(gunIndex,1);
			gaEvent += ":Engine";
			OnClipSize();
			break;
		default:
			break;
		}
		
		
		if (isWitchCash) {
			Constants.decrementPlayerCash(cash);
			flareobject.SetActive (true);
			PlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_UPGRADE");
			ItemUpgradeManager.itemUpgraded (cash, 0);
			gaEvent += ":CashUpgrade";
		} else {
			Constants.decrementPlayerCoins(coins);
			PlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_UPGRADE");
			flareobject.SetActive (true);
			ItemUpgradeManager.itemUpgraded (0, coins);
			gaEvent += ":GoldUpgrade";
		}
		
		gaEvent += ":UpgradeSuccess";
		
		if(checkUpgradeAchievements(gunIndex))
		{
			PlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_GUN_MAXED");
		}
		bool AllMapped=true;
		for(int i=0;i<12;++i)
		{
			AllMapped=AllMapped && checkUpgradeAchievements(i);
		}
		if(AllMapped)
		{
			PlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_ALL_MAXED");
		}
		
		updateCashCoin();
		UpdateGunsStats (gunIndex);
		
		UpgradeConfirmation.MoveToPostion (1, false, 0.0f);
		
		SingeltonBase<GAManager>.Instance.LogDesignEvent(gaEvent);
		
		//New Confirmation animation.
		StartCoroutine("setOffFlare");
		
		UpgradePanel.SendItemsUpgradeRequest(()=>FindObjectOfType<MainMenu>().reloadCash());
		
	}
	
	
	private bool checkUpgradeAchievements(int index)
	{
		if(PreferenceManager.getAirGunCapacityLevel(index)==10
		   &&PreferenceManager.getAirGunDamageLevel(index)==10
		   &&PreferenceManager.getAirGunZoomLevel(index)==10
		   &&PreferenceManager.getAirGunStabilityLevel(index)==10)
		{
			return true;
		}
		return false;
	}
	
	IEnumerator setOffFlare()
	{
		yield return new WaitForSeconds(1.5f);
		flareobject.SetActive (false);
		StabilityText.gameObject.GetComponent<ScaleAnimation>().enabled=false;
		StabilityText1.gameObject.GetComponent<ScaleAnimation>().enabled=false;
		ClipSize.gameObject.GetComponent<ScaleAnimation>().enabled=false;
		ClipSize1.gameObject.GetComponent<ScaleAnimation>().enabled=false;
		ZoomText.gameObject.GetComponent<ScaleAnimation>().enabled=false;
		ZoomText1.gameObject.GetComponent<ScaleAnimation>().enabled=false;
		DamageText.gameObject.GetComponent<ScaleAnimation>().enabled=false;
		DamageText1.gameObject.GetComponent<ScaleAnimation>().enabled=false;
	}
	
	
	void OnUpgradeConfirmationNo()
	{
		UpgradeConfirmation.MoveToPostion (1, false, 0.0f);
	}

	
	void setDownSpriteUpgrade(int ActiveIndex)
	{
		DownSpritesUpgrade[ActiveIndex].SetActive(true);					
		DownSpritesUpgrade[(ActiveIndex+1)%4].SetActive(false);
		DownSpritesUpgrade[(ActiveIndex+2)%4].SetActive(false);
		DownSpritesUpgrade[(ActiveIndex+3)%4].SetActive(false);
	}
	
	void setDownSprite(int ActiveIndex)
	{
		DownSprites[ActiveIndex].SetActive(true);					
		DownSprites[(ActiveIndex+1)%3].SetActive(false);
		DownSprites[(ActiveIndex+2)%3].SetActive(false);
	}
	
	void ChangeGun()
	{
		for (int i = 0; i < Guns.Length; i++) {
			if (gunMoveCounter == i) {
				Guns [i].gameObject.SetActive (true);
			} else {
				Guns [i].gameObject.SetActive (false);
			}
		}
		GunsModel.MoveToPostion (0, false, 0.0f);
	}

	public void ChangeGun(int selectedGun)
	{
		gunMoveCounter = selectedGun - 1;
		ChangeGun ();
		UpdateGunsStats(gunMoveCounter);
	}
	
	void setDownSpriteRifle(int ActiveIndex)
	{
		DownSpritesRifle[ActiveIndex].SetActive(true);					
		for (int i = 1; i < 9; i++)
			DownSpritesRifle[(ActiveIndex+i)%9].SetActive(false);
	}
	
	void setDownSpriteSpecial(int ActiveIndex)
	{
		DownSpritesSpecial[ActiveIndex].SetActive(true);					
		for (int i = 1; i < 8; i++)
			DownSpritesSpecial[(ActiveIndex+i)%8].SetActive(false);
	}
	
	void CheckGunStatus(int index)
	{
		
		if(Constants.getIsGunUnLocked(index))
		{
			ButtonquipGun.gameObject.SetActive(true);
			ButtonBuyGun.gameObject.SetActive(false);
			
		}
		else
		{
			ButtonquipGun.gameObject.SetActive(false);
			ButtonBuyGun.gameObject.SetActive(true);
			if(STATCONSTANTS.gunPurchasePriceType[gunMoveCounter]==2)
			{
				ButtonBuyGun.transform.FindChild("Coins").gameObject.SetActive(true);
				ButtonBuyGun.transform.FindChild("Cash").gameObject.SetActive(false);
			}
			else
			{
				ButtonBuyGun.transform.FindChild("Coins").gameObject.SetActive(false);
				ButtonBuyGun.transform.FindChild("Cash").gameObject.SetActive(true);
			}
		}
	}
	
	void Rifle1()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 0;
		CheckGunStatus (1);
		UpdateGunsStats(gunMoveCounter);
		setDownSpriteRifle (0);
		
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"+(gunMoveCounter+1).ToString());
	}
	
	void Rifle2()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 1;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus(2);
		setDownSpriteRifle (1);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);

		int timeLeftInSeconds = (int) (PreferenceManager.getPromoTimer() - DateTime.Now).TotalSeconds;

		if(Constants.discountedWeaponInfo != null && Constants.discountedWeaponInfo.id==gunMoveCounter+1 && timeLeftInSeconds>0)
		{
			GunPrice.text = Constants.discountedWeaponInfo.discountedbuyingAmount.ToString();
		}else
			GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();

		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"+(gunMoveCounter+1).ToString());
	}
	
	void Rifle3()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 2;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus(3);
		setDownSpriteRifle (2);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"+(gunMoveCounter+1).ToString());
	}
	
	void Rifle4()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 3;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus(4);
		setDownSpriteRifle (3);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"+(gunMoveCounter+1).ToString());
	}
	
	void Rifle5()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 4;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus(5);
		setDownSpriteRifle (4);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"+(gunMoveCounter+1).ToString());
	}
	
	void Rifle6()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 17;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteRifle (5);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"+(gunMoveCounter+1).ToString());
	}
	
	void Rifle7()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 18;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteRifle (6);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"+(gunMoveCounter+1).ToString());
	}
	
	void Rifle8()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 19;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteRifle (7);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"+(gunMoveCounter+1).ToString());
	}
	
	void Rifle9()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 24;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus(gunMoveCounter+1);
		setDownSpriteRifle (8);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"+(gunMoveCounter+1).ToString());
	}
	
	void setDownSpriteSniper(int ActiveIndex)
	{
		DownSpritesSniper[ActiveIndex].SetActive(true);					
		DownSpritesSniper[(ActiveIndex+1)%8].SetActive(false);
		DownSpritesSniper[(ActiveIndex+2)%8].SetActive(false);
		DownSpritesSniper[(ActiveIndex+3)%8].SetActive(false);
		DownSpritesSniper[(ActiveIndex+4)%8].SetActive(false);
		DownSpritesSniper[(ActiveIndex+5)%8].SetActive(false);
		DownSpritesSniper[(ActiveIndex+6)%8].SetActive(false);
		DownSpritesSniper[(ActiveIndex+7)%8].SetActive(false);
	}
	
	void Sniper1()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 0;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (1);
		setDownSpriteSniper (0);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Sniper2()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 1;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (2);
		setDownSpriteSniper (1);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Sniper3()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 2;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (3);
		setDownSpriteSniper (2);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Sniper4()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 3;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (4);
		setDownSpriteSniper (3);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Sniper5()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 12;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteSniper (4);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Sniper6()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 13;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteSniper (5);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Sniper7()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 14;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteSniper (6);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Sniper8()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 15;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteSniper (7);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Special1()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 8;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteSpecial (0);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Special2()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 9;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteSpecial (1);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Special3()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 10;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteSpecial (2);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Special4()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 11;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteSpecial (3);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Special5()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 20;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteSpecial (4);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Special6()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 21;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteSpecial (5);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Special7()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 22;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteSpecial (6);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void Special8()
	{
		MenuScript.ItemSelected();
		gunMoveCounter = 23;
		UpdateGunsStats(gunMoveCounter);
		CheckGunStatus (gunMoveCounter+1);
		setDownSpriteSpecial (7);
		GunsModel.MoveToPostion(1,false,0.0f,ChangeGun);
		GunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
	}
	
	void OnOffersSelected()
	{
	}
	
	void onPlayPressed()
	{
		gameObject.SetActive(false);
		if (OnStorePlayPressed != null)
			OnStorePlayPressed();
		if (Constants.StoreFromMenu) {
			Constants.Current_Scene = Constants.Android_Scene.LOADING;
			Application.LoadLevel ("LoadingScene");
		}
		else {
			Debug.Log("Scene name changed");
			Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
		}
	}
	
	void onBackPressed()
	{
		gameObject.SetActive(false);
		Constants.Current_Scene = Constants.Android_Scene.MENU;
		Application.LoadLevel ("Menu");
	}
	
	void OnSelectGun()
	{
		if(Constants.getIsGunUnLocked(gunMoveCounter+1))
		{
			PreferenceManager.setSelectedGun(gunMoveCounter+1);
			MenuScript.OnBackButtonPressed();
			SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"+(gunMoveCounter+1).ToString()+":Equip");
		}
		if(Constants.isComingFromTutorial)
		{
			tutorialFlow3.MoveToPostion(1,true,0.0f);
			tutorialFlow4.gameObject.SetActive(true);
			tutorialFlow4.MoveToPostion(0,false,0.3f);
			
		}
	}
	
	void onUpgradeGunPressed()
	{
		int gunCost = getNewGunUpgradePrice(gunMoveCounter+1);
		if(Constants.getPlayerCash()>=gunCost)
		{
			if(!PreferenceManager.getStoreTutorialShown() && OnGunUpgraded != null)
			{
				OnGunUpgraded();
			}
			Constants.decrementPlayerCash(gunCost);
			upgradeReloadTime(gunMoveCounter+1);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Level"+PreferenceManager.getLevelNumber().ToString()+":Upgrade:Gun"+(gunMoveCounter+1).ToString());
			updateCashCoin();
			updateReloadProgressBar(gunMoveCounter+1);
			gunFullyUpgraded(gunMoveCounter+1);
		}else {
			Constants.CashSelected=true;
		}
	}
	private string getGunSelectGAEventString()
	{
		bool GunIsGoldPurchase=STATCONSTANTS.gunPurchasePriceType[gunMoveCounter]==2;
		if(GunIsGoldPurchase)
		{
			return "GoldGun"+STATCONSTANTS.gunCashGoldPrice[gunMoveCounter];
		}else{
			return "CashGun"+STATCONSTANTS.gunCashGoldPrice[gunMoveCounter];
		}
		
	}
	
	void OnBuyGun()
	{
		bool isGoldPurchase = STATCONSTANTS.gunPurchasePriceType [gunMoveCounter] == 2;
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"+(gunMoveCounter+1).ToString()+":Buy");
			
		if(Constants.isComingFromTutorial)
		{
			tutorialFlow3.transform.FindChild("Message1").gameObject.SetActive(false);
			tutorialFlow3.transform.FindChild("Message2").gameObject.SetActive(true);
		}

		bool canPurchaseItem = false;

		if(isGoldPurchase)
		{
			canPurchaseItem = Constants.getPlayerCoins()>=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter];
		}
		else
		{
			canPurchaseItem = Constants.getPlayerCash()>=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter];
		}

		int timeLeftInSeconds = (int) (PreferenceManager.getPromoTimer() - DateTime.Now).TotalSeconds;

		if(Constants.discountedWeaponInfo != null && Constants.discountedWeaponInfo.id==gunMoveCounter+1 &&
			PreferenceManager.getPromoTimer()!=DateTime.MinValue && timeLeftInSeconds>0)
		{
			canPurchaseItem=Constants.getPlayerCoins()>=Constants.discountedWeaponInfo.discountedbuyingAmount;
			if(canPurchaseItem)
			{
				FindObjectOfType<PromoScreenScript>().OnBuyPressed_Old();
				return;
			}
		}

		if(canPurchaseItem)
		{
			
			ServerCallHandler.BuyWeapon(this,gunMoveCounter+1,(code,msg,itemID)=>
			{
				switch(code)
				{
				case ServerConstants.ResponceStatusCodes.StoreNotEnoughCash:
					MenuScript.isIAPView=true;
					SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"+(gunMoveCounter+1).ToString()+":Buy:Fail");
					Constants.CashSelected=true;
					IAPScreen.MoveToPostion(0, false, 0.0f);
					return;
				case ServerConstants.ResponceStatusCodes.StoreNotEnoughGold:
					MenuScript.isIAPView=true;
					SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"+(gunMoveCounter+1).ToString()+":Buy:Fail");
					Constants.CashSelected=false;
					IAPScreen.MoveToPostion(0, false, 0.0f);
					return;
				case ServerConstants.ResponceStatusCodes.Success:
					ButtonBuyGun.SetActive(false);
					ButtonquipGun.SetActive(true);
					Constants.setIsGunUnLocked(gunMoveCounter+1,true);
					ButtonBuyGun.SetActive(false);
					ButtonquipGun.SetActive(true);
					updateCashCoin();
					PlayGunBuySound();
					SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"+(gunMoveCounter+1).ToString()+":Buy:Success");
					break;
				}
			});
			
			
			if(Constants.getIsGunUnLocked(2)
			   && Constants.getIsGunUnLocked(3)
			   && Constants.getIsGunUnLocked(4))
			{
				PlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_SET_1");
			}
			if(Constants.getIsGunUnLocked(6)
			   && Constants.getIsGunUnLocked(7)
			   && Constants.getIsGunUnLocked(8))
			{
				PlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_SET_2");
			}
			if(Constants.getIsGunUnLocked(9)
			   && Constants.getIsGunUnLocked(10)
			   && Constants.getIsGunUnLocked(11)
			   && Constants.getIsGunUnLocked(12))
			{
				PlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_SET_3");
			}
			if(Constants.getIsGunUnLocked(2)
			   && Constants.getIsGunUnLocked(3)
			   && Constants.getIsGunUnLocked(4)
			   && Constants.getIsGunUnLocked(6)
			   && Constants.getIsGunUnLocked(7)
			   && Constants.getIsGunUnLocked(8)
			   && Constants.getIsGunUnLocked(9)
			   && Constants.getIsGunUnLocked(10)
			   && Constants.getIsGunUnLocked(11)
			   && Constants.getIsGunUnLocked(12)
			   )
			{
				PlayServicesManager.UnlockAchievement("YOUR_ACHIEVEMENT_ID_ALL_GUNS");
			}
			if(isGoldPurchase)
			{
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Level"+PreferenceManager.getLevelNumber().ToString()+
				                                               ":Buy:GoldGun:" +(gunMoveCounter+1).ToString()
				                                               +"Gun"+STATCONSTANTS.gunCashGoldPrice[gunMoveCounter]);
			}else{
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Level"+PreferenceManager.getLevelNumber().ToString()+
				                                               ":Buy:CashGun:" +(gunMoveCounter+1).ToString()
				                                               +"Gun"+STATCONSTANTS.gunCashGoldPrice[gunMoveCounter]);
			}
		}
		else
		{
			Constants.IAPEventFlowString="MainMenuScreen:PlayButtonMainMenu:TankArea:ChangeTank:Tank"
				+(gunMoveCounter+1).ToString()+":Buy";
			MenuScript.isIAPView=true;
			int itemPrice=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter];
			if(isGoldPurchase)
			{
				Constants.CashSelected=false;
				if(Constants.getPlayerCoins() +InAppHandler.Coins1 >= itemPrice)
					IAPScreen.SendMessage("Offer1Selected");
				else if(Constants.getPlayerCoins() +InAppHandler.Coins2 >= itemPrice)
					IAPScreen.SendMessage("Offer2Selected");
				else if(Constants.getPlayerCoins() +InAppHandler.Coins3 >= itemPrice)
					IAPScreen.SendMessage("Offer3Selected");
				else if(Constants.getPlayerCoins() +InAppHandler.Coins4 >= itemPrice)
					IAPScreen.SendMessage("Offer4Selected");
				else if(Constants.getPlayerCoins() +InAppHandler.Coins5 >= itemPrice)
					IAPScreen.SendMessage("Offer5Selected");
				else if(Constants.getPlayerCoins() +InAppHandler.Coins6 >= itemPrice)
					IAPScreen.SendMessage("Offer6Selected");
				else if(Constants.getPlayerCoins() +InAppHandler.Coins7 >= itemPrice)
					IAPScreen.SendMessage("Offer6aSelected");
				else
				{
					MenuScript.isIAPView=true;
					Constants.CashSelected=false;
					IAPScreen.MoveToPostion(0, false, 0.0f);
				}

				
			}else{
				Constants.CashSelected=true;
				if(Constants.getPlayerCash() + InAppHandler.Cash1 >= itemPrice)
					IAPScreen.SendMessage("Offer7Selected");
				else if(Constants.getPlayerCash() + InAppHandler.Cash2 >= itemPrice)
					IAPScreen.SendMessage("Offer8Selected");
				else if(Constants.getPlayerCash() + InAppHandler.Cash3 >= itemPrice)
					IAPScreen.SendMessage("Offer9Selected");
				else if(Constants.getPlayerCash() + InAppHandler.Cash4 >= itemPrice)
					IAPScreen.SendMessage("Offer10Selected");
				else if(Constants.getPlayerCash() + InAppHandler.Cash5 >= itemPrice)
					IAPScreen.SendMessage("Offer11Selected");
				else if(Constants.getPlayerCash() + InAppHandler.Cash6 >= itemPrice)
					IAPScreen.SendMessage("Offer12Selected");
				else if(Constants.getPlayerCash() + InAppHandler.Cash7 >= itemPrice)
					IAPScreen.SendMessage("Offer12aSelected");
				else
				{
					MenuScript.isIAPView=true;
					Constants.CashSelected=true;
					IAPScreen.MoveToPostion(0, false, 0.0f);
				}
			}

			InAppHandler.InAppCanceled -= inAppCanceled;
			inAppCanceled = delegate {
				IAPScreen.MoveToPostion(0, false, 0.0f,()=>
				{
					if(isGoldPurchase)
					{
						IAPScreen.SendMessage("onGetCoins");
					}else{
						IAPScreen.SendMessage("onGetCash");
					}
				});
			};
			InAppHandler.InAppCanceled += inAppCanceled;
		}
		
	}
	
	public AudioSource gunBuySound;
	public ItemUpgradePanel UpgradePanel;
	public void PlayGunBuySound()
	{
		Methods.playSound(gunBuySound);
	}
	
	public void ShowInAppPanel(bool gold)
	{
		MenuScript.isIAPView=true;
		if(gold)
		{
			Constants.CashSelected=false;
		}else{
			Constants.CashSelected=true;
		}
		IAPScreen.MoveToPostion(0, false, 0.0f,()=>
		                        {
			if(gold)
			{
				IAPScreen.SendMessage("onGetCoins");
			}else{
				IAPScreen.SendMessage("onGetCash");
			}
		});
	}

	public void updateCashCoin()
	{
		int coin = Constants.getPlayerCoins();
		int cash = Constants.getPlayerCash();
		
		if(coin< 0 )
			Constants.setPlayerCoins(0);
		if(cash< 0)
			Constants.setPlayerCash(0);
		
		Constants.AnimateText(this,txtPlayerCoins,Convert.ToInt32(txtPlayerCoins.text),Constants.getPlayerCoins(),1f);
		Constants.AnimateText(this,txtPlayerCash,Convert.ToInt32(txtPlayerCash.text),Constants.getPlayerCash(),1f);
	}
	
	public void updateHealthShieldText()
	{
		
	}
	
	public void checkGunsUnlocked()
	{
		if(Constants.getIsGunUnLocked(gunMoveCounter+1))
		{
			lockSprite.SetActive(false);
			GunBuyPanel.SetActive(false);
			GunUpgradePanel.SetActive(true);
		}
		else
		{
			txtGunPrice.text=STATCONSTANTS.gunCashGoldPrice[gunMoveCounter].ToString();
			lockSprite.SetActive(true);
			GunBuyPanel.SetActive(true);
			GunUpgradePanel.SetActive(false);
		}
		if((gunMoveCounter+1)==PreferenceManager.getSelectedGun())
		{
			selectedSprite.SetActive(true);
		}
		else
		{
			selectedSprite.SetActive(false);
		}
		updateReloadProgressBar(gunMoveCounter+1);
	}
	
	public int getHealthCost()
	{
		return 700+(((PreferenceManager.getPlayeHealth()-100)/10)*700);
	}
	
	public int getInvulCost()
	{
		
		return (11+((PreferenceManager.getInvisiabilityLevel())*getPowerCoinStep(PreferenceManager.getInvisiabilityLevel())));
	}
	
	private int getPowerCoinStep(int powerLevel)
	{
		if(powerLevel>=12)
		{
			return 4;
		}
		else if(powerLevel>=6)
		{
			return 3;
		}
		else
			return 2;
	}
	
	public float getReloadTime(int id)
	{
		return 1f;
	}
	
	public void upgradeReloadTime(int id)
	{
	}
	
	public void updateReloadProgressBar(int id)
	{
		float minReload = STATCONSTANTS.GunMinReloadTime[id-1];
		float maxReload = STATCONSTANTS.GunMaxReloadTime[id-1];
		float val = 1.0f - (minReload-getReloadTime(id))/(minReload-maxReload);
		gunUpgradeBarSprite.transform.localScale=new Vector3(val,1.0f,1.0f);
		Debug.Log("Upgrade price : "+getReloadTime(id));
		txtGunUpgradeCost.text=getNewGunUpgradePrice(id).ToString();
	}
	
	public int getGunUpgradePrice(int id)
	{
		return (int)(STATCONSTANTS.GunRateBasePrice[id-1]+(STATCONSTANTS.GunMaxReloadTime[id-1]-getReloadTime(id))*STATCONSTANTS.GunRatePriceStep[id-1]);
	}
	
	public int getNewGunUpgradePrice(int id)
	{
		float Max=STATCONSTANTS.GunMaxReloadTime[id-1];
		float Min=STATCONSTANTS.GunMinReloadTime[id-1];
		float current=getReloadTime(id);
		float percentReduction=100f*Methods.getPercentage(Min,Max,current);
		float price=Mathf.Ceil(STATCONSTANTS.GunRateBasePrice[id-1]+percentReduction*STATCONSTANTS.GunRatePriceStep[id-1]);
		return Convert.ToInt32(price);
		
	}
	
	private void gunFullyUpgraded(int id)
	{
		if(getReloadTime(id)<=STATCONSTANTS.GunMinReloadTime[id-1])
			GunUpgradePanel.SetActive(false);
	}
}
