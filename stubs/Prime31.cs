// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB, GoogleIABManager): billing answers unpaid.
// Each call is logged and answered a frame later through the plug-in's GoogleIABManager object, as the store's
// dialogs and service calls answer: every purchase fails as not paid and the inventory holds what is owned, which
// is nothing unless a test's own call to GoogleIABManager.ReportPurchase reports a purchase (owned until consumed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public static class Utils
    {
        public static void logObject(object obj)
        {
            var list = obj as IEnumerable;
            Debug.Log(list == null || obj is string ? obj : "[" + string.Join(", ", list.Cast<object>()) + "]");
        }
    }
}

public class GooglePurchase
{
    public string productId, orderId, originalJson, signature;
    public override string ToString() { return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId; }
}

public class GoogleSkuInfo
{
}

public static class GoogleIAB
{
    public static void init(string publicKey)
    {
        Debug.Log("GoogleIAB.init");
        GoogleIABManager.Answer(m => m.BillingSupported());
    }

    public static void queryInventory(string[] skus)
    {
        Debug.Log("GoogleIAB.queryInventory " + string.Join(" ", skus));
        GoogleIABManager.Answer(m => m.Inventory(skus));
    }

    public static void purchaseProduct(string sku)
    {
        Debug.Log("GoogleIAB.purchaseProduct " + sku);
        GoogleIABManager.Answer(m => m.NotPaid(sku));
    }

    public static void consumeProduct(string sku)
    {
        Debug.Log("GoogleIAB.consumeProduct " + sku);
        GoogleIABManager.Answer(m => m.Consume(sku));
    }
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

    static GoogleIABManager manager;
    readonly Queue<Action<GoogleIABManager>> answers = new Queue<Action<GoogleIABManager>>();
    readonly List<GooglePurchase> owned = new List<GooglePurchase>();

    // The plug-in's object, made on first use and kept across scenes (made anew when the game starts afresh).
    static GoogleIABManager Manager()
    {
        if (!manager || !manager.gameObject)
        {
            var go = new GameObject("GoogleIABManager");
            DontDestroyOnLoad(go);
            manager = go.AddComponent<GoogleIABManager>();
        }
        return manager;
    }

    internal static void Answer(Action<GoogleIABManager> answer) { Manager().answers.Enqueue(answer); }

    void Update()
    {
        for (int n = answers.Count; n > 0; n--) answers.Dequeue()(this);
    }

    internal void BillingSupported() { billingSupportedEvent(); }

    internal void Inventory(string[] skus)
    {
        queryInventorySucceededEvent(owned.Where(p => skus.Contains(p.productId)).ToList(), new List<GoogleSkuInfo>());
    }

    internal void NotPaid(string sku) { purchaseFailedEvent("Purchase failed: " + sku + " was not paid", 1); }

    internal void Consume(string sku)
    {
        GooglePurchase purchase = owned.FirstOrDefault(p => p.productId == sku);
        if (purchase == null)
        {
            consumePurchaseFailedEvent(sku + " is not owned");
            return;
        }
        owned.Remove(purchase);
        consumePurchaseSucceededEvent(purchase);
    }

    /// <summary>For tests only: the store reports a completed purchase awaiting verification; it stays owned until consumed.</summary>
    public static void ReportPurchase(GooglePurchase purchase)
    {
        Manager().owned.Add(purchase);
        purchaseCompleteAwaitingVerificationEvent(purchase.originalJson, purchase.signature);
    }
}
