/*
 * Plays the sniper levels through a helper chain. Sniper loads the level scene straight from the
 * menu with the game tutorial marked shown, presses Begin and returns the scope's MouseLook. Units
 * lists the active enemies, Next waits in 0.1 s steps for one not yet in the caller's seen set,
 * and Shoot turns the scope onto a unit and fires once, so tests kill units one at a time. The
 * tests check wave timing, aiming, zoom and reload, hit and kill counting, the win rewards, rocket
 * damage and the escort loss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The sniper levels of the mission grid: level 4 (stand and deliver: 4 soldiers and 2 commandos over 60 s
/// after a 3 s delay) and level 5 (escort: 8 units, lost at the third escape), with gun 1 (damage 20, a clip of 5).</summary>
public class SniperTests
{
    static MouseLook Sniper(int level)
    {
        // The tutorial method is passed as the prepare action so that no tutorial interrupts the
        // level.
        Game.Menu(PreferenceManager.setGameTutorialShown);
        Constants.CURRENT_EPISODE = 1;
        Constants.Selected_Level = level;
        // The level scene is loaded directly, skipping the mission grid; the short wait lets it
        // start before Begin is pressed.
        Application.LoadLevel("LevelScene" + level);
        Game.Wait(0.1f);
        Game.Press("Sniper", "OnBeginPressed");
        return Game.Get<MouseLook>("Sniper");
    }

    static EnemyScript[] Units()
    {
        // Scans every engine object and keeps only active ones that carry an enemy script, so
        // parked pooled units are left out.
        return Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<EnemyScript>()).Where(u => u != null).ToArray();
    }

    // Waits for a unit not seen since it was last spawned (units are pooled).
    static EnemyScript Next(HashSet<EnemyScript> seen)
    {
        // 300 steps of 0.1 s give the 30 s limit named in the exception.
        for (int i = 0; i < 300; i++, Game.Wait(0.1f))
        {
            // A pooled unit that has been deactivated leaves the set, so its next spawn counts as
            // new.
            seen.RemoveWhere(u => !u.gameObject.activeSelf);
            // HashSet.Add returns true only for a unit not yet in the set and adds it, so
            // FirstOrDefault both finds and records the first new unit.
            EnemyScript unit = Units().FirstOrDefault(seen.Add);
            if (unit != null) return unit;
        }
        throw new Exception("no unit came in 30 s");
    }

    // Drags the scope from where it looks onto the unit, that high above its feet, and fires once; the gun's fire
    // animation then ends.
    static void Shoot(MouseLook look, EnemyScript unit, float height)
    {
        Vector3 to = unit.transform.position + Vector3.up * height - look.transform.position, now = look.transform.localEulerAngles;
        // Yaw is the target's bearing minus the current yaw. Pitch adds the current x angle
        // because a negative vertical drag raises x, as drag 30 -10 gives x 10. For example, a
        // level target with the scope at x 10 gives pitch 10, and dragging by 10 brings x back to
        // 0.
        double yaw = Math.Atan2(to.x, to.z) * 180 / Math.PI - now.y, pitch = Math.Atan2(to.y, new Vector2(to.x, to.z).magnitude) * 180 / Math.PI + now.x;
        // (a + 540) % 360 - 180 wraps an angle into -180 to 180, so 350 becomes -10; Invariant
        // keeps a dot as the decimal point in the command text.
        Commands.Run(FormattableString.Invariant($"drag {(yaw + 540) % 360 - 180} {(pitch + 540) % 360 - 180}"));
        Commands.Run("key Space");
        // Ending the fire animation lets the next Space fire.
        Game.Press("Guns/Gun1", "EnableFire");
    }

    [Fact]
    public void SniperLevelOfTheMissionGridSpawnsItsWaveOverTheLevelTime()
    {
        // 600 XP is level 4 (600 to 999), which unlocks Level4 on the grid.
        MissionTests.ToMissionScreen(3, xp: 600);
        PreferenceManager.setGameTutorialShown();
        Game.Press("Level4", "OnSerialHuntPressed");
        Game.Press("MainMenu", "OnPlayButtonPressed");
        Assert.Contains("LevelScene4", Game.Wait(12));
        // The objective shows the wave size, 4 soldiers plus 2 commandos.
        Assert.Equal("6", Game.Text("Objective"));

        Game.Press("Sniper", "OnBeginPressed");
        // The first unit comes 3 s after Begin: none at 2.9 s, one at 3.1 s, two by 13.1 s and all
        // six by 53.1 s.
        Game.Wait(2.9f);
        Assert.Empty(Units());
        Game.Wait(0.2f);
        Assert.Single(Units());
        Game.Wait(10);
        Assert.Equal(2, Units().Length);
        Game.Wait(40);
        Assert.Equal(6, Units().Length);
        // Every unit stands 50 units from the origin on the ground plane, checked to one decimal
        // place.
        Assert.All(Units(), u => Assert.Equal(50, new Vector2(u.transform.position.x, u.transform.position.z).magnitude, 1));
    }

    [Fact]
    public void DragAimsZoomNarrowsTheViewAndAnEmptyClipReloads()
    {
        var look = Sniper(4);
        // drag 30 -10 turns the yaw to 30 and the pitch to 10.
        Commands.Run("drag 30 -10");
        Assert.Equal(30, look.transform.localEulerAngles.y, 1);
        Assert.Equal(10, look.transform.localEulerAngles.x, 1);
        Game.Press("Sniper", "ToggleZoom");
        Assert.True(look.camera.fieldOfView < 60);
        Assert.True(Commands.Find("zoomScope").activeSelf);
        // While zoomed, a drag moves half as far: 10 turns the yaw by 5, from 30 to 35.
        Commands.Run("drag 10 0");
        Assert.Equal(35, look.transform.localEulerAngles.y, 1);
        Game.Press("Sniper", "ToggleZoom");
        Assert.Equal(60, look.camera.fieldOfView);
        Assert.False(Commands.Find("zoomScope").activeSelf);

        // Each shot uses one of the five rounds in the clip.
        for (int shot = 1; shot <= 5; shot++)
        {
            Commands.Run("key Space");
            Game.Press("Guns/Gun1", "EnableFire");
            Assert.Equal((5 - shot).ToString(), Game.Text("Bullets"));
        }
        // A sixth Space on the empty clip fires nothing and starts the reload. After 0.6 s two
        // rounds are back, and by 2.1 s the clip is full and the fired count is reset.
        Commands.Run("key Space");
        Assert.Equal(5, Constants.Bullet_Fired);
        Game.Wait(0.6f);
        Assert.Equal(2, Enumerable.Range(1, 5).Count(i => Commands.Find("Ammo/Bullet" + i).activeSelf));
        Game.Wait(1.5f);
        Assert.Equal(0, Constants.Bullet_Fired);
        Assert.Equal("5", Game.Text("Bullets"));
        Assert.False(Commands.Find("Ammo/Reload").activeSelf);
        Assert.True(Enumerable.Range(1, 5).All(i => Commands.Find("Ammo/Bullet" + i).activeSelf));
    }

    [Fact]
    public void AHeadShotKillsWhatTakesTwoBodyShotsAndEachKillCounts()
    {
        var look = Sniper(4);
        var seen = new HashSet<EnemyScript>();
        int headShots = Constants.HeadShots;
        // Aiming 2.3 above the feet hits the head: one shot kills and counts a headshot.
        Shoot(look, Next(seen), 2.3f);
        Assert.Equal(headShots + 1, Constants.HeadShots);
        Assert.Equal(5, LMC.g_enemyUnitsRemaining);
        Assert.Equal("1/6", Game.Text("txtEnemyCount"));

        var unit = Next(seen);
        // A body hit at height 1 takes two shots to kill the same unit; the second kill raises the
        // kill points to 2 and adds no headshot.
        Shoot(look, unit, 1);
        Assert.Equal(5, LMC.g_enemyUnitsRemaining);
        Shoot(look, unit, 1);
        Assert.Equal(4, LMC.g_enemyUnitsRemaining);
        Assert.Equal("2/6", Game.Text("txtEnemyCount"));
        Assert.Equal(2, Constants.getLevelKP());
        Assert.Equal(headShots + 1, Constants.HeadShots);
    }

    [Fact]
    public void TheLevelCompletesOnceEveryUnitOfTheWaveIsKilledAndBanksItsKillsAsCash()
    {
        var look = Sniper(4);
        int cash = ServerPreference.GetCash(), xp = ServerPreference.GetXP();
        var seen = new HashSet<EnemyScript>();
        // After five shots the clip is empty, so before the sixth kill Space starts the reload and
        // 2.1 s lets it finish.
        for (int kill = 1; kill <= 6; kill++)
        {
            if (kill == 6)
            {
                Commands.Run("key Space");
                Game.Wait(2.1f);
            }
            Shoot(look, Next(seen), 2.3f);
        }
        Game.Wait(12);
        Assert.True(Commands.Find("LevelFailComplete").activeSelf);
        Assert.False(Constants.isGameOver);
        Assert.True(Commands.Find("LevelFailComplete/WinTitle").activeSelf);
        // Six kills earn +6 KP. The cash reward is banked in the saved wallet, and a tenth of it,
        // rounded down by integer division, goes to XP.
        Assert.Equal("+6", Game.Text("earnedKP"));
        int reward = int.Parse(Game.Text("CashReward"));
        Assert.True(reward > 0);
        Assert.Equal(cash + reward, ServerPreference.GetCash());
        Assert.Equal(xp + reward / 10, ServerPreference.GetXP());
        // Within 10 more seconds the level clears away its units.
        Game.Wait(10);
        Assert.Empty(Units());
    }

    [Fact]
    public void EnemyRocketsHurtThePlayerButNotWhileTheShieldIsUp()
    {
        var look = Sniper(4);
        var seen = new HashSet<EnemyScript>();
        // Units are headshot until a commando arrives; waiting 5.2 s then gives a Rocket(Clone)
        // for the trigger command to use.
        EnemyScript unit;
        while (!((unit = Next(seen)) is EnemyCommandoScript)) Shoot(look, unit, 2.3f);
        Game.Wait(5.2f);
        float health = HealthManager.HealthValue;
        // With the shield up, a rocket hit leaves health unchanged.
        Game.Press("Hud", "OnInvulPressed");
        Commands.Run("trigger Player Rocket(Clone)");
        Assert.Equal(health, HealthManager.HealthValue);

        // 5.5 s later the same hit costs 5 health, and the health bar's x scale follows the health
        // percentage.
        Game.Wait(5.5f);
        Commands.Run("trigger Player Rocket(Clone)");
        Assert.Equal(health - 5, HealthManager.HealthValue);
        Assert.Equal(HealthManager.HealthPercentage, Commands.Find("HealthBar").transform.localScale.x);
    }

    [Fact]
    public void EscortUnitsThatReachTheirExitAreCountedAndTheThirdEscapeLoses()
    {
        // No shots are fired, so the escort units reach their exits on their own.
        Sniper(5);
        while (LMC.g_enemiesEscaped < 1) Game.Wait(0.1f);
        Assert.Equal("Escaped(1/3)", Game.Text("txtEscapeCount"));
        Assert.False(Constants.isGameOver);
        while (LMC.g_enemiesEscaped < 3) Game.Wait(0.1f);
        // The third escape ends the game: health is set to 0 and the fail screen opens.
        Assert.Equal("Escaped(3/3)", Game.Text("txtEscapeCount"));
        Assert.Equal(0, HealthManager.HealthValue);
        Assert.True(Constants.isGameOver);
        Assert.True(Commands.Find("LevelFailComplete").activeSelf);
    }
}
