using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    static HealthController Level(int level = 1)
    {
        Game.Start();
        Application.LoadLevel("LevelScene" + level);
        Game.Wait(0.1f);
        Assert.Equal("LevelScene" + level, Application.loadedLevelName);
        return Game.Get<HealthController>("PlayerTank");
    }

    static T[] Spawned<T>(string prefab) where T : Component
    {
        return Engine.Objects().Where(g => g.name == prefab + "(Clone)").Select(g => g.GetComponent<T>()).ToArray();
    }

    [Fact]
    public void MissionStartsFromTheMenuOpenTheirLevelScenes()
    {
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
        Assert.InRange(turned, 30f, 90f);
        Assert.Equal(0f, tank.Find("Turret").eulerAngles.y, 3);

        Commands.Run("stick 0 0");
        Game.Wait(1);
        Assert.Equal(turned, tank.eulerAngles.y, 1);

        Tank3DGamePlayTutorial.HaltMovement = true;
        Commands.Run("stick -1 0");
        Game.Wait(1);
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
        Assert.Equal(2, rockets.Length);
        Assert.All(rockets, r => Assert.Equal(player.damage, r.damage));
        Assert.All(rockets, r => Assert.Equal("follow", r.target.name));
        RocketScript[] shells = Spawned<RocketScript>("Shell");
        Assert.Equal(2, shells.Length);
        Assert.All(shells, s => Assert.Equal(5f, s.damage));

        Game.Press("FireButton", "OnButtonDown");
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
        for (int shot = 0; shot < 2; shot++)
        {
            Game.Press("FireButton", "OnClick");
            Commands.Run("hit GuidedRocket(Clone) Enemy1");
            Commands.Run("hit GuidedRocket(Clone) Enemy1");
        }
        Assert.Equal(0f, enemy.health);
        Assert.Equal(0f, enemy.HealthBarSlider.transform.localScale.x);
        Assert.Equal(1, deaths);
        Assert.Empty(Spawned<GuidedRocket>("GuidedRocket"));

        Game.Press("GunButton", "OnClick");
        Commands.Run("hit Shell(Clone) Enemy2");
        Assert.Equal(55f, Game.Get<HealthController>("Enemy2").health);
    }
}
