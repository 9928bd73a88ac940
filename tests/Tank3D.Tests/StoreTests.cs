/*
 * Drives the garage store. Garage loads the menu with an optional prepare action on saved state
 * and presses Play; Browse picks a category and then a slot; Upgrade picks an attribute and a
 * payment, confirms, and waits for the charge. ShownGuns gives the zero-based indices of the
 * active gun models, so gun id 3 shows as index 2. PacksAsked is attached to the packs screen to
 * record which offer the store asks for. Restarts check what persists, and a local wallet set
 * ahead of the saved one shows that the saved wallet decides a purchase.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests
{
    /// <summary>Starts into the menu and opens the garage (Play), where the store shows the equipped gun.</summary>
    static NewStoreScript Garage(System.Action prepare = null)
    {
        Game.Menu(prepare);
        return ToGarage();
    }

    static NewStoreScript ToGarage()
    {
        Game.Press("MainMenu", "OnPlayButtonPressed");
        Game.Wait(1);
        return Game.Get<NewStoreScript>("StorePrefab");
    }

    static void Browse(string category, string slot)
    {
        Game.Press("StorePrefab", category);
        Game.Wait(1);
        Game.Press("StorePrefab", slot);
        Game.Wait(1);
    }

    static int[] ShownGuns(NewStoreScript store)
    {
        return Enumerable.Range(0, store.Guns.Length).Where(i => store.Guns[i].activeSelf).ToArray();
    }

    /// <summary>Records what the store asks of the packs screen.</summary>
    class PacksAsked : MonoBehaviour
    {
        public readonly List<string> asked = new List<string>();
        /// <summary>
        /// These methods are named after the calls the store makes on the packs screen, and each
        /// one records its own name.
        /// </summary>
        void Offer3Selected() { asked.Add("Offer3Selected"); }
        void Offer7Selected() { asked.Add("Offer7Selected"); }
        void onGetCashNoGa() { asked.Add("onGetCashNoGa"); }
    }

    /// <summary>
    /// Each call adds a fresh recorder, so it must be attached before the press that should ask for
    /// packs.
    /// </summary>
    static List<string> Packs() { return Commands.Find("IAPScreen").AddComponent<PacksAsked>().asked; }

    static void Upgrade(string attribute, string pay)
    {
        Game.Press("StorePrefab", attribute);
        Game.Press("StorePrefab", pay);
        Game.Press("StorePrefab", "OnUpgradeConfirmationYes");
        Game.Wait(1.5f);
    }

    [Fact]
    public void GarageShowsTheEquippedGunWithItsNameStatsAndBars()
    {
        var store = Garage(() =>
        {
            // Gun 3 is owned and equipped, so model index 2, GENE, is the only one shown, and the
            // damage boost is stored at that index.
            ServerPreference.SetIsWeaponPurchased(3, true);
            PreferenceManager.setSelectedGun(3);
            PreferenceManager.upgradeAirGunDamage(2, 15);
        });
        Game.Wait(2);
        Assert.Equal(new[] { 2 }, ShownGuns(store));
        Assert.Equal("GENE", store.GunNames[2].text);
        Assert.Equal("45", store.DamageText.text);
        Assert.Equal("32.00%", store.StabilityText.text);
        Assert.Equal("1.10", store.ZoomText.text);
        Assert.Equal("7.00", store.ClipSize.text);
        Assert.Equal(0.5f, store.PurchaseMenuStats.attributeStatsFiller[0].transform.localScale.x, 3);
        Assert.Equal(0f, store.PurchaseMenuStats.attributeStatsFiller[1].transform.localScale.x, 3);
    }

    [Fact]
    public void EachCategoryShowsItsSlotsGunStatsAndPriceInItsCurrency()
    {
        var store = Garage();
        // Each row gives the category, slot, model index, damage, price, the currency shown on the
        // buy button and the one hidden; Sniper5 sits under the machine-gun category as model 12.
        foreach (var (category, slot, gun, damage, price, currency, other) in new[]
        {
            ("OnRifle", "Rifle6", 17, "105", "100000", "Cash", "Coins"),
            ("OnMachineGun", "Sniper5", 12, "80", "7500", "Cash", "Coins"),
            ("OnSpecial", "Special2", 9, "65", "1250", "Coins", "Cash"),
        })
        {
            Browse(category, slot);
            Assert.Equal(new[] { gun }, ShownGuns(store));
            Assert.Equal(damage, store.DamageText.text);
            Assert.Equal(price, store.GunPrice.text);
            Assert.True(store.ButtonBuyGun.activeSelf);
            Assert.True(store.ButtonBuyGun.transform.Find(currency).gameObject.activeSelf);
            Assert.False(store.ButtonBuyGun.transform.Find(other).gameObject.activeSelf);
        }
    }

    [Fact]
    public void BuyingAGunChargesItsPriceOnceAndOwnsItForGood()
    {
        // 300 gold buys Rifle2 for 250, leaving 50; the buy button gives way to equip, and after a
        // restart the gun is still owned.
        var store = Garage(() => ServerPreference.AddGold(300));
        Browse("OnRifle", "Rifle2");
        Game.Press("StorePrefab", "OnBuyGun");
        Game.Wait(1.5f);
        Assert.Equal(50, ServerPreference.GetGold());
        Assert.Equal("50", store.txtPlayerCoins.text);
        Assert.False(store.ButtonBuyGun.activeSelf);
        Assert.True(store.ButtonquipGun.activeSelf);

        Game.Start(keepPrefs: true);
        Game.Wait(1);
        store = ToGarage();
        Browse("OnRifle", "Rifle2");
        Assert.False(store.ButtonBuyGun.activeSelf);
        Assert.True(store.ButtonquipGun.activeSelf);
    }

    [Fact]
    public void AnOwnedGunEquippedStaysSelectedAfterARestartAndALockedOneCannotBe()
    {
        Garage(() => ServerPreference.SetIsWeaponPurchased(3, true));
        Browse("OnRifle", "Rifle4");
        // Rifle4 is not owned, so selecting it keeps gun 1.
        Game.Press("StorePrefab", "OnSelectGun");
        Assert.Equal(1, PreferenceManager.getSelectedGun());
        Game.Press("StorePrefab", "Rifle3");
        Game.Wait(1);
        // The owned Rifle3 is gun 3; selecting it saves the choice and leaves the store for
        // START2.
        Game.Press("StorePrefab", "OnSelectGun");
        Game.Wait(1);
        Assert.Equal(3, PreferenceManager.getSelectedGun());
        Assert.Equal(MainMenu.View.START2, Object.FindObjectOfType<MainMenu>().currentView);

        Game.Start(keepPrefs: true);
        Game.Wait(1);
        // After the restart, model 2 (gun 3) is the one shown.
        Assert.Equal(new[] { 2 }, ShownGuns(ToGarage()));
    }

    [Fact]
    public void UpgradingTheEquippedGunRaisesItsStatAndLevelForTheShownPrice()
    {
        var store = Garage(() => ServerPreference.AddCash(1500));
        Game.Press("MainMenu", "OnUpgradePressed");
        Game.Press("StorePrefab", "OnDamage");
        Assert.Equal("700", store.txtGunUpgradeCostCash.text);
        // The first damage level costs 700 cash: cash goes from 1500 to 800, damage from 20 to 22,
        // and the next level costs 1400.
        Upgrade("OnDamage", "OnUpgradeWithCash");
        Assert.Equal(1, PreferenceManager.getAirGunDamageLevel(0));
        Assert.Equal("22", store.DamageText.text);
        Assert.Equal("800", store.txtPlayerCash.text);
        Assert.Equal("1400", store.txtGunUpgradeCostCash.text);

        // 800 cash does not pay the next level's 1400.
        var packs = Packs();
        // The recorder is attached before this press; the shortfall asks for cash packs, and no
        // confirmation opens.
        Game.Press("StorePrefab", "OnUpgradeWithCash");
        Game.Wait(1);
        Assert.Equal(new[] { "onGetCashNoGa" }, packs);
        Assert.False(Game.Shown(store.UpgradeConfirmation));

        // The level and the damage survive a restart.
        Game.Start(keepPrefs: true);
        Game.Wait(1);
        Assert.Equal("22", ToGarage().DamageText.text);
        Assert.Equal(1, PreferenceManager.getAirGunDamageLevel(0));
    }

    [Fact]
    public void AfterAnAttributesLastUpgradeTheNextIsChargedAtItsOwnLevel()
    {
        Garage(() =>
        {
            ServerPreference.AddGold(100);
            // Damage starts at level 9 and stability at level 3. Each next upgrade is charged at
            // that attribute's own level, 38 and 17 gold, taking 100 to 45.
            PreferenceManager.upgradeAirGunDamageLevel(0, 9);
            PreferenceManager.upgradeAirGunStabilityLevel(0, 3);
        });
        Upgrade("OnDamage", "OnUpgradeWithCoins");
        Upgrade("OnStability", "OnUpgradeWithCoins");
        Assert.Equal(100 - 38 - 17, ServerPreference.GetGold());
    }

    [Fact]
    public void AnUpgradeIsChargedToTheSavedWalletBehindTheWaitScreen()
    {
        var store = Garage(() => ServerPreference.AddGold(20));
        // The zoom upgrade costs 11 gold, taking 20 to 9 both saved and shown once the wait screen
        // closes; zoom goes from 1.10 to 1.11.
        Upgrade("OnZoom", "OnUpgradeWithCoins");
        Assert.Equal(9, ServerPreference.GetGold());
        Assert.False(ItemUpgradeManager.getIsUpgradePending());
        Assert.False(Game.Shown(store.UpgradePanel.WaitScreen));
        Assert.Equal("1.11", store.ZoomText.text);
        Assert.Equal("9", store.txtPlayerCoins.text);
    }

    [Fact]
    public void LeavingTheStoreGoesBackToTheGarageOnTheEquippedGunOrPlays()
    {
        var store = Garage();
        // Browsing Rifle3 and then pressing Escape returns to START2 with the equipped gun 1
        // (model 0) shown again.
        Browse("OnRifle", "Rifle3");
        Game.Key(KeyCode.Escape);
        Game.Wait(1);
        Assert.Equal(MainMenu.View.START2, Object.FindObjectOfType<MainMenu>().currentView);
        Assert.Equal(new[] { 0 }, ShownGuns(store));

        // Play from the store hides it and loads LoadingScene.
        Game.Press("StorePrefab", "onPlayPressed");
        Assert.False(store.gameObject.activeSelf);
        Assert.Equal("LoadingScene", Application.loadedLevelName);
    }

    // Rules the jobs rest on.

    [Theory]
    [InlineData(200, 0, "OnRifle", "Rifle2", "Offer3Selected", false)]
    [InlineData(0, 5000, "OnMachineGun", "Sniper5", "Offer7Selected", true)]
    public void AShortfallAsksForThePackThatCoversItInTheGunsCurrency(int gold, int cash, string category, string slot, string pack, bool cashSelected)
    {
        // 200 gold is short of Rifle2's 250, so the gold offer is asked for with CashSelected
        // false; 5000 cash is short of Sniper5's 7500, so the cash offer is asked for. Neither
        // wallet changes.
        Garage(() => { ServerPreference.AddGold(gold); ServerPreference.AddCash(cash); });
        Browse(category, slot);
        var packs = Packs();
        Game.Press("StorePrefab", "OnBuyGun");
        Assert.Equal(pack, packs.First());
        Assert.Equal(cashSelected, Constants.CashSelected);
        Assert.Equal(gold, ServerPreference.GetGold());
        Assert.Equal(cash, ServerPreference.GetCash());
    }

    [Fact]
    public void ACashShortfallOfTheSavedWalletAsksForCash()
    {
        var store = Garage(() => ServerPreference.AddCash(5000));
        Constants.setPlayerCash(8000); // the local wallet is ahead of the saved one
        Browse("OnMachineGun", "Sniper5");
        // The saved 5000 is checked, not the local 8000, so the 7500 Sniper5 (gun 13) opens the
        // cash packs and stays locked.
        Game.Press("StorePrefab", "OnBuyGun");
        Game.Wait(1);
        Assert.True(Constants.CashSelected);
        Assert.True(Game.Shown(store.IAPScreen));
        Assert.False(Constants.getIsGunUnLocked(13));
        Assert.Equal(5000, ServerPreference.GetCash());
    }

    [Theory]
    [InlineData(5, true, true)]
    [InlineData(6, true, false)]
    [InlineData(10, false, false)]
    public void CashPaysBelowLevelSixAndLevelTenOffersNoUpgrade(int level, bool upgrade, bool cash)
    {
        // At zoom level 5 cash is offered, at level 6 it is not, and at level 10 no upgrade is
        // offered at all.
        var store = Garage(() => PreferenceManager.upgradeAirGunZoomLevel(0, level));
        Game.Press("StorePrefab", "OnZoom");
        Assert.Equal(upgrade, store.upgradeButtons.activeSelf);
        Assert.Equal(cash, store.upgradeButtons.transform.Find("Btn_CashUpdate").gameObject.activeSelf);
    }

    [Fact]
    public void AnUpgradeTheSavedWalletCannotPayIsDropped()
    {
        var store = Garage(() => ServerPreference.AddCash(500));
        Constants.setPlayerCash(800); // the local wallet is ahead of the saved one
        // The saved 500 cannot pay the 700 damage level, so nothing changes: the level stays 0,
        // damage stays 20, cash reads 500 both saved and shown, and nothing is pending.
        Upgrade("OnDamage", "OnUpgradeWithCash");
        Assert.Equal(0, PreferenceManager.getAirGunDamageLevel(0));
        Assert.Equal("20", store.DamageText.text);
        Assert.Equal(500, ServerPreference.GetCash());
        Assert.Equal("500", store.txtPlayerCash.text);
        Assert.False(ItemUpgradeManager.getIsUpgradePending());
    }
}
