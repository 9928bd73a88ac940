// The tank battle's scene, "LevelScene<N>" for each level of the mission grid and "LevelScene-1" for the random
// contract: the player's tank, the tagged enemies, the camera, the joystick and fire buttons, and the prefabs the
// weapons spawn. Enemies are tagged units the battle counts, with a health bar; EnemyUnits makes them tanks and adds
// the other enemy units.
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
        if (SniperLevel()) { BuildSniperLevel(); return; }
        Add<Tank3DSoundManager>("SoundManager");
        var camera = Add<Camera>("Main Camera");
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<CameraEffects>().myCamera = camera.gameObject;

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
        // The tank's body, which the enemy tanks' rays meet (their sight of it, their route past it).
        player.gameObject.AddComponent<BoxCollider>().size = new Vector3(4, 3, 7);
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

        Barrels();
        PowerUps(prefabs, player);
        OpeningCutScene(prefabs, camera);
        EnemyUnits(prefabs);
        Keyboard(prefabs, player, bot);
        Hud(player);
        GameplayTutorial(fire.transform, camera);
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
    static GameObject Enemy(string name, Vector3 position)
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
        return enemy.gameObject;
    }

    // A barrel group that a tank or a rocket sets off in a chain, and the effects manager whose BarrelExplosion (a
    // blank placeholder) each blast copies.
    static void Barrels()
    {
        Add<EffectsManager>("EffectsManager");
        var group = Add<ExplosionManager>("Barrels");
        group.transform.position = new Vector3(-25, 0, 30);
        group.Explosives = Parts<Explosive>(group.transform, "Barrel", 3);
    }

    // The power-ups: the spawner puts one out in turn at two points ahead of the player's tank, which applies what it
    // touches (its Shield starts down). The shield comes first, as the first mission's tutorial tells of it first.
    static void PowerUps(Transform prefabs, HealthController player)
    {
        var powers = player.gameObject.AddComponent<PowerUpManager>();
        powers.Shield = Add<Transform>("Shield", player.transform).gameObject;
        powers.Shield.SetActive(false);
        var spawner = Add<PowerUpSpawner>("PowerUpSpawner");
        PickUpItem.PickUpItemEnumeration[] types =
        {
            PickUpItem.PickUpItemEnumeration.SHIELD, PickUpItem.PickUpItemEnumeration.HEALTH,
            PickUpItem.PickUpItemEnumeration.NOS, PickUpItem.PickUpItemEnumeration.EMP, PickUpItem.PickUpItemEnumeration.ROCKETS,
        };
        spawner.Items = new PickUpItem[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            spawner.Items[i] = Add<PickUpItem>(types[i].ToString(), prefabs);
            spawner.Items[i].PickUpType = types[i];
        }
        spawner.SpawnPoints = Parts<Transform>(spawner.transform, "SpawnPoint", 2);
        spawner.SpawnPoints[0].position = new Vector3(0, 0, 20);
        spawner.SpawnPoints[1].position = new Vector3(-15, 0, 35);
    }

    // The HUD radar, and in the first mission the opening cut-scene: three jets strike the wreck tanks far ahead, the
    // mud spurts, and after 18 s the player's camera (Main Camera) and radar come on. Other levels open with both on.
    static void OpeningCutScene(Transform prefabs, Camera tankCamera)
    {
        var radar = Add<Radar>("Radar");
        if (Application.loadedLevelName != "LevelScene1") return;
        radar.enabled = tankCamera.enabled = false;
        var jet = Add<AirStrikeJet>("Jet", prefabs);
        jet.gameObject.AddComponent<AudioSource>();
        Engine.Prefabs["Prefabs/Jet"] = jet.gameObject;
        var smoke = Add<Transform>("Smoke", prefabs).gameObject;

        var scene = Add<Cinematics>("Cinematics");
        scene.CinematicsObject = scene.gameObject;
        scene.cam = Add<Camera>("CinematicsCamera", scene.transform);
        scene.instantiatePoint = Add<Transform>("JetStart", scene.transform).gameObject;
        scene.TankCamera = tankCamera.gameObject;
        scene.Radar = radar.gameObject;
        scene.mudSpurt = Blanks(scene.transform, "MudSpurt", 4);
        foreach (GameObject spurt in scene.mudSpurt) spurt.SetActive(false);
        scene.Tanks = new GameObject[3];
        for (int i = 0; i < 3; i++) scene.Tanks[i] = WreckTank("WreckTank" + (i + 1), new Vector3(60 * (i - 1), 0, 450 + 20 * (i % 2)), smoke);
    }

    // A tank the cut-scene wrecks, untagged so the battle does not count it: the AI child and agent that the wreck
    // loses, the strike point that a jet's blast shows on, and a gun and turret with no body of their own until flung.
    static GameObject WreckTank(string name, Vector3 position, GameObject smoke)
    {
        var wreck = Add<DestroyTankCinematics>(name);
        wreck.transform.position = position;
        wreck.gameObject.AddComponent<HealthController>().TotalHealth = 40;
        wreck.gameObject.AddComponent<NavMeshAgent>();
        Add<AIController>("AIController", wreck.transform);
        var strike = Add<AirCraftExplosion>("Strike", wreck.transform);
        strike.explosionPrefab = Add<Transform>("Explosion", strike.transform).gameObject;
        strike.explosionPrefab.SetActive(false);
        wreck.toBlackenOnDeath = new Renderer[] { wreck.gameObject.AddComponent<MeshRenderer>() };
        wreck.deadColor = Color.black;
        wreck.gun = Engine.Solid(Add<Transform>("Gun", wreck.transform).gameObject);
        wreck.turret = Engine.Solid(Add<Transform>("Turret", wreck.transform).gameObject);
        wreck.forceVectorGun = new Vector3(0, 5, 0);
        wreck.forceVectorTurret = new Vector3(0, 8, 0);
        wreck.SmokeEffect = smoke;
        wreck.destroyAfterTime = 7.5f;
        return wreck.gameObject;
    }

    // The keyboard's tank: the arrows drive the tracks' wheels, A and D turn the turret, Space fires the turret's
    // rocket launcher. The tracks are a part of their own, so the fire buttons' messages to the tank reach BotControl alone.
    static void Keyboard(Transform prefabs, HealthController player, BotControl bot)
    {
        var rocket = Add<ConstantForce>("Rocket", prefabs);
        rocket.gameObject.AddComponent<RocketScript>();
        rocket.tag = "Rocket";
        var tracks = Add<TankController>("Tracks", player.transform);
        tracks.TankTurret = bot.Top.gameObject;
        tracks.gunController = bot._Gun;
        tracks.rocketController = Add<RocketController>("Launcher", bot.Top);
        tracks.rocketController.rocketConstant = rocket;
        tracks.rocketController.damage = player.damage;
        tracks.rocketController.OverrideDamage = true;
        player.gameObject.AddComponent<KeyBoardController>().Tank = tracks;
    }

    // The HUD (kills, health and power bars, the refill and power buttons, pause), the result screen it opens and the
    // level controller that counts the tagged enemies. The HUD's player is the tank; its sniper parts stay off.
    static void Hud(HealthController player)
    {
        var sniper = Add<MouseLook>("MouseLook");
        sniper.gameObject.SetActive(false);
        var gameItems = Add<Transform>("GameItems").gameObject;
        foreach (string control in new[] { "Joystick", "FireButton", "GunButton" }) GameObject.Find(control).transform.SetParent(gameItems.transform);
        var hud = HudAndResult(sniper, gameItems);

        var pilot = player.gameObject.AddComponent<PlayerScript>();
        hud.player = pilot;
        pilot.hudScript = hud;
        pilot.controlScript = sniper;
        pilot.radar = Object.FindObjectOfType<Radar>();

        Set(Add<Tank3DLevelController>("LevelController"), "hudscript", hud);
    }

    // What the tank battle's and the sniper's HUDs share: the HUD with its bars and counts (parts named after its
    // fields), the store and pause panel, and the result screen, which turns off the HUD, the game's controls and the
    // sniper's scope.
    static HudScript HudAndResult(MouseLook sniper, GameObject gameItems)
    {
        Add<tk2dUIManager>("tk2dUIManager");
        Add<CNThrowableTouchpad>("TouchPad").tag = "_TouchPad";
        Add<AudioSource>("AudioSource");
        var hud = Add<HudScript>("Hud");
        hud.tag = "Hud";
        hud.hudItems = Add<Transform>("HudItems", hud.transform).gameObject;
        foreach (string part in new[] { "txtEnemyCount", "enemiesKilledBar", "PowerBar", "txtCoin", "PauseButton" })
            Add<Transform>(part, hud.hudItems.transform);
        hud.HealthBar = Add<Transform>("HealthBar", hud.hudItems.transform).gameObject;
        hud.gameItems = gameItems;
        hud.store = Add<NewStoreScript>("Store");
        hud.store.gameObject.SetActive(false);
        hud.pausePanel = Add<Transform>("PausePanel", hud.transform).gameObject;
        hud.pausePanel.SetActive(false);

        var result = Add<LevelWinFail>("LevelFailComplete");
        hud.levelFailComplete = result.gameObject;
        result.HudItems = hud.hudItems;
        result.GameItems = hud.gameItems;
        result.ControlScript = sniper;
        var spark = Add<VictorySparkAnim>("VictorySpark", result.transform);
        spark.WinTitle = result.WinTitle = Title("WinTitle", result.transform);
        spark.FailTitle = result.LoseTitle = Title("LoseTitle", result.transform);
        result.WinTitle.AddComponent<AudioSource>();
        result.gameObject.SetActive(false);
        return hud;
    }

    // A result title: off until the result shows it, shaking the camera as it lands.
    static GameObject Title(string name, Transform parent)
    {
        var title = Add<CameraShake>(name, parent);
        title.enabled = false;
        title.gameObject.SetActive(false);
        return title.gameObject;
    }

    static ConstantForce enemyShell;

    // The enemy units: the three enemies become tanks on their hulls (agent, rocket turret, the AI that the
    // difficulty manager tunes, the rival's flag), with safe points to hide at; a SAM site, a land turret, a
    // wandering and a patrolling ship, a helicopter, a jeep, and three robots that the battle counts as enemies.
    static void EnemyUnits(Transform prefabs)
    {
        enemyShell = Add<ConstantForce>("EnemyShell", prefabs);
        enemyShell.gameObject.AddComponent<RocketScript>();
        enemyShell.tag = "Rocket";

        Add<DifficultyManager>("DifficultyManager");
        for (int i = 1; i <= 3; i++) EnemyTank(i);
        for (int i = 1; i <= 2; i++)
        {
            var safe = Add<SafePoints>("SafePoint" + i);
            safe.isSafe = true;
            safe.transform.position = new Vector3(i == 1 ? -40 : 40, 0, -20);
        }

        var sam = Add<HealthController>("SAM1");
        sam.tag = "SAM";
        sam.TotalHealth = 60;
        sam.transform.position = new Vector3(-60, 0, 100);
        sam.gameObject.AddComponent<Tank3DSAMController>();
        foreach (Tank3DSAMCannon cannon in Parts<Tank3DSAMCannon>(sam.transform, "Cannon", 2))
        {
            cannon.enabled = false;
            cannon.BulletPrefab = enemyShell.gameObject;
            cannon.ShootHeight = 30;
            cannon.LaunchSpeed = 20;
            cannon.StrikeSpeed = 80;
            cannon.TimeBetweenFire = 2;
        }

        LandTurret("LandTurret", null).transform.position = new Vector3(60, 0, 100);

        var ship = Add<MoveShip>("Ship");
        ship.transform.position = new Vector3(-80, 0, -40);
        ship.gameObject.AddComponent<HealthController>();
        ship.gameObject.AddComponent<ShipController>().shipTurrets = new TurretController[] { LandTurret("ShipTurret", ship.transform) };

        var hover = Add<MoveHoverShip>("HoverShip");
        hover.transform.position = new Vector3(80, 0, -40);
        hover.targetParent = Add<Transform>("Route");
        WayPoint[] route = Parts<WayPoint>(hover.targetParent, "WayPoint", 3);
        for (int i = 0; i < route.Length; i++) route[i].transform.position = new Vector3(80 - 30 * i, 0, -40 - 20 * (i % 2));
        var body = Add<BounceObject>("Body", hover.transform);
        body.gameObject.AddComponent<LookAtMoveDirection>();
        Add<AIController>("AIController", body.transform);
        Add<LookAtScript>("Gunner", body.transform);
        LandTurret("HoverTurret", hover.transform);

        Add<HelicopterHelper>("Helicopter").transform.position = new Vector3(0, 40, -150);

        var jeep = Add<MoveJeep>("Jeep");
        jeep.gameObject.AddComponent<NavMeshAgent>().speed = 10;
        jeep.transform.position = new Vector3(0, 0, 150);
        jeep.Targets = Parts<Transform>(Add<Transform>("JeepStops"), "JeepStop", 3);
        for (int i = 0; i < jeep.Targets.Length; i++) jeep.Targets[i].position = new Vector3(60 * (i - 1), 0, 150 + 40 * (i % 2));

        var ground = Robot("Robot1", new Vector3(-40, 0, -60)).AddComponent<EnemyController>();
        ground.Top = Add<Transform>("Top", ground.transform);
        ground.FireController = Weapons(Add<TurretControllerTransformer>("Guns", ground.Top));
        ground.PhysicsObjects = Parts<Transform>(ground.transform, "Part", 2);
        ground.NavigationSampleMin = 20;
        ground.NavigationSampleMax = 40;

        var roamer = Robot("Robot2", new Vector3(40, 0, -60)).AddComponent<NewBehaviourScript>();
        roamer.Top = Add<Transform>("Top", roamer.transform);
        roamer.FireController = Weapons(Add<TurretControllerTransformer>("Guns", roamer.Top));
        roamer.PhysicsObjects = Parts<Transform>(roamer.transform, "Part", 2);
        roamer.NavigationSampleMin = 20;
        roamer.NavigationSampleMax = 40;
        roamer.ReloadTime = 5;

        var flyer = Robot("FlyingBot", new Vector3(0, 0, -90)).AddComponent<FlyingBot>();
        flyer.playerTarget = GameObject.FindGameObjectWithTag("PlayerTank");
        flyer.hc = flyer.GetComponent<HealthController>();
        flyer.Top = Add<Transform>("Top", flyer.transform);
        flyer.FireController = Weapons(Add<TurretControllerTransformer>("Guns", flyer.Top));
        flyer.FireControllerFlying = Weapons(Add<TurretControllerTransformer>("FlyingGuns", flyer.transform));
        flyer.PhysicsObjects = Parts<Transform>(flyer.transform, "Part", 2);
        flyer.ReloadTime = 5;
    }

    // Enemy<i> on its hull: the hull drives on its agent and fires the turret's launcher (a rocket deals twice its
    // 5), the AI rides on the tagged enemy (the second is told to hide) and the aim's "follow" point moves to the
    // hull, whose flag shows a rival country.
    static void EnemyTank(int i)
    {
        Transform enemy = GameObject.Find("Enemy" + i).transform;
        var hull = Add<NavMeshAgent>("EnemyTank" + i);
        hull.transform.position = enemy.position;
        enemy.SetParent(hull.transform);
        enemy.Find("follow").SetParent(hull.transform, false);
        var turret = Add<Transform>("Turret", hull.transform);
        var launcher = Launcher("Launcher", turret);
        launcher.damage = 5;
        hull.gameObject.AddComponent<EnemyBotControl>()._Rocket = new[] { launcher };
        var ai = enemy.gameObject.AddComponent<EnemyTankAI>();
        ai.turret = turret.gameObject;
        ai._Diff_Level = i;
        ai.Hide = i == 2;
        var flag = Add<EnemyLocaleTagger>("Flag", hull.transform);
        flag.Flags = System.Array.ConvertAll(System.Enum.GetNames(typeof(LocaleSelectionManager.Country)), c => Add<Transform>(c, flag.transform));
    }

    // A robot: an enemy as the battle counts it, walking on its agent at its stride's pace.
    static GameObject Robot(string name, Vector3 position)
    {
        GameObject robot = Enemy(name, position);
        robot.AddComponent<NavMeshAgent>().speed = 1.5f;
        return robot;
    }

    // A land turret, or a ship's: its rotator turns toward the player and its two barrels aim, firing every ROF.
    static LandTurretController LandTurret(string name, Transform parent)
    {
        var turret = Weapons(Add<LandTurretController>(name, parent));
        turret.turretDamage = 8;
        turret.Barrelrotator = Add<Transform>("Rotator", turret.transform).gameObject;
        turret.Barrels = Blanks(turret.Barrelrotator.transform, "Barrel", 2);
        return turret;
    }

    // A turret's gun and its three rocket launchers, firing the enemies' shell.
    static T Weapons<T>(T turret) where T : TurretController
    {
        turret.bulletController = Gun("Gun", turret.transform, enemyShell);
        turret.rocketController_01 = Launcher("Launcher1", turret.transform);
        turret.rocketController_02 = Launcher("Launcher2", turret.transform);
        turret.rocketController_03 = Launcher("Launcher3", turret.transform);
        return turret;
    }

    static RocketController Launcher(string name, Transform parent)
    {
        var launcher = Add<RocketController>(name, parent);
        launcher.rocketConstant = enemyShell;
        return launcher;
    }
}
