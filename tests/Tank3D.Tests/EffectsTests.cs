/*
 * Checks the opening cut-scene, power-ups, exploding barrels, sounds and frame-driven visual
 * behaviours. Some tests run a real level scene. Others reset the engine and place their own
 * objects with Make inside Engine.Place, then step frames with Engine.Frame or Engine.Run. Barrels
 * builds groups of three barrels, each with an ExplosionManager, next to a tank, a rocket and a
 * wall. Spent and Blasts read back how many barrels have gone off and how many explosion clones
 * are still alive.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The opening cut-scene, power-ups, barrels, sounds and visual behaviours: through the level scene where it
/// holds them, else placed through the engine stand-in as a level scene holds them.</summary>
public class EffectsTests
{
    /// <summary>
    /// Counts live objects with exactly this name, so "(Clone)" must be part of the name for
    /// spawned copies.
    /// </summary>
    static int Count(string name) { return Engine.Objects().Count(g => g.name == name); }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        // The tag is set at creation, because the barrel tests tell a tank or rocket apart from
        // the untagged wall by tag.
        var go = new GameObject(name) { tag = tag };
        // Passing false keeps the child's local position, rotation and scale instead of its world
        // ones.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static T Make<T>(string name, Transform parent = null) where T : Component { return Make(name, parent).AddComponent<T>(); }

    // A level's effects manager, barrel groups of three (each barrel a child with its Explosive), a tank and a rocket.
    static ExplosionManager[] Barrels(int groups)
    {
        // Starts from an empty engine, so only the objects placed below exist.
        Engine.Reset();
        var managers = new ExplosionManager[groups];
        Engine.Place(() =>
        {
            Make<EffectsManager>("EffectsManager");
            Make("PlayerTank", null, "PlayerTank").AddComponent<BoxCollider>();
            Make("Rocket", null, "Rocket").AddComponent<BoxCollider>();
            Make("Wall").AddComponent<BoxCollider>();
            for (int g = 0; g < groups; g++)
            {
                managers[g] = Make<ExplosionManager>("Barrels" + (g + 1));
                // Each group's barrels are children of that group's manager. This lets a hit name
                // a barrel by its path, such as Barrels1/Barrel2.
                managers[g].Explosives = Enumerable.Range(1, 3).Select(i => Make<Explosive>("Barrel" + i, managers[g].transform)).ToArray();
            }
        });
        // One frame, so the placed behaviours are running before any hit.
        Engine.Frame();
        return managers;
    }

    /// <summary>
    /// A barrel that has gone off has its Explosive disabled, so this counts the group's spent
    /// barrels.
    /// </summary>
    static int Spent(ExplosionManager group) { return group.Explosives.Count(b => !b.enabled); }
    static int Blasts() { return Count("BarrelExplosion(Clone)"); }

    [Fact]
    public void OpeningCutSceneWrecksTheNearestTanksThenHandsOverAfter18Seconds()
    {
        // Runs a single frame of level 1 on fresh prefs.
        Game.Level(1, Engine.FrameTime);
        var scene = Game.Get<Cinematics>("Cinematics");
        var far = (GameObject)UnityEngine.Object.Instantiate(scene.Tanks[1], new Vector3(0, 0, 900), Quaternion.identity);
        // A copy of a cut-scene tank is put 900 units away and placed first in the list, so
        // Skip(1) below means every tank except the far one.
        scene.Tanks = new[] { far }.Concat(scene.Tanks).ToArray();
        Game.Wait(0.1f);
        var camera = Game.Get<Camera>("Main Camera");
        var radar = Game.Get<Radar>("Radar");
        Assert.False(camera.enabled || radar.enabled);
        var jets = Engine.Objects().Where(g => g.name == "Jet(Clone)").Select(g => g.GetComponent<AirStrikeJet>().targetShip).ToArray();
        // A jet is sent at each of the original tanks and none at the far copy. Names are sorted
        // because spawn order is not part of the check.
        Assert.Equal(scene.Tanks.Skip(1).OrderBy(t => t.name), jets.OrderBy(t => t.name));

        Game.Wait(8);
        foreach (GameObject tank in scene.Tanks)
        {
            Assert.Empty(tank.GetComponentsInChildren<AIController>(true));
            Assert.NotNull(tank.GetComponent<DestroyTankCinematics>().turret.GetComponent<Rigidbody>());
            Assert.Equal(Color.black, tank.GetComponent<Renderer>().material.color);
            // After 8 s every tank has lost its AI, its turret has a rigidbody, and it is painted
            // black. The far copy is also wrecked but keeps 40 health, while the tanks that were
            // struck drop to 0.
            Assert.Equal(tank == far ? 40f : 0f, tank.GetComponent<HealthController>().health);
        }
        Assert.Equal(4, Count("Smoke(Clone)"));
        Assert.All(scene.mudSpurt, m => Assert.True(m.activeSelf));

        Game.Wait(10);
        // At about 18 s the camera and radar come back and the cut-scene object is switched off.
        Assert.True(camera.enabled && radar.enabled);
        Assert.False(scene.gameObject.activeSelf);
    }

    [Fact]
    public void APowerUpTouchedIsAppliedAndReclaimedAndOneLeftAgesOut()
    {
        Game.Level(2, Engine.FrameTime);
        int shields = 0;
        Action picked = () => shields++;
        // A static event outlives the test, so the handler is removed in finally even if an
        // assertion fails.
        PowerUpManager.OnShiledPickedEvent += picked;
        try
        {
            Game.Wait(0.1f);
            Commands.Run("trigger PlayerTank SHIELD(Clone)");
            Game.Wait(0.1f);
            Assert.Equal(1, shields);
            Assert.True(Commands.Find("PlayerTank/Shield").activeSelf);
            // One pick-up fires the event once, turns on the tank's Shield child and removes the
            // clone.
            Assert.Equal(0, Count("SHIELD(Clone)"));
        }
        finally { PowerUpManager.OnShiledPickedEvent -= picked; }

        Game.Wait(15);
        // By 15 s the shield has worn off. A HEALTH pick-up still lies in the level, and after 20
        // s more it too is gone.
        Assert.False(Commands.Find("PlayerTank/Shield").activeSelf);
        Assert.Equal(1, Count("HEALTH(Clone)"));
        Game.Wait(20);
        Assert.Equal(0, Count("HEALTH(Clone)"));
    }

    [Fact]
    public void PowerUpsActOnTheTankAndTheTimedOnesWearOff()
    {
        Game.Level(2, Engine.FrameTime);
        Game.Wait(0.1f);
        var tank = Game.Get<HealthController>("PlayerTank");
        var powers = tank.GetComponent<PowerUpManager>();
        BotControl bot = tank.GetComponent<BotControl>();
        tank.getHitWithDamage(50);
        powers.PowerUpAcquired(PickUpItem.PickUpItemEnumeration.HEALTH);
        // 50 damage and then a HEALTH pick-up restore full health, and the bar's scale goes back
        // to 1.
        Assert.Equal(100f, tank.health);
        Assert.Equal(1f, tank.HealthBarSlider.transform.localScale.x);

        powers.PowerUpAcquired(PickUpItem.PickUpItemEnumeration.EMP);
        // EMP takes the tank's damage off every enemy tank, each of which starts at 60.
        Assert.All(GameObject.FindGameObjectsWithTag("EnemyTank"), e => Assert.Equal(60 - tank.damage, e.GetComponent<HealthController>().health));

        powers.PowerUpAcquired(PickUpItem.PickUpItemEnumeration.NOS);
        powers.PowerUpAcquired(PickUpItem.PickUpItemEnumeration.ROCKETS);
        Assert.Equal(2f, bot._AnimControl.speed);
        Game.Press("FireButton", "OnClick");
        // With ROCKETS active, one click fires 4 guided rockets, where a normal click gives 2.
        Assert.Equal(4, Count("GuidedRocket(Clone)"));
        Game.Wait(powers.Duration);
        Assert.Equal(1f, bot._AnimControl.speed);
        // Once Duration has passed, NOS's doubled animation speed and the extra rockets both
        // revert.
        Assert.Equal(1f, bot._Rocket.Rounds);
    }

    [Fact]
    public void ATankHittingABarrelSetsItsGroupOffInAChain()
    {
        Game.Level(1, Engine.FrameTime);
        Game.Wait(0.1f);
        var group = Game.Get<ExplosionManager>("Barrels");
        // A tank hitting the middle barrel sets it off at once. Its neighbours follow one per 0.1
        // s, and all three blasts are gone within 2 s.
        Commands.Run("hit PlayerTank Barrels/Barrel2");
        Assert.Equal(1, Spent(group));
        Engine.Run(0.1f);
        Assert.Equal(2, Spent(group));
        Engine.Run(0.1f);
        Assert.Equal(3, Spent(group));
        Assert.Equal(3, Blasts());
        Engine.Run(2);
        Assert.Equal(0, Blasts());
    }

    [Fact]
    public void OnlyATankOrRocketSetsOffOnlyItsOwnGroupAndEachBarrelOnce()
    {
        ExplosionManager[] groups = Barrels(2);
        Commands.Run("hit Wall Barrels1/Barrel1");
        // The untagged wall does not set off a barrel.
        Assert.Equal(0, Spent(groups[0]));

        Commands.Run("hit Rocket Barrels1/Barrel1");
        Commands.Run("hit PlayerTank Barrels1/Barrel3");
        // Barrel1 is hit a second time after it has already gone off. A total of 3 blasts shows
        // each barrel goes off only once, and group 2 stays untouched.
        Commands.Run("hit Rocket Barrels1/Barrel1");
        Engine.Run(1);
        Assert.Equal(3, Spent(groups[0]));
        Assert.Equal(0, Spent(groups[1]));
        Assert.Equal(3, Blasts());
    }

    [Fact]
    public void SoundsPlayByNameOnlyWhileSoundIsOn()
    {
        Game.Menu();
        var sounds = UnityEngine.Object.FindObjectOfType<Tank3DSoundManager>();
        Game.Press("MainMenu", "OnSoundsPressed");
        sounds.Play(Tank3DSoundManager.Sound.Purchase);
        // The menu's sound button turns sound off, and Play then does nothing. Pressing it again
        // turns sound on, and only the named clip plays.
        Assert.False(sounds.Purchase.isPlaying);
        Game.Press("MainMenu", "OnSoundsPressed");
        sounds.Play(Tank3DSoundManager.Sound.Purchase);
        Assert.True(sounds.Purchase.isPlaying);
        Assert.False(sounds.Shield.isPlaying);
    }

    [Fact]
    public void GunFireLoopsUntilStoppedAndStopsWithSoundOff()
    {
        Engine.Reset();
        // Clears the saved sound setting, so the manager starts with sound on and GunFire plays.
        PlayerPrefs.DeleteAll();
        Tank3DSoundManager sounds = null;
        Engine.Place(() => sounds = Make<Tank3DSoundManager>("SoundManager"));
        sounds.Play(Tank3DSoundManager.Sound.GunFire);
        Assert.True(sounds.GunFire.loop && sounds.GunFire.isPlaying);
        PreferenceManager.setSoundStatus(false);
        sounds.Stop(Tank3DSoundManager.Sound.GunFire);
        // With sound off, Stop also clears the loop, not just the playback.
        Assert.False(sounds.GunFire.loop || sounds.GunFire.isPlaying);
    }

    [Fact]
    public void VisualBehavioursMoveTheirValuesFrameByFrame()
    {
        Engine.Reset();
        Rotate1 spin = null; RotateFan fan = null; BlinkScript blink = null; FadeInSprite fade = null; BounceObject bob = null;
        LightIntensityAnimator pulse = null; TrailRendererHelper trail = null; Tank3DAnimator arrows = null;
        laserScript laser = null; ScaleLaser grow = null; Explosion blast = null;
        Engine.Place(() =>
        {
            spin = Make<Rotate1>("Radar");
            spin.speed = new Vector3(0, 90, 0);
            fan = Make<RotateFan>("Fan");
            blink = Make<BlinkScript>("WarningDisc");
            blink.BlinkTime = 0.1f;
            fade = Make<FadeInSprite>("Fade");
            bob = Make<BounceObject>("Bob");
            pulse = Make<LightIntensityAnimator>("Lights");
            pulse.lights = new[] { Make<Light>("Light", pulse.transform) };
            trail = Make<TrailRendererHelper>("Trail");
            arrows = Make<Tank3DAnimator>("Arrows");
            arrows.ArrowsPerSecond = 10;
            arrows.Arrows = Enumerable.Range(1, 3).Select(i => Make("Arrow" + i, arrows.transform).transform).ToArray();
            laser = Make<laserScript>("Laser");
            Make<LineRenderer>("Beam", laser.transform);
            grow = Make<ScaleLaser>("Beam2");
            blast = Make<Explosion>("Explosion");
            blast.duration = 0.5f;
            blast.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
            blast.gameObject.SetActive(false);
        });
        // The trail's time is still 0 before the first frame and becomes 5 after it, so the
        // behaviour sets it on its first update.
        Assert.Equal(0f, trail.GetComponent<TrailRenderer>().time);
        var log = new StringWriter();
        TextWriter console = Console.Out;
        // Behaviours write their exceptions and errors to the console. Capturing it lets the final
        // checks fail the test on any of them, and finally restores the console.
        Console.SetOut(log);
        try
        {
            Engine.Frame();
            Quaternion spun = spin.transform.rotation, fanned = fan.transform.rotation;
            Assert.Equal(5f, trail.GetComponent<TrailRenderer>().time);
            // Its first frame moves the warning disc to y = −65.
            Assert.Equal(-65f, blink.transform.position.y);
            blast.CreatePool();
            Explosion spawned = blast.Spawn(Vector3.one);
            Engine.Run(0.1f);
            // 0.1 s into the 0.5 s blast, on a linear curve, the spawned copy's scale lies between
            // 0.7 and 0.9.
            Assert.InRange(spawned.transform.localScale.x, 0.7f, 0.9f);
            // At 10 arrows per second, 0.1 s lights exactly one of the three arrows. The 0.1 s
            // blink time has also hidden the disc by then.
            Assert.Equal(1, arrows.Arrows.Count(a => a.gameObject.activeSelf));
            Assert.False(blink.renderer.enabled);
            laser.endPoint.position = new Vector3(0, 0, 30);
            Engine.Run(0.8f);
            // At 0.9 s the 0.5 s blast has finished, and its pooled copy is inactive again.
            Assert.False(spawned.gameObject.activeSelf);
            Assert.NotEqual(spun, spin.transform.rotation);
            Assert.NotEqual(fanned, fan.transform.rotation);
            Assert.True(fade.GetComponent<tk2dSprite>().color.a > 0.9f);
            Assert.True(bob.transform.localPosition.y > 0.5f);
            Assert.True(pulse.lights[0].intensity > 4);
            // The beam's far end follows the laser's end point, which was moved to z = 30 before
            // the last run.
            Assert.Equal(new Vector3(0, 0, 30), laser.GetComponentInChildren<LineRenderer>().GetPosition(1));
            Assert.True(grow.transform.localScale.z > 20);
        }
        finally { Console.SetOut(console); }
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.DoesNotContain("Error", log.ToString());
    }
}
