/*
 * Store screen that shows the player's coin and cash totals, switches between the coin and cash
 * pack panels and starts purchases from its offer buttons. While enabled it listens to
 * InAppHandler: a purchase reloads the totals from Constants, and a true ad status sets
 * PreferenceManager.AdsRemoved. Constants.CashSelected remembers which panel was shown, so the
 * same panel comes back the next time the screen is enabled.
 */
using UnityEngine;

public class InAppScreenHandler : MonoBehaviour {

	public TextMesh coinCurrency;
	public TextMesh cashCurrency;
	public GameObject CoinsPanel;
	public GameObject CashPanel;


	// Use this for initialization
	void Start () {
		reloadCash();
	}

	void OnEnable()
	{
		Debug.Log (Constants.CashSelected);
		if (Constants.CashSelected) {
			CashPanel.SetActive(true);
			CoinsPanel.SetActive(false);
		} else {
			CoinsPanel.SetActive(true);
			CashPanel.SetActive(false);
		}
		// Slides the screen to local y 20 over one second each time it is enabled; OnClosePressed
		// moves it to 500.
		LeanTween.moveLocalY(gameObject,20,1f).setEase(LeanTweenType.easeInBack);
		InAppHandler.AdStatusRecieved += AdStatus;
		// Added after InAppHandler's own CashPurchased handler, so Constants already holds the new
		// totals when updateCash reads them.
		InAppHandler.CashPurchased += updateCash;
	}
	void OnDisable()
	{
		InAppHandler.AdStatusRecieved -= AdStatus;
		InAppHandler.CashPurchased -= updateCash;
	}

	void updateCash(int c)
	{
		print("Coins bought"+c);
		reloadCash();
	}

	void reloadCash()
	{
		// Adding the ints to string.Empty turns them into text; Start shows the totals once, and
		// updateCash shows them again after each purchase.
		coinCurrency.text=string.Empty+Constants.getPlayerCoins();
		cashCurrency.text=string.Empty+Constants.getPlayerCash();
	}
	void AdStatus(bool status)
	{
		print ("Ad Status = "+status);
		if (status) {
			PreferenceManager.AdsRemoved=true;
		}
	}
	
	#region Offer Buttons

	/// <summary>
	/// The analytics event is logged right after the purchase request, whether or not the purchase
	/// later succeeds.
	/// </summary>
	void Offer1Selected()
	{
		InAppHandler.Purchase_Coins1();
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Level"+PreferenceManager.getLevelNumber()+":Store:Coins25");
	}
	void Offer2Selected()
	{
		InAppHandler.Purchase_Coins2();
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Level"+PreferenceManager.getLevelNumber()+":Store:Coins75");
	}
	void Offer3Selected()
	{
		InAppHandler.Purchase_Coins3();
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Level"+PreferenceManager.getLevelNumber()+":Store:Coins150");
	}
	void Offer4Selected()
	{
		InAppHandler.Purchase_Coins4();
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Level"+PreferenceManager.getLevelNumber()+":Store:Coins275");
	}

	void Offer5Selected()
	{
		InAppHandler.Purchase_Coins5();
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Level"+PreferenceManager.getLevelNumber()+":Store:Cash50000");
	}

	void Offer6Selected() { InAppHandler.Purchase_Coins6(); }
	void Offer6aSelected() { InAppHandler.Purchase_Coins7(); }
	void Offer7Selected() { InAppHandler.Purchase_Cash1(); }
	void Offer8Selected() { InAppHandler.Purchase_Cash2(); }
	void Offer9Selected() { InAppHandler.Purchase_Cash3(); }
	void Offer10Selected() { InAppHandler.Purchase_Cash4(); }
	void Offer11Selected() { InAppHandler.Purchase_Cash5(); }
	void Offer12Selected() { InAppHandler.Purchase_Cash6(); }
	void Offer12aSelected() { InAppHandler.Purchase_Cash7(); }
	#endregion

	// The packs screen on coins or on cash; the NoGa forms log no analytics event.
	void onGetCoins()
	{
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(Constants.IAPEventFlowString+":Coins");
		onGetCoinsNoGa();
	}
	void onGetCash()
	{
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(Constants.IAPEventFlowString+":Cash");
		onGetCashNoGa();
	}
	void onGetCoinsNoGa() { ShowPanel(false); }
	void onGetCashNoGa() { ShowPanel(true); }
	void ShowPanel(bool cash)
	{
		Constants.CashSelected = cash;
		CashPanel.SetActive(cash);
		CoinsPanel.SetActive(!cash);
	}


	public void OnClosePressed()
	{
		LeanTween.moveLocalY(gameObject,500,1f).setEase(LeanTweenType.easeSpring);
	
	}

	
	
}
