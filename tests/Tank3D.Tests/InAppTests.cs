/*
 * Checks the in-app store against the game's billing and ad calls, which show up as console log
 * lines. Log captures what the game writes while an action runs. Report feeds a purchase to the
 * billing manager as the store would deliver it. Tests then read the screens, the saved gold and
 * cash, and what a restore reports as still owned.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class InAppTests
{
    /// <summary>
    /// Looked up again on each use, so it always finds the IAP screen of the menu currently loaded.
    /// </summary>
    static InAppScreenHandler Packs { get { return Game.Get<InAppScreenHandler>("IAPScreen"); } }

    /// <summary>What the game logs while act runs.</summary>
    internal static string Log(Action act)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // The console is restored in finally, so an exception in act cannot leave later output
        // captured.
        try { act(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    static void WaitForLog(string text) { Assert.Contains(text, Log(() => Game.Wait(1))); }

    /// <summary>Billing reports a purchase of sku, as Google Play's purchase data and signature.</summary>
    static void Report(string sku, int state = 0, string signature = "c2lnbmF0dXJl")
    {
        // The server is started before each report so the purchase can be verified.
        GameServer.Start();
        // The JSON carries the same order and product as the fields. Its purchaseState is 0 unless
        // a test passes another.
        GoogleIABManager.ReportPurchase(new GooglePurchase
        {
            productId = sku, orderId = "GPA.1-" + sku, signature = signature,
            originalJson = "{\"orderId\":\"GPA.1-" + sku + "\",\"productId\":\"" + sku + "\",\"purchaseState\":" + state + "}"
        });
    }

    [Fact]
    public void PacksScreenOpensOnCoinsOrCash()
    {
        var menu = Game.Menu();
        Game.Press("MainMenu", "OnAdCoinsPressed");
        Game.Wait(1);
        Game.Press("IAPScreen", "OnClosePressed");
        Game.Wait(1);
        // Closing the coins screen slides it off, and opening it for cash shows the cash panel
        // alone.
        Assert.False(Game.Shown(menu.IAPScreen));
        Game.Press("MainMenu", "OnAdCashPressed");
        Game.Wait(1);
        Assert.True(Game.Shown(menu.IAPScreen));
        Assert.True(Packs.CashPanel.activeSelf);
        Assert.False(Packs.CoinsPanel.activeSelf);

        Game.Press("IAPScreen", "onGetCoinsNoGa");
        // Switching to coins clears the cash flag and swaps the panels.
        Assert.False(Constants.CashSelected);
        Assert.True(Packs.CoinsPanel.activeSelf);
        Assert.False(Packs.CashPanel.activeSelf);
    }

    [Fact]
    public void OffersBuyTheStoresPacks()
    {
        Game.Menu();
        string[] offers = { "1", "2", "3", "4", "5", "6", "6a", "7", "8", "9", "10", "11", "12", "12a" };
        string[] skus =
        {
            InAppHandler.InAppID_Coins1, InAppHandler.InAppID_Coins2, InAppHandler.InAppID_Coins3, InAppHandler.InAppID_Coins4,
            InAppHandler.InAppID_Coins5, InAppHandler.InAppID_Coins6, InAppHandler.InAppID_Coins7,
            InAppHandler.InAppID_Cash1, InAppHandler.InAppID_Cash2, InAppHandler.InAppID_Cash3, InAppHandler.InAppID_Cash4,
            InAppHandler.InAppID_Cash5, InAppHandler.InAppID_Cash6, InAppHandler.InAppID_Cash7
        };
        // The arrays are parallel: offers 1–6 and 6a map to the seven coin packs, and 7–12 and 12a
        // map to the seven cash packs.
        for (int i = 0; i < offers.Length; i++)
        {
            Game.Press("IAPScreen", "Offer" + offers[i] + "Selected");
            Assert.Equal(skus[i], InAppHandler.packageId);
        }
    }

    [Fact]
    public void UnpaidPackCreditsNothingAndTheStoreReopensItsPacks()
    {
        var menu = Game.Menu();
        Game.Press("StorePrefab", "Rifle3");
        string log = Log(() => Game.Press("StorePrefab", "OnBuyGun"));
        // Buying Rifle3 with no gold asks billing for the Coins6 pack. The packs screen only
        // slides in a second later, still with nothing credited.
        Assert.Contains("GoogleIAB.purchaseProduct " + InAppHandler.InAppID_Coins6, log);
        Assert.False(Game.Shown(menu.IAPScreen));
        Game.Wait(1);

        Assert.Equal(0, ServerPreference.GetGold());
        Assert.Equal("0", menu.coinCurrency.text);
        Assert.True(Game.Shown(menu.IAPScreen));
        Assert.True(Packs.CoinsPanel.activeSelf);
    }

    [Fact]
    public void VerifiedPurchaseCreditsThePackAndIsConsumed()
    {
        var menu = Game.Menu(() => ServerPreference.AddGold(5));
        Report(InAppHandler.InAppID_Coins3);
        WaitForLog("consumePurchaseSucceededEvent");

        // 5 starting gold plus the Coins3 pack gives 85, shown on both the menu and the packs
        // screen.
        Assert.Equal(85, ServerPreference.GetGold());
        Assert.Equal("85", menu.coinCurrency.text);
        Assert.Equal("85", Packs.coinCurrency.text);
        // The verified purchase was consumed, so a restore finds nothing left.
        Assert.Contains("total purchases: 0", Log(() => Game.Press("MainMenu", "OnRestorePressed")));
    }

    [Fact]
    public void CashPacksCreditCash()
    {
        var menu = Game.Menu();
        Report(InAppHandler.InAppID_Cash2);
        WaitForLog("consumePurchaseSucceededEvent");
        // A cash pack adds 7500 cash and no gold.
        Assert.Equal(7500, ServerPreference.GetCash());
        Assert.Equal("7500", menu.cashCurrency.text);
        Assert.Equal(0, ServerPreference.GetGold());
    }

    [Fact]
    public void UnverifiedPurchasesCreditNothingAndStayOwned()
    {
        var menu = Game.Menu();
        // A purchase state of 1 fails verification.
        Report(InAppHandler.InAppID_Coins1, state: 1);
        WaitForLog("Purchase Failed  with Product_id: " + InAppHandler.InAppID_Coins1);
        // An empty signature fails verification as well.
        Report(InAppHandler.InAppID_Coins2, signature: "");
        WaitForLog("Purchase Failed  with Product_id: " + InAppHandler.InAppID_Coins2);

        Assert.Equal(0, ServerPreference.GetGold());
        Assert.Equal("0", menu.coinCurrency.text);
        // Both failed purchases credit nothing and are not consumed, so a restore still reports 2.
        Assert.Contains("total purchases: 2", Log(() => Game.Press("MainMenu", "OnRestorePressed")));
    }

    [Fact]
    public void RestoreQueriesTheInventoryAndRemoveAdsAsksForItsProduct()
    {
        Game.Menu();
        string log = Log(() =>
        {
            Game.Press("MainMenu", "OnRestorePressed");
            Game.Press("MainMenu", "OnRemoveAdsPressed");
            Game.Wait(0.1f);
        });
        Assert.Contains("GoogleIAB.queryInventory " + InAppHandler.InAppID_Coins1, log);
        Assert.Contains("total purchases: 0", log);
        Assert.Contains("GoogleIAB.purchaseProduct " + InAppHandler.InAppID_AdRemoval, log);
        // Asking for the ad-removal product does not by itself mark ads as removed.
        Assert.False(PreferenceManager.AdsRemoved);
    }

    [Fact]
    public void FullScreenAdIsLoggedThroughTheJavaBridge()
    {
        Game.Menu();
        Assert.Contains("Java: com.unity3d.player.cross.s.full()", Log(AdManager.ShowMopub));
    }

    [Fact]
    public void PauseSchedulesTheEnergyNoticeAndResumeCancelsIt()
    {
        Game.Menu(() => EnergyManager.UseEnergy());
        int remaining = (int)(EnergyManager.RemainingSeconds * 1000);
        // Pausing with energy short schedules a notice, logging the seconds until refill in
        // milliseconds; 90.5 s, for example, gives 90500. Resuming stops the service.
        Assert.Contains("MainActivity.appExit(" + remaining + ", 172800,", Log(() => Engine.Pause(true)));
        Assert.Contains("MainActivity.StopService()", Log(() => Engine.Pause(false)));

        Game.Press("MainMenu", "OnNotificationPressed");
        // Once the notification button has been pressed, pausing no longer schedules the notice.
        Assert.DoesNotContain("appExit", Log(() => Engine.Pause(true)));
    }
}
