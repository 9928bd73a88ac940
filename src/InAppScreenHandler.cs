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
		LeanTween.moveLocalY(gameObject,20,1f).setEase(LeanTweenType.easeInBack);
		InAppHandler.AdStatusRecieved += AdStatus;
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

	void Offer1Selected()
	{
		InAppHandler.Purchase_Cash1();
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Level"+PreferenceManager.getLevelNumber()+":Store:Coins25");
	}
	void Offer2Selected()
	{
		InAppHandler.Purchase_Cash2();
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Level"+PreferenceManager.getLevelNumber()+":Store:Coins75");
	}
	void Offer3Selected()
	{
		InAppHandler.Purchase_Cash3();
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Level"+PreferenceManager.getLevelNumber()+":Store:Coins150");
	}
	void Offer4Selected()
	{
		InAppHandler.Purchase_Cash4();
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Level"+PreferenceManager.getLevelNumber()+":Store:Coins275");
	}

	void Offer5Selected()
	{
		InAppHandler.Purchase_Cash5();
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Level"+PreferenceManager.getLevelNumber()+":Store:Cash50000");
	}
	#endregion


	public void OnClosePressed()
	{
		LeanTween.moveLocalY(gameObject,500,1f).setEase(LeanTweenType.easeSpring);
		gameObject.SetActive( false );
	
	}

	
	
}
