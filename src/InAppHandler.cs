/*
 * Runs in-app billing through the Prime31 GoogleIAB plugin and turns server-verified purchases
 * into gold or cash. The component stays alive across scenes, starts billing once and listens to
 * the plugin's events while it is enabled. Static Purchase_ methods record the chosen product in
 * packageId and ask the store to buy it. Each purchase awaiting verification, and each owned item
 * an inventory query returns, is sent to the server. Only a Success answer reaches
 * updateDataOnInAppSuccess, which consumes the product, credits its amount through
 * ServerPreference and raises CashPurchased. Static events let screens follow ad status, purchases
 * and cancels without holding a reference to this component.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class InAppHandler : MonoBehaviour {

	/// <summary>
	/// Bought through Purchase_AdRemoval, but none of the queryInventory calls in this class lists
	/// it.
	/// </summary>
	public const string InAppID_AdRemoval = "tsb.noads";

	/// <summary>
	/// Each coin ID pairs with the Coins amount of the same number, and updateDataOnInAppSuccess
	/// keeps that pairing, e.g. cmr.0003 credits Coins3 = 80 gold.
	/// </summary>
	public const string InAppID_Coins1 = "cmr.0001";
	public const string InAppID_Coins2 = "cmr.0002";
	public const string InAppID_Coins3 = "cmr.0003";
	public const string InAppID_Coins4 = "cmr.0004";
	public const string InAppID_Coins5 = "cmr.0005";
	public const string InAppID_Coins6 = "cmr.0006";
	public const string InAppID_Coins7 = "cmr.0007";

	/// <summary>
	/// Cash IDs continue the numbering from cmr.0008, which pairs with Cash1 = 3750 cash.
	/// </summary>
	public const string InAppID_Cash1 = "cmr.0008";
	public const string InAppID_Cash2 = "cmr.0009";
	public const string InAppID_Cash3 = "cmr.0010";
	public const string InAppID_Cash4 = "cmr.0011";
	public const string InAppID_Cash5 = "cmr.0012";
	public const string InAppID_Cash6 = "cmr.0013";
	public const string InAppID_Cash7 = "cmr.0014";


	// Start coin values
	public const int Coins1 = 15;
	public const int Coins2 = 30;
	public const int Coins3 = 80;
	public const int Coins4 = 165;
	public const int Coins5 = 250;
	public const int Coins6 = 520;
	public const int Coins7 = 900;
	// End Coin values

	// Start Cash Values
	public const int Cash1 = 3750;
	/// <summary>
	/// Each cash amount is 250 times the coin amount of the same number, e.g. 15 × 250 = 3750 and
	/// 900 × 250 = 225000.
	/// </summary>
	public const int Cash2 = 7500;
	public const int Cash3 = 20000;
	public const int Cash4 = 41250;
	public const int Cash5 = 62500;
	public const int Cash6 = 130000;
	public const int Cash7 = 225000;

	/// <summary>
	/// Set to true once the plugin reports that billing is supported.
	/// </summary>
	public static bool ShouldQueryInventory = false;

	/// <summary>
	/// Static, so it outlives scene changes; updateDataOnInAppSuccess and the iOS ad-removal branch
	/// set it, and while it is false a finished inventory query raises AdStatusRecieved(false).
	/// </summary>
	public static bool areAdsDisabled = false;
	/// <summary>
	/// Static, so GoogleIAB.init runs once per process even if a second handler starts.
	/// </summary>
	static bool initialized = false;
	/// <summary>
	/// The product most recently requested by a Purchase_ method, written before the store call.
	/// </summary>
	public static string packageId;

	bool doneInit = false;
	bool shownOnce = false;

	/// <summary>
	/// Every event that starts with a handler never throws on null when nothing else has
	/// subscribed.
	/// </summary>
	public static event System.Action<bool> AdStatusRecieved = a => { };
	/// <summary>
	/// This built-in handler runs first on each raise and copies gold and cash from
	/// ServerPreference into Constants, so handlers added later already read the new totals.
	/// </summary>
	public static event System.Action<int> CashPurchased = a => { Constants.setPlayerCoins(ServerPreference.GetGold()); Constants.setPlayerCash(ServerPreference.GetCash()); };
	public static event System.Action ContinuePurchased;
	public static event System.Action AirstrikePurchased;
	public static event System.Action InAppCanceled = delegate {};
	public static event System.Action InAppCompleted = delegate {};
    
   

	// Use this for initialization
	void Start () {
		// Keeps this component, and with it the plugin subscriptions, alive across scene loads.
		GameObject.DontDestroyOnLoad(this);
		initialize ();
	}

	/// <summary>
	/// Public and static, so other code can start billing before Start runs; a repeat call only
	/// logs.
	/// </summary>
	public static void initialize()
	{
		if (!initialized) {
					string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
					GoogleIAB.init( publicKey);
					initialized = true;
				} else {
					Debug.Log("InApp Already initialized.");
				}
	}


	void OnEnable()
	{
		// The plugin callbacks reach this component only between OnEnable and OnDisable, and each
		// += has a matching -= so that re-enabling does not deliver events twice.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	void AdStatus(bool status)
	{
		print ("Ad Status = "+status);
	}

	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	void OnDestroy()
	{
	}


	void itemDataRequestFailedEvent()
	{
		Debug.Log( "itemDataRequestFailedEvent" );
	}


	void purchaseUpdatesRequestFailedEvent()
	{
		Debug.Log( "purchaseUpdatesRequestFailedEvent" );
	}




	void onSdkAvailableEvent( bool isTestMode )
	{
		Debug.Log("onSdkAvailableEvent. isTestMode: " + isTestMode);
	}


	void onGetUserIdResponseEvent( string userId )
	{
		Debug.Log("onGetUserIdResponseEvent: " + userId);
	}

	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
		// The first inventory query starts as soon as billing is supported, so purchases still
		// owned are verified and credited at start-up.
		ShouldQueryInventory = true;
		GoogleIAB.queryInventory( new string[] { InAppID_Coins1, InAppID_Coins2, InAppID_Coins3, InAppID_Coins4,
			InAppID_Coins5, InAppID_Coins6, InAppID_Coins7, 
			InAppID_Cash1, InAppID_Cash2, InAppID_Cash3, InAppID_Cash4, InAppID_Cash5, InAppID_Cash6, InAppID_Cash7 } );
	}


	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
	}

	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent: " + purchase );
	}

	/// <summary>
	/// Each purchase the store still reports as owned goes to the server again, and a Success
	/// answer credits and consumes it just like a new purchase.
	/// </summary>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Utils.logObject( purchases );
		Utils.logObject( skus );

		for (int i = 0; i < purchases.Count; i++) {

			GooglePurchase currPurchase = purchases [i];
            verifyReceiptForAndroid(currPurchase.originalJson, currPurchase.signature);
        }

        // Reports ads as shown when no ad removal has been recorded yet.
        if (!areAdsDisabled)
        {
            AdStatusRecieved(false);
        }
	}

	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
	}

	/// <summary>
	/// Crediting starts here rather than in purchaseSucceededEvent, which only logs.
	/// </summary>
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
		verifyReceiptForAndroid (purchaseData, signature);
	}

	/// <summary>
	/// Which product gets credited is chosen by the sku the server callback returns, not by
	/// packageId, so restored purchases and new ones take the same path; any code other than
	/// Success only logs, and the product is not consumed.
	/// </summary>
	public void verifyReceiptForAndroid(string purchaseData,string signature)
	{
		Debug.Log( "verifyReceiptForAndroid. purchaseData: " + purchaseData + ", signature: " + signature );
		ServerCallHandler.VerifyInappPurchase (this, purchaseData, signature, (ServerConstants.ResponceStatusCodes code, string msg, string sku) => {
			switch(code)
			{
			case ServerConstants.ResponceStatusCodes.Success:
				ServerCallHandler.PrintMessageInLog("Verification Success: "+msg);
				Debug.Log("Purchase successful with Product_id: "+sku);
				updateDataOnInAppSuccess(sku);

				break;
				default:
				Debug.Log("Purchase Failed  with Product_id: "+sku);
				ServerCallHandler.PrintMessageInLog("Verification Failed: "+msg);
				break;
				
			}
			
		});
	}

	/// <summary>
	/// Matches the verified SKU against the product IDs. For a coin or cash pack it asks the store
	/// to consume the product, adds the amount through ServerPreference and raises CashPurchased
	/// with it, e.g. cmr.0010 adds Cash3 = 20000 cash. A SKU that matches no ID is credited
	/// nothing.
	/// </summary>
	void updateDataOnInAppSuccess(string purchase)
	{
		string level=PreferenceManager.getLevelNumber().ToString();
		Debug.Log("purchaseSucceededEvent: " + purchase);
		AdStatusRecieved(true);
		areAdsDisabled=true;
			if( purchase.Equals( InAppID_AdRemoval ) ) {
				AdStatusRecieved( true);
				areAdsDisabled=true;

			}else if(purchase.Equals(InAppID_Coins1))
			{
				GoogleIAB.consumeProduct( InAppID_Coins1 );
				// Crediting does not wait for the consume request; its result arrives later
				// through consumePurchaseSucceededEvent or consumePurchaseFailedEvent, which only
				// log.
				ServerPreference.AddGold(Coins1);
				CashPurchased (Coins1);
			}else if(purchase.Equals(InAppID_Coins2))
			{
				GoogleIAB.consumeProduct( InAppID_Coins2 );
				ServerPreference.AddGold(Coins2);
				CashPurchased(Coins2);
			}else if(purchase.Equals(InAppID_Coins3))
			{
				GoogleIAB.consumeProduct( InAppID_Coins3 );
				ServerPreference.AddGold(Coins3);
				CashPurchased(Coins3);
			}else if(purchase.Equals(InAppID_Coins4))
			{
				GoogleIAB.consumeProduct( InAppID_Coins4 );
				ServerPreference.AddGold(Coins4);
				CashPurchased(Coins4);
			}else if(purchase.Equals(InAppID_Coins5))
			{
				GoogleIAB.consumeProduct( InAppID_Coins5 );
				ServerPreference.AddGold(Coins5);
				CashPurchased(Coins5);

			}
			else if(purchase.Equals(InAppID_Coins6))
			{
				GoogleIAB.consumeProduct( InAppID_Coins6 );
				ServerPreference.AddGold(Coins6);
				CashPurchased(Coins6);

			}
			else if(purchase.Equals(InAppID_Coins7))
			{
				GoogleIAB.consumeProduct( InAppID_Coins7 );
				ServerPreference.AddGold(Coins7);
				CashPurchased(Coins7);
			}else if(purchase.Equals(InAppID_Cash1))
			{
				GoogleIAB.consumeProduct( InAppID_Cash1 );
				ServerPreference.AddCash(Cash1);
				CashPurchased(Cash1);
			}else if(purchase.Equals(InAppID_Cash2))
			{
				GoogleIAB.consumeProduct( InAppID_Cash2 );
				ServerPreference.AddCash(Cash2);
				CashPurchased(Cash2);
			}else if(purchase.Equals(InAppID_Cash3))
			{
				GoogleIAB.consumeProduct( InAppID_Cash3 );
				ServerPreference.AddCash(Cash3);
				CashPurchased(Cash3);
			}else if(purchase.Equals(InAppID_Cash4))
			{
				GoogleIAB.consumeProduct( InAppID_Cash4 );
				ServerPreference.AddCash(Cash4);
				CashPurchased(Cash4);

			}else if(purchase.Equals(InAppID_Cash5))
			{
				GoogleIAB.consumeProduct( InAppID_Cash5 );
				ServerPreference.AddCash(Cash5);
				CashPurchased(Cash5);

			}
			else if(purchase.Equals(InAppID_Cash6))
			{
				GoogleIAB.consumeProduct( InAppID_Cash6 );
				ServerPreference.AddCash(Cash6);
				CashPurchased(Cash6);

			}
			else if(purchase.Equals(InAppID_Cash7))
			{
				GoogleIAB.consumeProduct( InAppID_Cash7 );
				ServerPreference.AddCash(Cash7);
				CashPurchased(Cash7);
			}

	}
	/// <summary>
	/// An "Item Already Owned" error means the store still holds the product unconsumed, so a fresh
	/// inventory query sends it back through verification and crediting; any other error counts as
	/// a cancel.
	/// </summary>
	void purchaseFailedEvent( string error, int status )
	{
		Debug.Log( "purchaseFailedEvent: " + error );

		if (error.Contains ("Item Already Owned")) {
			Debug.Log("Item Already Owned, now querying");
			GoogleIAB.queryInventory( new string[] { 
					InAppID_Coins1,								
					InAppID_Coins2,
					InAppID_Coins3,
					InAppID_Coins4,
					InAppID_Coins5,
					InAppID_Coins6,
					InAppID_Coins7,
					InAppID_Cash1,
					InAppID_Cash2,
					InAppID_Cash3,
					InAppID_Cash4,
					InAppID_Cash5,
					InAppID_Cash6,
					InAppID_Cash7
				} );
		} else {
			InAppCanceled();
			// Replacing the invocation list with an empty delegate means each subscriber hears
			// only the first cancel and must subscribe again before the next purchase.
			InAppCanceled=delegate {};
		}
	}

	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
	}


	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}

	public static void Purchase_AdRemoval()
	{
		packageId=InAppID_AdRemoval;
		Debug.Log("Purchasing ad removal");
		{
			GoogleIAB.purchaseProduct( InAppID_AdRemoval);
		}
	}



	/// <summary>
	/// Each Purchase_ method returns right after starting the store flow; the outcome comes back
	/// later through the plugin events handled above.
	/// </summary>
	public static void Purchase_Cash1()
	{
		packageId=InAppID_Cash1;
		GoogleIAB.purchaseProduct( InAppID_Cash1 );
	}

	public static void Purchase_Cash2()
	{
		packageId=InAppID_Cash2;
		GoogleIAB.purchaseProduct( InAppID_Cash2);
	}
	
	public static void Purchase_Cash3()
	{

		packageId=InAppID_Cash3;
		GoogleIAB.purchaseProduct( InAppID_Cash3);
	}
	
	public static void Purchase_Cash4()
	{
		packageId=InAppID_Cash4;
		GoogleIAB.purchaseProduct( InAppID_Cash4);
	}
	
	public static void Purchase_Cash5()
	{
		packageId=InAppID_Cash5;
		GoogleIAB.purchaseProduct( InAppID_Cash5);
	}
	
	public static void Purchase_Cash6()
	{

		packageId=InAppID_Cash6;
		GoogleIAB.purchaseProduct( InAppID_Cash6);
	}

	public static void Purchase_Cash7()
	{

		packageId=InAppID_Cash7;
		GoogleIAB.purchaseProduct( InAppID_Cash7);
	}


	public static void Purchase_Coins1()
	{
		packageId=InAppID_Coins1;
		GoogleIAB.purchaseProduct( InAppID_Coins1);
	}
	
	public static void Purchase_Coins2()
	{
		packageId=InAppID_Coins2;
		GoogleIAB.purchaseProduct( InAppID_Coins2);
	}
	
	public static void Purchase_Coins3()
	{

		packageId=InAppID_Coins3;
		GoogleIAB.purchaseProduct( InAppID_Coins3);
	}
	
	public static void Purchase_Coins4()
	{
		packageId=InAppID_Coins4;
		GoogleIAB.purchaseProduct( InAppID_Coins4);
	}
	
	public static void Purchase_Coins5()
	{

		packageId=InAppID_Coins5;
		GoogleIAB.purchaseProduct( InAppID_Coins5);
	}
	
	public static void Purchase_Coins6()
	{

		packageId=InAppID_Coins6;
		GoogleIAB.purchaseProduct( InAppID_Coins6);
	}
	
	public static void Purchase_Coins7()
	{
		packageId=InAppID_Coins7;
		GoogleIAB.purchaseProduct( InAppID_Coins7);
	}



	/// <summary>
	/// Runs the same query as billing start-up, so each owned item goes through
	/// queryInventorySucceededEvent to verification and crediting.
	/// </summary>
	public static void RestorePurchases()
	{
		GoogleIAB.queryInventory( new string[] { 
										InAppID_Coins1,								
										InAppID_Coins2,
										InAppID_Coins3,
										InAppID_Coins4,
										InAppID_Coins5,
										InAppID_Coins6,										
										InAppID_Coins7,										
										InAppID_Cash1,
										InAppID_Cash2,
										InAppID_Cash3,
										InAppID_Cash4,

										InAppID_Cash5,
										InAppID_Cash6,										
										InAppID_Cash7,
									} );
	}




	/// <summary>
	/// Raises the same events as the Android path but calls neither the server nor
	/// ServerPreference; it handles ad removal, Coins1–4 and Cash1–4, and any other ID is ignored.
	/// </summary>
	void purchaseSuccessfulEvent_iOS(string productID)
	{
		Debug.Log("*****purchaseSuccessfulEvent: " + productID);
		if(productID.Equals(InAppID_AdRemoval))
		{
			AdStatusRecieved (true);
			areAdsDisabled = true;
		}else
		if(productID.Equals(InAppID_Coins1))
		{
			CashPurchased(Coins1);
		}
		else if(productID.Equals(InAppID_Coins2))
		{
			CashPurchased(Coins2);
		}
		else if(productID.Equals(InAppID_Coins3))
		{
			CashPurchased(Coins3);
		}
		else if(productID.Equals(InAppID_Coins4))
		{
			CashPurchased(Coins4);
		}
		else if(productID.Equals(InAppID_Cash1))
		{
			CashPurchased(Cash1);
		}
		else if(productID.Equals(InAppID_Cash2))
		{
			CashPurchased(Cash2);
		}
		else if(productID.Equals(InAppID_Cash3))
		{
			CashPurchased(Cash3);
		}
		else if(productID.Equals(InAppID_Cash4))
		{
			CashPurchased(Cash4);
		}

	}
	void purchaseFailureEvent_iOS(string productID)
	{
		Debug.Log("IOS: ******Store purchase fail");
	}
}
