/*
 * Plays the first level scene frame by frame and checks how each kind of enemy moves, aims, fires,
 * takes damage and dies. Level, Shots and WaitFor are shared helpers: Level restarts the game and
 * returns the player's tank, Shots counts a weapon's smoke puffs as fired rounds, and WaitFor
 * steps frames until a condition holds. Every test starts from a fresh game, and the Game helpers
 * disable parallel runs, so tests never share scene state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Country = LocaleSelectionManager.Country;

/// <summary>The level scene's enemy units: tanks and their difficulty, the SAM site, turrets, ships, the helicopter,
/// the jeep, robots and the enemy flag.</summary>
public class EnemyTests
{
    // The first level's scene, with England saved as the home country; returns the player's tank.
    static Transform Level()
    {
        Game.Start();
        // The locale is saved before the level loads, so the flags and rivals read in the level
        // come from England.
        LocaleSelectionManager.SetLocale((int)Country.England);
        Application.LoadLevel("LevelScene1");
        // A tenth of a second of frames lets the scene's objects start before the player's tank is
        // looked up.
        Game.Wait(0.1f);
        return GameObject.FindGameObjectWithTag("PlayerTank").transform;
    }

    // Shots a gun or launcher fired: each leaves its smoke puff on it.
    static int Shots(string weapon)
    {
        // GetComponentsInChildren searches the whole hierarchy under the weapon, so puffs nested
        // at any depth count, and a puff removed from under it no longer counts.
        return Commands.Find(weapon).GetComponentsInChildren<Transform>().Count(t => t.name == "smoke(Clone)");
    }

    // Runs frames until the condition holds, for at most that many seconds.
    static bool WaitFor(Func<bool> condition, float seconds)
    {
        // Time moves in steps of Engine.FrameTime, and the condition is checked again after the
        // loop, so a condition that becomes true on the last frame still passes.
        for (float t = 0; t < seconds && !condition(); t += Engine.FrameTime) Engine.Frame();
        return condition();
    }

    [Fact]
    public void EnemyTanksHeadRoundThePlayerHideAtSafePointsWhenToldAndStopWhenDead()
    {
        Vector3 player = Level().position;
        var tank = Game.Get<EnemyTankAI>("Enemy2");
        NavMeshAgent hull = Game.Get<NavMeshAgent>("EnemyTank2");
        // The circle pattern starts at the ring point behind the player.
        Vector3 ring = hull.destination;
        Assert.Equal(player.x, ring.x, 3);
        // The ring point sits behind the player along -z, at a distance between the tank's near
        // and far bounds, while x matches the player's to three decimals.
        Assert.InRange(player.z - ring.z, tank.TargetPosNearBound, tank.TargetPosFarBound);

        // The player's tank stands on its way there, so within a second it takes another ring point.
        Vector3[] safe = UnityEngine.Object.FindObjectsOfType<SafePoints>().Select(p => p.transform.position).ToArray();
        // The extra tenth over one second gives the retarget a frame's margin.
        Assert.True(WaitFor(() => hull.destination != ring, 1.1f));
        Assert.DoesNotContain(hull.destination, safe);

        // Told to hide, it heads for a safe point on arriving, once.
        Assert.True(tank.Hide);
        Assert.True(WaitFor(() => safe.Contains(hull.destination), 60));
        // The Hide flag clears once the safe point is taken, which is how the test checks that
        // hiding happens only once.
        Assert.False(tank.Hide);

        // The hit of 1000 is followed by a short wait, so the death has taken effect before the
        // resting position is sampled.
        Game.Get<HealthController>("Enemy2").getHitWithDamage(1000);
        Game.Wait(0.1f);
        Vector3 dead = hull.transform.position;
        Game.Wait(10);
        // The position must stay exactly the same over ten seconds, with no tolerance at all.
        Assert.Equal(dead, hull.transform.position);
    }

    [Fact]
    public void EnemyTanksDriveTheEnforcedPathPointByPointThenTheirPattern()
    {
        Game.Start();
        Application.LoadLevel("LevelScene1");
        // One frame loads the scene before the enforced points are added.
        Engine.Frame();
        // The level's path, placed before the tanks start.
        Vector3[] path = { new Vector3(30, 0, 40), new Vector3(50, 0, 40) };
        Engine.Place(() => { foreach (Vector3 point in path) new GameObject("EnforcedPoint").AddComponent<EnforcedPoint>().transform.position = point; });
        var tank = Game.Get<EnemyTankAI>("Enemy3");
        NavMeshAgent hull = Game.Get<NavMeshAgent>("EnemyTank3");
        // The path flag is set only after the points exist, so the tank's first destination is
        // path[0].
        tank.enforceTPath = true;
        Game.Wait(0.1f);
        Assert.Equal(path[0], hull.destination);
        Assert.True(WaitFor(() => hull.destination == path[1], 30));
        // The flag clearing after the last point is the tank handing control back to its own
        // pattern.
        Assert.True(WaitFor(() => !tank.enforceTPath, 30));
    }

    [Fact]
    public void EnemyTanksTurnTheirTurretToThePlayerAndFireShellsThatHurtIt()
    {
        Transform player = Level();
        Transform launcher = Commands.Find("EnemyTank1/Turret/Launcher").transform;
        Assert.True(WaitFor(() => Shots("EnemyTank1/Turret/Launcher") == 1, 10));
        // The turret must point at the player within two degrees when its first shot leaves.
        Assert.InRange(Vector3.Angle(launcher.forward, player.position - launcher.position), 0f, 2f);

        // The launcher deals 5, a rocket twice that.
        GameObject shell = Engine.Objects().Single(g => g.name == "EnemyShell(Clone)" && g.transform.position == launcher.position);
        Engine.Hit(shell, player.gameObject, false);
        // The asserted 90 is the player's health after this one shell.
        Assert.Equal(90, player.GetComponent<HealthController>().health);
    }

    [Fact]
    public void EveryEnemyTankIsTunedByItsDifficultyLevel()
    {
        Level();
        for (int i = 1; i <= 3; i++)
        {
            var tank = Game.Get<EnemyTankAI>("Enemy" + i);
            // Each tank reads its row of DifficultyData by its own _Diff_Level, so the three tanks
            // can have different tunings.
            DifficultyManager.DifficultyLevel level = DifficultyManager.DifficultyData[tank._Diff_Level];
            Assert.Equal(level.Speed, Game.Get<NavMeshAgent>("EnemyTank" + i).speed);
            Assert.Equal(level.TargetPositionNear, tank.TargetPosNearBound);
            Assert.Equal(level.TargetPositionFar, tank.TargetPosFarBound);
            Assert.Equal(level.StoppingDistance, tank.StoppingDistance);
            Assert.Equal(level.MaxAttackDistance, tank.MaxAttackDistance);
        }
    }

    [Fact]
    public void SamSiteFiresWhileThePlayerIsInItsZoneAndStopsWhenItLeaves()
    {
        Transform player = Level();
        Tank3DSAMCannon[] cannons = Game.Get<Tank3DSAMController>("SAM1").GetComponentsInChildren<Tank3DSAMCannon>();
        Game.Wait(3);
        // Three seconds without the trigger shows that the site stays idle until the player
        // enters.
        Assert.All(cannons, c => Assert.False(c.IsFiring));

        Commands.Run("trigger PlayerTank SAM1");
        // The first cannon fires at once on entry, with no frame needed in between.
        Assert.True(cannons[0].IsFiring);
        Game.Wait(2);
        // After two seconds the warning disc follows the player's x position.
        Assert.Equal(player.position.x, cannons[0].WarningDisc.position.x, 3);
        Assert.True(WaitFor(() => cannons[1].IsFiring, 10));
        // When the second cannon takes over, the first one is disabled rather than left running.
        Assert.False(cannons[0].enabled);

        Game.Wait(1);
        Commands.Run("leave PlayerTank SAM1");
        Game.Wait(20);
        // Twenty seconds after leaving, every cannon must be both not firing and disabled.
        Assert.All(cannons, c => Assert.False(c.IsFiring || c.enabled));

        // Back in the zone while the first cannon's shot climbs: that shot goes on and no second one starts with it.
        Commands.Run("trigger PlayerTank SAM1");
        Game.Wait(0.5f);
        Commands.Run("leave PlayerTank SAM1");
        Commands.Run("trigger PlayerTank SAM1");
        Vector3 site = cannons[0].transform.position;
        // Only x and z are compared, because the climbing shell's height changes; exactly one
        // shell must be above the site.
        Assert.Single(Engine.Objects(), g => g.name == "EnemyShell(Clone)" && g.transform.position.x == site.x && g.transform.position.z == site.z);
        Assert.True(WaitFor(() => cannons[1].IsFiring, 10));
    }

    [Fact]
    public void LandTurretsAimAtThePlayerAndFireWithTheTurretsDamage()
    {
        Transform player = Level();
        var turret = Game.Get<LandTurretController>("LandTurret");
        // The turret pushes its own damage into both its bullet and its rocket controllers.
        Assert.Equal(turret.turretDamage, turret.bulletController.damage);
        Assert.Equal(turret.turretDamage, turret.rocketController_03.damage);
        foreach (GameObject barrel in turret.Barrels)
            Assert.InRange(Vector3.Angle(barrel.transform.forward, player.position - barrel.transform.position), 0f, 0.5f);

        // One ROF period yields exactly one gun shot and one launcher shot.
        Game.Wait(turret.ROF);
        Assert.Equal(1, Shots("LandTurret/Gun"));
        Assert.Equal(1, Shots("LandTurret/Launcher1"));

        // With the player's tank gone the turret has nothing to aim at, and fires on.
        UnityEngine.Object.Destroy(player.gameObject);
        // The log from the next ROF period must have no entry naming LandTurretController, and the
        // gun must still fire a second time.
        Assert.DoesNotContain("LandTurretController", InAppTests.Log(() => Game.Wait(turret.ROF)));
        Assert.Equal(2, Shots("LandTurret/Gun"));
    }

    [Fact]
    public void ShipsWanderOrPatrolTheirWaypointsAndFire()
    {
        Level();
        Transform ship = Commands.Find("Ship").transform, hover = Commands.Find("HoverShip").transform;
        Vector3 home = ship.position;
        Transform[] route = Commands.Find("Route").GetComponentsInChildren<WayPoint>().Select(w => w.transform).ToArray();
        var passed = new bool[route.Length];
        // There are 160 steps of 0.1 s, about sixteen seconds in all, checked at each step.
        for (int s = 0; s < 160; s++)
        {
            Game.Wait(0.1f);
            Assert.InRange(Vector3.Distance(ship.position, home), 0f, Game.Get<MoveShip>("Ship").Radius);
            // The |= keeps a waypoint marked once the hover ship has come within 0.5 of it.
            for (int i = 0; i < route.Length; i++) passed[i] |= Vector3.Distance(hover.position, route[i].position) < 0.5f;
        }
        Assert.NotEqual(home, ship.position);
        Assert.All(passed, Assert.True);
        // One to three shots in sixteen seconds bounds each ship's fire rate from both sides.
        Assert.InRange(Shots("Ship/ShipTurret/Gun"), 1, 3);
        Assert.InRange(Shots("HoverShip/HoverTurret/Gun"), 1, 3);

        // The hover ship's gunner turns to the player only while the player is in its zone.
        var gunner = Game.Get<LookAtScript>("HoverShip/Body/Gunner");
        Assert.False(gunner.enabled);
        Commands.Run("trigger PlayerTank HoverShip/Body/AIController");
        Assert.True(gunner.enabled);
        Commands.Run("leave PlayerTank HoverShip/Body/AIController");
        Assert.False(gunner.enabled);
    }

    [Fact]
    public void HelicoptersMakePassesByThePlayerAndJeepsDriveBetweenTheirStops()
    {
        Vector3 player = Level().position;
        Transform heli = Commands.Find("Helicopter").transform;
        Vector3 heading = heli.forward;
        // A change of heading of more than one degree marks the end of the helicopter's straight
        // pass.
        Assert.True(WaitFor(() => Vector3.Angle(heli.forward, heading) > 1, 20));
        // A pass ends near a point 300 from the player along x or z, at the helicopter's height (and it has
        // already flown a frame's way on).
        Vector3 end = heli.position - player;
        Assert.Equal(40, end.y, 3);
        Vector3[] ends = { Vector3.right, Vector3.left, Vector3.forward, Vector3.back };
        // For example, an end 300 along +x at height 40 measures 0 from Vector3.right*300+up*40,
        // and the 21 allows for the frame flown since.
        Assert.InRange(ends.Min(e => Vector3.Distance(e * 300 + Vector3.up * 40, end)), 0f, 21f);

        var jeep = Game.Get<NavMeshAgent>("Jeep");
        Vector3[] stops = Game.Get<MoveJeep>("Jeep").Targets.Select(t => t.position).ToArray();
        Assert.Contains(jeep.destination, stops);
        Vector3 first = jeep.destination;
        // The jeep counts as arrived within 5 units of its stop.
        Assert.True(WaitFor(() => Vector3.Distance(jeep.transform.position, first) <= 5, 20));
        Game.Wait(0.1f);
        // A tenth of a second after arriving, the jeep's next destination is again one of its
        // stops.
        Assert.Contains(jeep.destination, stops);
    }

    [Fact]
    public void RobotsRoamNearThePlayerFireAtItAndBreakApartWhenKilled()
    {
        Vector3 player = Level().position;
        string[] robots = { "Robot1", "Robot2", "FlyingBot" };
        Vector3[] start = robots.Select(r => Commands.Find(r).transform.position).ToArray();
        Game.Wait(15);
        for (int i = 0; i < robots.Length; i++)
        {
            Assert.NotEqual(start[i], Commands.Find(robots[i]).transform.position);
            // Each robot's destination stays within 40 of where the player started.
            Assert.InRange(Vector3.Distance(Game.Get<NavMeshAgent>(robots[i]).destination, player), 0f, 40f);
            Assert.True(Shots(robots[i] + "/Top/Guns/Launcher1") > 0, robots[i] + " fired no rocket");
        }
        // The ground robot attacks again after its reload.
        int volley = Shots("Robot1/Top/Guns/Launcher1");
        Game.Wait(10);
        Assert.True(Shots("Robot1/Top/Guns/Launcher1") > volley);

        // Parts are gathered before the kill, because they are detached from the robot when it
        // dies.
        Transform[][] parts = robots.Select(r => Commands.Find(r).GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("Part")).ToArray()).ToArray();
        foreach (string robot in robots) Game.Get<HealthController>(robot).getHitWithDamage(1000);
        Assert.All(parts.SelectMany(p => p), part => Assert.True(part.parent == null && part.GetComponent<Rigidbody>() != null));
        // The dead robots walk no further.
        Vector3[] dead = robots.Select(r => Commands.Find(r).transform.position).ToArray();
        Game.Wait(1);
        Assert.Equal(dead, robots.Select(r => Commands.Find(r).transform.position));
        // Together with the earlier one second, this waits 5.1 s after the kill, and by then both
        // the robots and their parts are gone.
        Game.Wait(4.1f);
        Assert.DoesNotContain(Engine.Objects(), g => robots.Contains(g.name) || g.name.StartsWith("Part"));
    }

    [Fact]
    public void EachEnemyTankFlagShowsARivalOfTheHomeCountry()
    {
        Level();
        Country[] rivals = LocaleSelectionManager.EnemyMapping[Country.England];
        EnemyLocaleTagger[] flags = UnityEngine.Object.FindObjectsOfType<EnemyLocaleTagger>();
        Assert.Equal(3, flags.Length);
        foreach (EnemyLocaleTagger flag in flags)
        {
            Transform shown = Assert.Single(flag.Flags, f => f.gameObject.activeSelf);
            // A flag's position in Flags is read as a Country value, so Flags must be ordered like
            // the Country enum.
            Assert.Contains((Country)Array.IndexOf(flag.Flags, shown), rivals);
        }
    }
}
