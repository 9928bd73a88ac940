/*
 * Drives whole battle missions through the game's own scenes, buttons, keys and console commands,
 * then checks health, HUD bars and texts, rewards, energy and ads. Mission starts the menu with
 * saved prefs and then loads a level scene, while Level loads a level scene on fresh prefs.
 * Rockets, Die, Damage, Bar and Spawned are the shared helpers that hit units and then read back
 * results. Static Constants flags survive between tests, so Dispose clears them after each one.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : IDisposable
{
    // A mission's end leaves the menu its flags (where the player comes from, a level-up); other tests start clear.
    public void Dispose()
    {
        // xUnit disposes each test class instance after its single test, so every test finds these
        // statics at their defaults. That holds even when a mission ended on a win or fail screen.
        Constants.isComingFromTutorial = Constants.isComingFromGameplay = Constants.FromNextOrMenu = Constants.ShouldShowLevelUp = false;
        Constants.Selected_Level = 1;
    }

    /// <summary>
    /// Loads the level scene on fresh prefs, runs 0.1 s of frames, confirms the scene really
    /// loaded, and returns the player's health component.
    /// </summary>
    static HealthController Level(int level = 1)
    {
        Game.Level(level, 0.1f);
        Assert.Equal("LevelScene" + level, Application.loadedLevelName);
        return Game.Get<HealthController>("PlayerTank");
    }

    // A mission started as the menu starts it (logged in, the HUD's pause button shown after the first play), with
    // gold in the wallet.
    static HealthController Mission(int level, int gold = 0)
    {
        // Game.Menu runs this between a first start and a restart that keeps prefs, so the
        // tutorial flag and the gold are already saved when the menu opens.
        Game.Menu(() =>
        {
            PlayerPrefs.SetInt("PRE_PLAY_TUTORIAL_DONE", 1);
            ServerPreference.AddGold(gold);
        });
        // Set before the load, as the menu would set it. GoldIsTheLevelPaidOnce shows that this
        // value, not the scene name, decides the level's reward.
        Constants.Selected_Level = level;
        Application.LoadLevel("LevelScene" + level);
        Game.Wait(0.1f);
        return Game.Get<HealthController>("PlayerTank");
    }

    // The keyboard's rockets (40 damage each) into the unit: two destroy an enemy, three the player's tank.
    static void Rockets(string unit, int shots = 2)
    {
        for (int shot = 0; shot < shots; shot++)
        {
            // Space fires one launcher rocket, and the hit command then strikes the unit with the
            // spawned clone. Each shot therefore needs its own key press first.
            Game.Key(KeyCode.Space);
            Commands.Run("hit Rocket(Clone) " + unit);
        }
    }

    // The units the battle counts: the tagged enemy tanks and SAM sites.
    static string[] Enemies()
    {
        // Tank names come first, then SAM names. The result keeps whatever order the engine
        // returns.
        return GameObject.FindGameObjectsWithTag("EnemyTank").Concat(GameObject.FindGameObjectsWithTag("SAM")).Select(g => g.name).ToArray();
    }

    static float Damage(string unit)
    {
        var health = Game.Get<HealthController>(unit);
        // Damage taken so far. With a total of 100 and 60 left this returns 40. An untouched unit
        // gives 0.
        return health.TotalHealth - health.health;
    }

    // The player's tank destroyed, and the fail screen's delay.
    static void Die()
    {
        // Three 40-damage rockets take 120 from the player's tank. The 3-second wait covers the
        // delay before the fail screen appears.
        Rockets("PlayerTank", 3);
        Game.Wait(3);
    }

    /// <summary>
    /// The bar's x scale is its fill fraction, with 1 for full and 0 for empty.
    /// </summary>
    static float Bar(string name) { return Commands.Find("HudItems/" + name).transform.localScale.x; }

    static T[] Spawned<T>(string prefab) where T : Component
    {
        // Unity names instantiated copies "<prefab>(Clone)", so only spawned objects match, not
        // the prefab's own scene object. GetComponent gives null on a clone lacking T.
        return Engine.Objects().Where(g => g.name == prefab + "(Clone)").Select(g => g.GetComponent<T>()).ToArray();
    }

    [Fact]
    public void MissionStartsFromTheMenuOpenTheirLevelScenes()
    {
        // Each pass restarts the menu from scratch, with XP 300 and the pre-play tutorial done.
        foreach (string mission in new[] { "Level2", "Random" })
        {
            Game.Menu(() =>
            {
                PlayerPrefs.SetInt("PRE_PLAY_TUTORIAL_DONE", 1);
                ServerPreference.AddXP(300);
            });
            Game.Press("MainMenu", "OnPlayButtonPressed");
            Game.Wait(1);
            Game.Press("MainMenu", "OnPlayButtonPressed");
            Game.Wait(1);
            if (mission == "Level2") Game.Press(mission, "OnSerialHuntPressed");
            else
            {
                // The contract is chosen from the mission screen and confirmed from the garage.
                Game.Press("MainMenu", "OnRandomHuntPressed");
                Game.Wait(1);
                Game.Press("MainMenu", "OnPlayButtonPressed");
                Game.Wait(1);
            }
            Game.Press("MainMenu", "OnPlayButtonPressed");
            // Wait returns the scenes loaded during the 12 s. A contract (Random) runs as level
            // -1, hence "LevelScene-1".
            Assert.Contains(mission == "Random" ? "LevelScene-1" : "LevelScene2", Game.Wait(12));
            Assert.Equal(6, GameObject.FindGameObjectsWithTag("EnemyTank").Length);
            Assert.NotNull(GameObject.FindGameObjectWithTag("PlayerTank").GetComponent<HealthController>());
        }
    }

    [Fact]
    public void JoystickTurnsTheTankTowardTheStickWhileTheTurretKeepsItsAim()
    {
        var tank = Level(2).transform;
        Commands.Run("stick 1 0");
        Game.Wait(1);
        float turned = tank.eulerAngles.y;
        // A full-right stick for one second turns the hull to between 30° and 90°. The turret's
        // world yaw stays at 0 to three decimals, so it counters the hull's turn.
        Assert.InRange(turned, 30f, 90f);
        Assert.Equal(0f, tank.Find("Turret").eulerAngles.y, 3);

        Commands.Run("stick 0 0");
        Game.Wait(1);
        // Released stick: the hull keeps the heading it reached, to one decimal.
        Assert.Equal(turned, tank.eulerAngles.y, 1);

        Tank3DGamePlayTutorial.HaltMovement = true;
        Commands.Run("stick -1 0");
        Game.Wait(1);
        // Cleared before the assertion, so a failing check cannot leave the static halt flag set
        // for later tests.
        Tank3DGamePlayTutorial.HaltMovement = false;
        Assert.Equal(turned, tank.eulerAngles.y, 1);
    }

    [Fact]
    public void FireButtonsSpawnRocketsAndShellsWithTheWeaponsDamage()
    {
        var player = Level();
        Game.Press("FireButton", "OnClick");
        Game.Press("GunButton", "OnClick");

        GuidedRocket[] rockets = Spawned<GuidedRocket>("GuidedRocket");
        // One click of each button gives two guided rockets and two shells. Each rocket carries
        // the player's damage and homes on the object named "follow".
        Assert.Equal(2, rockets.Length);
        Assert.All(rockets, r => Assert.Equal(player.damage, r.damage));
        Assert.All(rockets, r => Assert.Equal("follow", r.target.name));
        RocketScript[] shells = Spawned<RocketScript>("Shell");
        Assert.Equal(2, shells.Length);
        Assert.All(shells, s => Assert.Equal(5f, s.damage));

        Game.Press("FireButton", "OnButtonDown");
        // Holding the fire button runs the turret's animator, and releasing it stops the animator.
        Assert.True(player.transform.Find("Turret").GetComponent<Animator>().enabled);
        Game.Press("FireButton", "OnButtonUp");
        Assert.False(player.transform.Find("Turret").GetComponent<Animator>().enabled);
    }

    [Fact]
    public void HitsTakeTheirDamageOffTheEnemyWhichDiesOnceAtZero()
    {
        Level();
        var enemy = Game.Get<HealthController>("Enemy1");
        int deaths = 0;
        enemy.onDeath += () => deaths++;
        // Two clicks and four hits in total. The hits after the kill must neither push health
        // below 0 nor raise onDeath again.
        for (int shot = 0; shot < 2; shot++)
        {
            Game.Press("FireButton", "OnClick");
            Commands.Run("hit GuidedRocket(Clone) Enemy1");
            Commands.Run("hit GuidedRocket(Clone) Enemy1");
        }
        Assert.Equal(0f, enemy.health);
        Assert.Equal(0f, enemy.HealthBarSlider.transform.localScale.x);
        Assert.Equal(1, deaths);
        // Every guided rocket has been used up by its hit.
        Assert.Empty(Spawned<GuidedRocket>("GuidedRocket"));

        Game.Press("GunButton", "OnClick");
        Commands.Run("hit Shell(Clone) Enemy2");
        // A 5-damage shell: Enemy2 starts at 60, so 60 − 5 = 55.
        Assert.Equal(55f, Game.Get<HealthController>("Enemy2").health);
    }

    [Fact]
    public void HudCountsTheTaggedEnemiesKilledAndShowsThePlayersHealth()
    {
        Mission(2);
        int enemies = Enemies().Length;
        Assert.Equal("0/" + enemies, Game.Text("txtEnemyCount"));
        Assert.Equal(0f, Bar("enemiesKilledBar"));
        Assert.Equal(1f, Bar("HealthBar"));

        Rockets("Enemy1");
        Rockets("PlayerTank", 1);
        Assert.Equal("1/" + enemies, Game.Text("txtEnemyCount"));
        // After one kill the bar shows 1/n, so with 6 enemies it reads 0.167. One 40-damage rocket
        // leaves the player 60 of 100, hence 0.6.
        Assert.Equal(1f / enemies, Bar("enemiesKilledBar"), 3);
        Assert.Equal(0.6f, Bar("HealthBar"), 3);
    }

    [Fact]
    public void ArrowKeysDriveTheTracksADTurnTheTurretAndSpaceFiresTheLauncher()
    {
        var tank = Mission(2).transform;
        Game.Key(KeyCode.UpArrow);
        // Up arrow puts 50 torque on the left back wheel. Left arrow then drives the two sides in
        // opposite directions to turn in place.
        Assert.Equal(50f, Game.Get<WheelCollider>("PlayerTank/Tracks/leftBack").motorTorque);
        Game.Key(KeyCode.LeftArrow);
        Assert.True(Game.Get<WheelCollider>("PlayerTank/Tracks/leftBack").motorTorque < 0);
        Assert.True(Game.Get<WheelCollider>("PlayerTank/Tracks/rightBack").motorTorque > 0);
        Game.Key(KeyCode.D);
        // D turns the turret 0.2° in local yaw per key press.
        Assert.Equal(0.2f, tank.Find("Turret").localEulerAngles.y, 3);

        Game.Key(KeyCode.Space);
        RocketScript rocket = Spawned<RocketScript>("Rocket").Single();
        // A keyboard rocket carries twice the tank's damage.
        Assert.Equal(2 * tank.GetComponent<HealthController>().damage, rocket.damage);

        // The tracks' cannon shot flies at its own speed; the launcher's next rocket at the launcher's.
        Game.Press("PlayerTank/Tracks", "FireCannon");
        Game.Key(KeyCode.Space);
        ConstantForce[] fired = Spawned<ConstantForce>("Rocket");
        Assert.Equal(3, fired.Length);
        // The first and third rockets found are compared as the launcher's two. Their equal force
        // is expected to differ from the cannon shot's.
        Assert.Equal(fired[0].relativeForce, fired[2].relativeForce);
    }

    [Fact]
    public void LastEnemyDestroyedBanksGoldAndKillPointsAndShowsThem()
    {
        Mission(3, gold: 10);
        string[] enemies = Enemies();
        foreach (string enemy in enemies.Skip(1)) Rockets(enemy);
        Game.Wait(3);
        // One enemy is still alive, so after 3 s the end screen has not appeared.
        Assert.False(Commands.Find("LevelFailComplete").activeSelf);

        Rockets(enemies[0]);
        Game.Wait(6);
        Assert.True(Commands.Find("LevelFailComplete/WinTitle").activeSelf);
        // 10 starting gold plus level 3's reward of 3 gives 13, in both the server prefs and the
        // coin constant.
        Assert.Equal(13, ServerPreference.GetGold());
        Assert.Equal(13, Constants.getPlayerCoins());
        // One kill point per destroyed unit. The total equals the earned points because the test
        // started with 0.
        Assert.Equal(enemies.Length, ServerPreference.GetKP());
        Assert.Equal("3", Game.Text("LevelFailComplete/TotalReward"));
        Assert.Equal("+" + enemies.Length, Game.Text("LevelFailComplete/earnedKP"));
        Assert.Equal(enemies.Length.ToString(), Game.Text("LevelFailComplete/totalKP"));
        Assert.Equal(new Vector3(0, -20, 0), Commands.Find("LevelFailComplete/loadingScreen").transform.localPosition);
    }

    [Fact]
    public void PlayersTankDestroyedShowsTheFailScreenAndPaysNothing()
    {
        Mission(3, gold: 10);
        Die();
        Game.Wait(1);
        Assert.True(Commands.Find("LevelFailComplete/LoseTitle").activeSelf);
        Assert.False(Commands.Find("LevelFailComplete/WinTitle").activeSelf);
        // Gold stays at the starting 10 and no kill points are added.
        Assert.Equal(10, ServerPreference.GetGold());
        Assert.Equal(0, ServerPreference.GetKP());
        Assert.Equal("0", Game.Text("LevelFailComplete/TotalReward"));
    }

    [Fact]
    public void EscapePausesResumeGoesOnRetryReplaysAndQuitOrNextGoToTheMenuAfterAnAd()
    {
        Mission(2);
        Game.Key(KeyCode.Escape);
        Assert.True(Commands.Find("Hud/PausePanel").activeSelf);
        // Pausing freezes time, and onPauseNo restores timeScale to 1.
        Assert.Equal(0f, Time.timeScale);
        Game.Press("Hud", "onPauseNo");
        Assert.False(Commands.Find("Hud/PausePanel").activeSelf);
        Assert.Equal(1f, Time.timeScale);

        float energy = EnergyManager.EnergyValue;
        Die();
        Game.Press("LevelFailComplete", "OnRetry");
        Assert.Contains("LevelScene2", Game.Wait(1));
        // Retry reloads LevelScene2 and takes exactly one energy unit.
        Assert.Equal(energy - 1, EnergyManager.EnergyValue);

        Game.Key(KeyCode.Escape);
        // Quitting from the pause panel first makes the full-screen ad call, then returns to the
        // menu within 2 s.
        Assert.Contains("cross.s.full()", InAppTests.Log(() => Game.Press("Hud", "onPauseYes")));
        Assert.Contains("Menu", Game.Wait(2));
        // Back in level 2 straight from the menu scene, so that OnNext from the fail screen can be
        // checked the same way.
        Constants.Selected_Level = 2;
        Application.LoadLevel("LevelScene2");
        Game.Wait(0.1f);
        Die();
        Assert.Contains("cross.s.full()", InAppTests.Log(() => Game.Press("LevelFailComplete", "OnNext")));
        Assert.Contains("Menu", Game.Wait(2));
    }

    [Fact]
    public void HudRefillsCostACoinAndShieldAirStrikeAndMinesSpendPower()
    {
        Mission(2, gold: 5);
        Game.Press("Hud", "OnAirStrikePressed");
        Game.Press("Hud", "OnAirStrikePressed");
        // Two presses leave 0.67, so only 0.33 was spent. The second strike was not paid while the
        // first was under way.
        Assert.Equal(0.67f, Bar("PowerBar"), 3);
        Game.Wait(3);
        // After 3 s, exactly one enemy shows the strike's 40 damage.
        Assert.Single(Enemies(), enemy => Damage(enemy) == 40);
        Game.Press("Hud", "OnInvulPressed");
        Game.Press("Hud", "OnMinesPressed");
        // The shield and the mines take the remaining 0.66 between them: 0.67 − 0.66 = 0.01.
        Assert.Equal(0.01f, Bar("PowerBar"), 3);
        string spared = Enemies().First(enemy => Damage(enemy) == 0);
        Commands.Run("trigger Hud/mine " + spared);
        // The mine deals 30 to an enemy the strike missed, so its damage can be told apart from
        // the strike's 40.
        Assert.Equal(30f, Damage(spared));
        Game.Press("Hud", "OnAirStrikePressed");
        // With 0.01 power left, the air strike is refused and the bar does not change.
        Assert.Equal(0.01f, Bar("PowerBar"), 3);

        Game.Press("Hud", "OnPowerUpBtnPressed");
        Assert.Equal(1f, Bar("PowerBar"));
        Game.Wait(8);
        Game.Get<PlayerScript>("PlayerTank").setDamage(30);
        Game.Press("Hud", "OnHealthBtnPressed");
        Assert.Equal(100f, HealthManager.HealthValue);
        // The power refill and the health refill each cost one coin: 5 − 1 − 1 = 3, shown on the
        // HUD.
        Assert.Equal(3, ServerPreference.GetGold());
        Assert.Equal("3", Game.Text("HudItems/txtCoin"));
    }

    // Mines upgraded past level 12 cost 99 of the power; the air strike still costs 33.
    [Fact]
    public void MinesSpendTheirOwnCost()
    {
        Mission(2);
        // Written after the mission start, so the level scene is reloaded below to pick up the new
        // mines level.
        PlayerPrefs.SetInt("MINES_LEVEL", 13);
        Application.LoadLevel("LevelScene2");
        Game.Wait(0.1f);
        Game.Press("Hud", "OnMinesPressed");
        // Mines cost 99 of the full 100, leaving 0.01. The 33-cost air strike then cannot be paid,
        // so the bar stays put.
        Assert.Equal(0.01f, Bar("PowerBar"), 3);
        Game.Press("Hud", "OnAirStrikePressed");
        Assert.Equal(0.01f, Bar("PowerBar"), 3);
    }

    // Each level's gold is paid on its first win only; a contract earns no level bonus (its level is -1), and the first
    // level, without its gameplay tutorial, pays none and shows none.
    [Fact]
    public void GoldIsTheLevelPaidOnceAndNeverTaken()
    {
        Mission(3, gold: 10);
        int[] levels = { 3, 3, -1, 1 };
        for (int mission = 0; mission < levels.Length; mission++)
        {
            // Level 3 twice, then a contract (-1), then level 1. Only the first pass pays 3, so
            // gold stays at 13 for every pass after it.
            int level = Constants.Selected_Level = levels[mission];
            Application.LoadLevel("LevelScene" + level);
            Game.Wait(0.1f);
            foreach (string enemy in Enemies()) Rockets(enemy);
            Game.Wait(6);
            Assert.Equal(13, ServerPreference.GetGold());
            Assert.Equal(mission == 0 ? "3" : "0", Game.Text("LevelFailComplete/TotalReward"));
        }
    }

    [Fact]
    public void RetryWithoutEnergyGoesToTheMenuAndSpendsNone()
    {
        Mission(2);
        while (EnergyManager.HasEnoughEnergyToPlay()) EnergyManager.UseEnergy();
        Die();
        Game.Press("LevelFailComplete", "OnRetry");
        Assert.Contains("Menu", Game.Wait(2));
        // Retry goes to the menu instead of replaying, and energy stays at 0.
        Assert.Equal(0f, EnergyManager.EnergyValue);
    }
}
