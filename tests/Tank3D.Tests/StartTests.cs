/*
 * Covers the first run. A fresh start lands on the country picker, whose arrows stay within the
 * list and whose Select saves the country and goes through LoadingScene to ServerLogin; a saved
 * country makes later starts skip the picker. Login then loads the environment and the menu, and
 * caches the saved wallet, XP, KP and weapon catalogue.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void PickingACountrySavesItAndGoesOnToLogin()
    {
        Game.Start();
        Assert.Equal(Scenes.LocaleSelection, Application.loadedLevelName);
        // One Left and two Rights from the starting country end on England.
        Game.Press("LocaleSelection", "OnLeftArrow");
        Game.Press("LocaleSelection", "OnRightArrow");
        Game.Press("LocaleSelection", "OnRightArrow");
        Game.Press("LocaleSelection", "OnSelect");

        Assert.Equal((int)LocaleSelectionManager.Country.England, PlayerPrefs.GetInt(LocaleSelectionManager.TANK_FUTURE_FORCE_LOCALE));
        Assert.Equal("LoadingScene", Application.loadedLevelName);
        Assert.Equal("ServerLogin", Game.Wait(0.05f)[0]);

        Game.Start(keepPrefs: true);
        Assert.Equal("ServerLogin", Application.loadedLevelName);
    }

    [Fact]
    public void ArrowsStayWithinTheList()
    {
        Game.Start();
        // Twenty presses stop at the last country, USA, instead of wrapping around.
        for (int i = 0; i < 20; i++) Game.Press("LocaleSelection", "OnRightArrow");
        Game.Press("LocaleSelection", "OnSelect");
        Assert.Equal((int)LocaleSelectionManager.Country.USA, LocaleSelectionManager.GetLocale());
    }

    [Fact]
    public void LoginFillsTheWalletAndCatalogueThenLoadsTheEnvironment()
    {
        Game.Start();
        // A saved country sends the restart below straight to login; the wallet is seeded before
        // that restart.
        LocaleSelectionManager.SetLocale(0);
        ServerPreference.AddGold(40);
        ServerPreference.AddCash(700);
        ServerPreference.AddXP(120);
        ServerPreference.AddKP(9);
        Game.Start(keepPrefs: true);

        // Within 0.2 s the login passes through the environment loader to the menu.
        var scenes = Game.Wait(0.2f);

        Assert.Equal(new[] { "LoadingScene", "EnvironmentLoader", "LoadingScene", "Menu" }, scenes.ToArray());
        Assert.Equal(40, Constants.getPlayerCoins());
        Assert.Equal(700, Constants.getPlayerCash());
        Assert.Equal(120, Constants.CachedServerData_GangBO.experiencePoints);
        Assert.Equal(9, Constants.CachedServerData_GangBO.killPoints);
        // Catalogue slot 1 holds the SIG at 250 with price type 2, and the same gun is the
        // discounted weapon.
        Assert.Equal("SIG", STATCONSTANTS.gunNames[1]);
        Assert.Equal(250, STATCONSTANTS.gunCashGoldPrice[1]);
        Assert.Equal(2, STATCONSTANTS.gunPurchasePriceType[1]);
        Assert.Equal("SIG", Constants.discountedWeaponInfo.name);
    }

    [Fact]
    public void EachCatalogueWeaponKeepsItsOwnSlot()
    {
        Game.Menu();
        // Slot 5 is the AK 47 at 1000, and no catalogue slot is left without a name.
        Assert.Equal("AK 47", Game.Get<NewStoreScript>("StorePrefab").GunNames[5].text);
        Assert.Equal(1000, STATCONSTANTS.gunCashGoldPrice[5]);
        Assert.All(STATCONSTANTS.gunNames, name => Assert.NotNull(name));
    }
}
