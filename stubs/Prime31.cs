// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB, GoogleIABManager): billing answers unpaid.
// Nothing is owned and every purchase fails; only a test's own call to GoogleIABManager.ReportPurchase reports one.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object obj) { Debug.Log(obj); }
    }
}

public class GooglePurchase
{
    public string productId, orderId, originalJson, signature;
    public override string ToString() { return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId; }
}

public class GoogleSkuInfo
{
    public string productId, price, title;
}

public static class GoogleIAB
{
    public static void init(string publicKey)
    {
        Debug.Log("GoogleIAB.init");
        GoogleIABManager.Raise(GoogleIABManager.Event.BillingSupported);
    }

    public static void queryInventory(string[] skus)
    {
        GoogleIABManager.Raise(GoogleIABManager.Event.NothingOwned);
    }

    public static void purchaseProduct(string sku)
    {
        Debug.Log("GoogleIAB.purchaseProduct " + sku);
        GoogleIABManager.Raise(GoogleIABManager.Event.PurchaseFailed, sku);
    }

    public static void consumeProduct(string sku) { Debug.Log("GoogleIAB.consumeProduct " + sku); }
}

public class GoogleIABManager : MonoBehaviour
{
    public static event Action billingSupportedEvent = delegate { };
    public static event Action<string> billingNotSupportedEvent = delegate { };
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent = delegate { };
    public static event Action<string> queryInventoryFailedEvent = delegate { };
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent = delegate { };
    public static event Action<GooglePurchase> purchaseSucceededEvent = delegate { };
    public static event Action<string, int> purchaseFailedEvent = delegate { };
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent = delegate { };
    public static event Action<string> consumePurchaseFailedEvent = delegate { };

    internal enum Event { BillingSupported, NothingOwned, PurchaseFailed }

    internal static void Raise(Event e, string sku = null)
    {
        if (e == Event.BillingSupported) billingSupportedEvent();
        else if (e == Event.NothingOwned) queryInventorySucceededEvent(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
        else purchaseFailedEvent("Purchase failed: billing is not available (" + sku + ")", 3);
    }

    /// <summary>For tests only: the store reports a completed purchase awaiting verification.</summary>
    public static void ReportPurchase(string purchaseData, string signature)
    {
        purchaseCompleteAwaitingVerificationEvent(purchaseData, signature);
    }
}
