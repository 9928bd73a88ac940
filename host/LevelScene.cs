// The tank battle's scene, "LevelScene<N>" for each level of the mission grid and "LevelScene-1" for the random
// contract: the player's tank, the tagged enemies, the camera, the joystick and fire buttons, and the prefabs the
// weapons spawn. Enemies are the plainest units the battle counts: tagged, with a health bar and nothing else.
using UnityEngine;

public static partial class Scenes
{
    const int GridLevels = 10;

    static Scenes()
    {
        table.Add("LevelScene-1", BuildLevel);
        for (int i = 1; i <= GridLevels; i++) table.Add("LevelScene" + i, BuildLevel);
    }

    static void BuildLevel()
    {
        Add<Tank3DSoundManager>("SoundManager");
        var camera = Add<Camera>("Main Camera");
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<CameraEffects>().myCamera = camera;

        // Prefabs sit under an inactive holder, so they are not in play; their clones are.
        var prefabs = Add<Transform>("Prefabs");
        prefabs.gameObject.SetActive(false);
        var rocket = Add<GuidedRocket>("GuidedRocket", prefabs);
        rocket.tag = "Rocket";
        var shell = Add<ConstantForce>("Shell", prefabs);
        shell.gameObject.AddComponent<RocketScript>().IsBullet = true;
        shell.tag = "Rocket";

        for (int i = 1; i <= 3; i++) Enemy("Enemy" + i, new Vector3(30 * (i - 2), 0, 80 - 20 * (i % 2)));

        var player = Add<HealthController>("PlayerTank");
        player.tag = "PlayerTank";
        player.damage = 20;
        player.HealthBarSlider = Add<Transform>("Slider", Add<Transform>("HealthBar", player.transform)).gameObject;
        player.gameObject.AddComponent<TankParticleEffectsController>();
        var bot = player.gameObject.AddComponent<BotControl>();
        bot.Root = bot.Base = player.transform;
        bot.Top = Add<TurretAimScript>("Turret", player.transform).transform;
        bot.Top.gameObject.AddComponent<Animator>();
        bot._Rocket = Add<PlayerTurret>("RocketLauncher", bot.Top);
        bot._Rocket.RocketInstance = rocket;
        bot._Rocket.Rounds = 1;
        bot._Rocket.RocketPods = new[] { Add<Transform>("Pod1", bot.Top).gameObject, Add<Transform>("Pod2", bot.Top).gameObject };
        bot._Gun = Gun("Gun1", bot.Top, shell);
        bot._Gun2 = Gun("Gun2", bot.Top, shell);

        var stick = Add<CNJoystick>("Joystick");
        stick.gameObject.AddComponent<SingleJoyStickController>().joystick = stick;
        var fire = Add<NGUIButtonOnClickFire>("FireButton");
        fire.target = player.gameObject;
        fire.message = "fireRocket";
        fire.gameObject.AddComponent<FiringButtonController>();
        var guns = Add<NGUIButtonOnClickFire>("GunButton");
        guns.target = player.gameObject;
        guns.message = "fireGunBullets";
    }

    static GunController Gun(string name, Transform turret, ConstantForce shell)
    {
        var gun = Add<GunController>(name, turret);
        gun.rocketConstant = shell;
        gun.damage = 5;
        return gun;
    }

    // An enemy the battle counts: tagged, in sight of the player's turret, with a health bar (and the aim sprite
    // beside it), the "follow" point that the aim locks on and the AIController child that a hit consults.
    static void Enemy(string name, Vector3 position)
    {
        var enemy = Add<HealthController>(name);
        enemy.tag = "EnemyTank";
        enemy.transform.position = position;
        enemy.TotalHealth = 60;
        enemy.gameObject.AddComponent<MeshRenderer>();
        enemy.gameObject.AddComponent<TankParticleEffectsController>();
        var bar = Add<Transform>("HealthBar", enemy.transform);
        enemy.HealthBarSlider = Add<Transform>("Slider", bar).gameObject;
        Add<Transform>("Aim", bar);
        Add<Transform>("follow", enemy.transform);
        Add<AIController>("AIController", enemy.transform);
    }
}
