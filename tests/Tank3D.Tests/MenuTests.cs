/*
 * Drives the main menu, the mission flow and the rules behind them through the Game helpers. Menu
 * runs an optional prepare action on saved state before the menu loads, Press calls a named
 * handler on a named object, Key sends a key, and Wait advances game time and returns the scenes
 * loaded meanwhile. MenuTests covers the wallet, the options, the energy and health panels and the
 * Escape chain; MissionTests covers the Play flow, the mission grid, and the level-up and rate-us
 * screens; RuleTests covers energy regeneration, XP levels and pending upgrade charges.
 * Game.Start(keepPrefs: true) restarts with saved prefs to check what persists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuShowsTheSavedState()
    {
        var menu = Game.Menu(() =>
        {
            ServerPreference.AddGold(25);
            ServerPreference.AddCash(300);
            ServerPreference.AddXP(150);
            PreferenceManager.setSoundStatus(false);
            // Energy starts full at 10 and each use costs one point, so three uses leave 7 bars
            // lit and start the refill timer.
            EnergyManager.UseEnergy();
            EnergyManager.UseEnergy();
            EnergyManager.UseEnergy();
        });

        Assert.Equal("25", menu.coinCurrency.text);
        Assert.Equal("300", menu.cashCurrency.text);
        Assert.Equal("2", menu.levelNumber.text);
        // Level 2 spans 100 to 299 XP, so 150 XP is 50 of 200, a bar scale of 0.25.
        Assert.Equal(0.25f, menu.levelBar.localScale.x, 3);
        // Only sound was switched off; music and notification keep their default On.
        Assert.Equal("Sounds / Off", menu.soundLabel.text);
        Assert.Equal("Music / On", menu.musicLabel.text);
        Assert.Equal("Notification / On", menu.notificationLabel.text);
        Assert.StartsWith("will increase in ", menu.energyTime.text);
        Assert.Equal(7, menu.energyBars.Count(b => b.activeSelf));
        Assert.Equal(7f, menu.mEnergyBar.value);
    }

    [Fact]
    public void BackWalksTheViewsAndQuitsFromTheFirst()
    {
        var menu = Game.Menu();
        // Options opens over the start view, and Back returns to it.
        Game.Press("MainMenu", "OnOptionsPressed");
        Game.Wait(1);
        Assert.Equal(MainMenu.View.OPTIONS, menu.currentView);
        Assert.True(Game.Shown(menu.OptionsMenu));
        Game.Press("MainMenu", "OnBackButtonPressed");
        Game.Wait(1);
        Assert.Equal(MainMenu.View.START, menu.currentView);
        Assert.False(Game.Shown(menu.OptionsMenu));

        // Play moves to START2, the garage; Upgrade switches the view at once, so its assert needs
        // no wait.
        Game.Press("MainMenu", "OnPlayButtonPressed");
        Game.Wait(1);
        Game.Press("MainMenu", "OnUpgradePressed");
        Assert.Equal(MainMenu.View.UPGRADE, menu.currentView);
        // Escape steps back one view at a time: UPGRADE to START2, then START2 to START.
        Game.Key(KeyCode.Escape);
        Game.Wait(1);
        Assert.Equal(MainMenu.View.START2, menu.currentView);
        Game.Key(KeyCode.Escape);
        Game.Wait(1);
        Assert.Equal(MainMenu.View.START, menu.currentView);
        Assert.False(Application.isQuitting);
        // Escape on START quits the application.
        Game.Key(KeyCode.Escape);
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void OptionsToggleAndStaySoAfterARestart()
    {
        var menu = Game.Menu();
        // Each press flips one option, and turning music off also stops every playing audio
        // source.
        Game.Press("MainMenu", "OnMusicPressed");
        Game.Press("MainMenu", "OnNotificationPressed");
        Assert.Equal("Music / Off", menu.musicLabel.text);
        Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), source => source.isPlaying);

        // After a restart the labels read the saved settings, and sound, which was never pressed,
        // is still On.
        Game.Start(keepPrefs: true);
        Game.Wait(1);
        menu = Object.FindObjectOfType<MainMenu>();
        Assert.Equal("Music / Off", menu.musicLabel.text);
        Assert.Equal("Notification / Off", menu.notificationLabel.text);
        Assert.Equal("Sounds / On", menu.soundLabel.text);
    }

    [Fact]
    public void EnergyRefillCostsTenGoldOnce()
    {
        // 15 gold and one used energy point leave the refill something to fill and enough gold to
        // pay for it.
        var menu = Game.Menu(() =>
        {
            ServerPreference.AddGold(15);
            EnergyManager.UseEnergy();
        });
        Game.Press("MainMenu", "OnEnergyPressed");
        Game.Wait(1);
        Assert.True(Game.Shown(menu.Energy));
        // The refill charges 10 gold, taking 15 to 5 both on screen and in the saved wallet; it
        // also fills energy and closes the panel.
        Game.Press("MainMenu", "OnEnergyRefillPressed");
        Game.Wait(1);

        Assert.Equal("5", menu.coinCurrency.text);
        Assert.Equal(5, ServerPreference.GetGold());
        Assert.Equal(EnergyManager.MAX_ENERGY, EnergyManager.EnergyValue);
        Assert.False(Game.Shown(menu.Energy));
        // Closing the energy panel left the menu on START, so the next Escape quits.
        Game.Key(KeyCode.Escape);
        Assert.Equal(MainMenu.View.START, menu.currentView);
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void HealthRefillLeavesNoConnectingScreenAndTooLittleGoldAsksForPacks()
    {
        var menu = Game.Menu(() =>
        {
            ServerPreference.AddGold(10);
            // Health is saved well below full, and exactly 10 gold covers the refill, so the gold
            // ends at 0.
            PlayerPrefs.SetFloat("HEALTH_VALUE", 40);
        });
        Game.Press("MainMenu", "OnHealthPressed");
        Game.Wait(1);
        Assert.True(Game.Shown(menu.Health));
        Game.Press("MainMenu", "OnHealthRefillPressed");
        Game.Wait(1);
        // The health refill closes its panel, restores full health and takes all 10 gold, and no
        // connecting screen is left up.
        Assert.False(Game.Shown(menu.Health));
        Assert.Equal(1f, HealthManager.HealthPercentage);
        Assert.Equal("0", menu.coinCurrency.text);
        Assert.False(Game.Shown(menu.ConnectingScreen));

        // With 0 gold an energy refill cannot be paid, so the packs screen opens on gold
        // (CashSelected false) instead.
        EnergyManager.UseEnergy();
        Game.Press("MainMenu", "OnEnergyRefillPressed");
        Game.Wait(1);
        Assert.True(menu.isIAPView);
        Assert.False(Constants.CashSelected);
        Assert.True(Game.Shown(menu.IAPScreen));
    }
}

public class MissionTests
{
    /// <summary>
    /// Marks the pre-play tutorial done so that Play does not divert into it, then presses Play
    /// twice: once to the garage (START2), once to the mission grid. The default 300 XP is level 3.
    /// It is internal so the sniper tests can reuse it.
    /// </summary>
    internal static MainMenu ToMissionScreen(float energy, int xp = 300)
    {
        var menu = Game.Menu(() =>
        {
            PlayerPrefs.SetInt("PRE_PLAY_TUTORIAL_DONE", 1);
            PlayerPrefs.SetFloat("ENERGY_VALUE", energy);
            ServerPreference.AddXP(xp);
        });
        Game.Press("MainMenu", "OnPlayButtonPressed");
        Game.Wait(1);
        Game.Press("MainMenu", "OnPlayButtonPressed");
        Game.Wait(1);
        Assert.Equal(MainMenu.View.LEVELSMAIN, menu.currentView);
        return menu;
    }

    [Fact]
    public void PlayOnTheMissionScreenSpendsEnergyAndLoadsTheChosenLevel()
    {
        // Level 2 is selected from the grid before Play is pressed.
        ToMissionScreen(3);
        Game.Press("Level2", "OnSerialHuntPressed");
        Game.Press("MainMenu", "OnPlayButtonPressed");
        // Energy is not spent at the press. After 9.5 s one point is gone and the load toward
        // LevelScene2 has begun through LoadingScene.
        Assert.Equal(3f, EnergyManager.EnergyValue);

        var scenes = Game.Wait(9.5f);

        Assert.Equal(2f, EnergyManager.EnergyValue);
        Assert.Equal("LevelScene2", SwitchScreenScript.Target);
        Assert.Equal("LoadingScene", scenes[0]);
    }

    [Fact]
    public void PlayWithoutEnergyOpensTheEnergyPanel()
    {
        var menu = ToMissionScreen(0);
        // With 0 energy, Play opens the energy panel and the Menu scene stays loaded.
        Game.Press("MainMenu", "OnPlayButtonPressed");
        Game.Wait(1);
        Assert.True(Game.Shown(menu.Energy));
        Assert.Equal("Menu", Application.loadedLevelName);
        // The first Escape closes only the panel; the second leaves the grid for START2.
        Game.Key(KeyCode.Escape);
        Game.Wait(1);
        Assert.False(Game.Shown(menu.Energy));
        Assert.Equal(MainMenu.View.LEVELSMAIN, menu.currentView);
        Game.Key(KeyCode.Escape);
        Assert.Equal(MainMenu.View.START2, menu.currentView);
    }

    [Fact]
    public void MissionAndEpisodeButtonsFollowTheXPLevel()
    {
        // 300 XP is level 3: Level2 shows as played, Level3 as current and Level4 as the next one,
        // and Episode2 stays locked with its collider off until level 5.
        ToMissionScreen(3);
        Assert.True(Commands.Find("Level2/SerialOld").activeSelf);
        Assert.True(Commands.Find("Level3/SerialCurrent").activeSelf);
        Assert.True(Commands.Find("Level4/SerialNew").activeSelf);
        Assert.False(Commands.Find("Level4/SerialCurrent").activeSelf);
        Assert.Equal("UNLOCK AT LEVEL 5", Game.Get<EpisodeButtonScript>("Episode2").text.text);
        Assert.False(Game.Get<EpisodeButtonScript>("Episode2").collider.enabled);
        Assert.True(Game.Get<EpisodeButtonScript>("Episode1").collider.enabled);

        // Level3 can be selected, but Level5, beyond the next level, is ignored, so the selection
        // stays 3.
        Game.Press("Level3", "OnSerialHuntPressed");
        Game.Press("Level5", "OnSerialHuntPressed");
        Assert.Equal(3, Constants.Selected_Level);
    }

    [Fact]
    public void LevelUpScreenGivesItsGoldAndFillsEnergy()
    {
        var menu = Game.Menu(() =>
        {
            ServerPreference.AddGold(4);
            EnergyManager.UseEnergy();
            // The flag makes the menu open on the level-up screen.
            Constants.ShouldShowLevelUp = true;
        });
        Assert.True(Game.Shown(menu.LevelUp));
        // Continue brings the 4 saved gold to 5, fills energy, closes the screen and clears the
        // flag.
        Game.Press("MainMenu", "OnLevelUpContinuePressed");
        Game.Wait(1);
        Assert.Equal("5", menu.coinCurrency.text);
        Assert.Equal(EnergyManager.MAX_ENERGY, EnergyManager.EnergyValue);
        Assert.False(Game.Shown(menu.LevelUp));
        Assert.False(Constants.ShouldShowLevelUp);
    }

    [Fact]
    public void RateUsShowsOnEveryThirdReturnFromGameplay()
    {
        // Saved counters 0 to 3 show the screen only at 0 and 3, once every third return from
        // gameplay.
        bool[] shown = new bool[4];
        for (int i = 0; i < shown.Length; i++)
        {
            var menu = Game.Menu(() =>
            {
                ServerPreference.AddXP(2200);
                PlayerPrefs.SetInt("RATE_US_COUNTER", i);
                Constants.isComingFromGameplay = true;
            });
            shown[i] = Game.Shown(menu.RateUs);
        }
        Assert.Equal(new[] { true, false, false, true }, shown);
    }

    [Fact]
    public void RateUsButtonsCloseTheScreenAndRatingEndsIt()
    {
        // Each button is checked on a fresh menu of its own, and only the rate button records that
        // the player rated.
        foreach (string button in new[] { "OnRateUsLaterPressed", "OnRateUsPressed" })
        {
            var menu = Game.Menu(() =>
            {
                ServerPreference.AddXP(2200);
                Constants.isComingFromGameplay = true;
            });
            // Coming from gameplay, the first Escape lands on START2; the button then closes the
            // rate-us screen, and a second Escape reaches START.
            Game.Key(KeyCode.Escape);
            Assert.Equal(MainMenu.View.START2, menu.currentView);
            Game.Press("MainMenu", button);
            Game.Wait(1);
            Assert.False(Game.Shown(menu.RateUs));
            Game.Key(KeyCode.Escape);
            Assert.Equal(MainMenu.View.START, menu.currentView);
            Assert.Equal(button == "OnRateUsPressed", PreferenceManager.HasRatedUs);
        }
        // The loop ended on the rate button, so a counter of 3, which would otherwise show the
        // screen, now shows nothing. The prefs are set after Start but before the Wait, so the
        // menu that loads during that wait reads them.
        Game.Start(keepPrefs: true);
        PlayerPrefs.SetInt("RATE_US_COUNTER", 3);
        Constants.isComingFromGameplay = true;
        Game.Wait(1);
        Assert.False(Game.Shown(Object.FindObjectOfType<MainMenu>().RateUs));
    }

    [Fact]
    public void TestPanelGrantsShowInTheWallet()
    {
        var menu = Game.Menu();
        // The test panel's buttons grant 1000 gold, 10000 cash and 100 XP.
        Game.Press("TestPanel", "AddGold");
        Game.Press("TestPanel", "AddSilver");
        Game.Press("TestPanel", "AddXP");
        Assert.Equal("1000", menu.coinCurrency.text);
        Assert.Equal("10000", menu.cashCurrency.text);
        Assert.Equal(100, ServerPreference.GetXP());
    }

    [Fact]
    public void FirstPlayTypesThePrePlayHintAndGoesStraightToLevelOne()
    {
        var menu = Game.Menu();
        // Without the tutorial flag, the first Play types the pre-play hint and the second goes
        // straight to LevelScene1 instead of the mission grid.
        Game.Press("MainMenu", "OnPlayButtonPressed");
        Game.Wait(2);
        Assert.Equal("Lets get familiar with what we have!", Game.Get<TextMesh>("BeforePlayTutorial/PlayEnforcer/Hint").text);
        Game.Press("MainMenu", "OnPlayButtonPressed");
        Assert.Equal(MainMenu.View.START2, menu.currentView);
        Assert.Contains("LevelScene1", Game.Wait(12));

        // After a restart the tutorial counts as done, so two presses reach the mission grid.
        Game.Start(keepPrefs: true);
        Game.Wait(1);
        menu = Object.FindObjectOfType<MainMenu>();
        Game.Press("MainMenu", "OnPlayButtonPressed");
        Game.Wait(1);
        Game.Press("MainMenu", "OnPlayButtonPressed");
        Assert.Equal(MainMenu.View.LEVELSMAIN, menu.currentView);
    }
}

public class RuleTests
{
    [Fact]
    public void EnergyComesBackOnePointPerInterval()
    {
        // With 9 of 10 energy the next point is 4 minutes away; 180 s later 1 minute remains and
        // the value is still 9.
        var menu = Game.Menu(() => PlayerPrefs.SetFloat("ENERGY_VALUE", 9));
        Assert.Equal("will increase in 4 minutes", menu.energyTime.text);
        Game.Wait(180);
        Assert.Equal("will increase in 1 minutes", menu.energyTime.text);
        Assert.Equal(9f, EnergyManager.EnergyValue);
        Assert.Equal(EnergyManager.TimeTillNextEnergy, EnergyManager.RemainingSeconds);
        // The last minute adds the point: energy is full at 10, the text says so and no seconds
        // remain.
        Game.Wait(60);
        Assert.Equal(10f, EnergyManager.EnergyValue);
        Assert.Equal("is currently full", menu.energyTime.text);
        Assert.Equal(0f, EnergyManager.RemainingSeconds);
    }

    [Theory]
    [InlineData(0, 1, 0, 100)]
    [InlineData(99, 1, 99, 100)]
    [InlineData(100, 2, 0, 200)]
    [InlineData(299, 2, 199, 200)]
    [InlineData(300, 3, 0, 300)]
    public void XPLevelsSpanAHundredTimesTheLevel(int xp, int level, int progress, int span)
    {
        // Level n spans 100·n XP: level 1 covers 0 to 99, level 2 covers 100 to 299 and level 3
        // starts at 300. For example, 299 XP is level 2 with 199 of 200.
        Game.Start();
        ServerPreference.AddXP(xp);
        int p = 0, s = 0;
        Assert.Equal(level, PreferenceManager.getXP_LEVEL(ref p, ref s));
        Assert.Equal(progress, p);
        Assert.Equal(span, s);
    }

    [Theory]
    [InlineData(600, 100)]
    [InlineData(400, 400)]
    public void LeavingTheUpgradeViewChargesPendingUpgradesWhenTheWalletCanPay(int cash, int cashAfter)
    {
        var menu = Game.Menu(() => ServerPreference.AddCash(cash));
        Game.Press("MainMenu", "OnPlayButtonPressed");
        Game.Wait(1);
        Game.Press("MainMenu", "OnUpgradePressed");
        // Queues a pending upgrade whose 500 is charged when the upgrade view closes.
        ItemUpgradeManager.itemUpgraded(500, 0);
        // Escape charges the pending 500 if the wallet can pay (600 becomes 100) and otherwise
        // leaves the 400 untouched; either way the pending flag is cleared.
        Game.Key(KeyCode.Escape);
        Game.Wait(1);
        Assert.Equal(MainMenu.View.START2, menu.currentView);
        Assert.Equal(cashAfter, ServerPreference.GetCash());
        Assert.False(ItemUpgradeManager.getIsUpgradePending());
    }
}
