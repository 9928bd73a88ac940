using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Barrels, sounds and visual behaviours. The level scene is not in the host yet, so the barrels and
/// behaviours are placed through the engine stand-in as a level scene holds them.</summary>
public class EffectsTests
{
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static T Make<T>(string name, Transform parent = null) where T : Component { return Make(name, parent).AddComponent<T>(); }

    // A level's effects manager, barrel groups of three (each barrel a child with its Explosive), a tank and a rocket.
    static ExplosionManager[] Barrels(int groups)
    {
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
                managers[g].Explosives = Enumerable.Range(1, 3).Select(i => Make<Explosive>("Barrel" + i, managers[g].transform)).ToArray();
            }
        });
        Engine.Frame();
        return managers;
    }

    static int Spent(ExplosionManager group) { return group.Explosives.Count(b => !b.enabled); }
    static int Blasts() { return Engine.Objects().Count(g => g.name == "BarrelExplosion(Clone)"); }

    [Fact]
    public void ATankHittingABarrelSetsItsGroupOffInAChain()
    {
        var group = Barrels(1)[0];
        Commands.Run("hit PlayerTank Barrels1/Barrel2");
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
        Assert.Equal(0, Spent(groups[0]));

        Commands.Run("hit Rocket Barrels1/Barrel1");
        Commands.Run("hit PlayerTank Barrels1/Barrel3");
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
        PlayerPrefs.DeleteAll();
        Tank3DSoundManager sounds = null;
        Engine.Place(() => sounds = Make<Tank3DSoundManager>("SoundManager"));
        sounds.Play(Tank3DSoundManager.Sound.GunFire);
        Assert.True(sounds.GunFire.loop && sounds.GunFire.isPlaying);
        PreferenceManager.setSoundStatus(false);
        sounds.Stop(Tank3DSoundManager.Sound.GunFire);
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
        Assert.Equal(0f, trail.GetComponent<TrailRenderer>().time);
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Engine.Frame();
            Quaternion spun = spin.transform.rotation, fanned = fan.transform.rotation;
            Assert.Equal(5f, trail.GetComponent<TrailRenderer>().time);
            Assert.Equal(-65f, blink.transform.position.y);
            blast.CreatePool();
            Explosion spawned = blast.Spawn(Vector3.one);
            Engine.Run(0.1f);
            Assert.InRange(spawned.transform.localScale.x, 0.7f, 0.9f);
            Assert.Equal(1, arrows.Arrows.Count(a => a.gameObject.activeSelf));
            Assert.False(blink.renderer.enabled);
            laser.endPoint.position = new Vector3(0, 0, 30);
            Engine.Run(0.8f);
            Assert.False(spawned.gameObject.activeSelf);
            Assert.NotEqual(spun, spin.transform.rotation);
            Assert.NotEqual(fanned, fan.transform.rotation);
            Assert.True(fade.GetComponent<tk2dSprite>().color.a > 0.9f);
            Assert.True(bob.transform.localPosition.y > 0.5f);
            Assert.True(pulse.lights[0].intensity > 4);
            Assert.Equal(new Vector3(0, 0, 30), laser.GetComponentInChildren<LineRenderer>().GetPosition(1));
            Assert.True(grow.transform.localScale.z > 20);
        }
        finally { Console.SetOut(console); }
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.DoesNotContain("Error", log.ToString());
    }
}
