// A sniper level's scene: "LevelScene<N>" when the level data makes level N of the current episode a sniper level.
// The sniper (the player on the level's post, its scope camera with the 24 guns, the ammo icons and the fire
// buttons), the HUD and result screen, the spawner with its unit prefabs and spawn point sets, the posts, the effect
// pools and the gun sounds. Units stand about 50 ahead (stand and deliver) or cross from left to right (escort); their
// bodies and the infantry's heads are box colliders, which the scope's ray meets.
using UnityEngine;

public static partial class Scenes
{
    const int SniperGuns = 24;

    static bool SniperLevel()
    {
        LevelData data = Methods.loadAndGetLevelData(Constants.CURRENT_EPISODE, int.Parse(Application.loadedLevelName.Substring("LevelScene".Length)));
        return data != null && data.isSniperLevel;
    }

    static void BuildSniperLevel()
    {
        // The sounds: the HUD's, the reloads.
        Add<Tank3DSoundManager>("SoundManager");
        var sounds = Add<Transform>("AudioContainer");
        Add<AudioSource>("SniperReload", sounds);
        Add<AudioSource>("AutoReload", sounds);
        var prefabs = Add<Transform>("Prefabs");
        prefabs.gameObject.SetActive(false);

        var player = Add<PlayerScript>("Player");
        var look = Scope(player, prefabs);
        var hud = SniperHud(player, look);
        player.hudScript = hud;
        player.controlScript = look;
        player.guns = look.Guns;
        player.HUDItems = hud.hudItems;
        player.GameItems = hud.gameItems;
        DialogTutorial(hud, player);
        player.shield = Add<Transform>("Shield", player.transform).gameObject;
        player.shield.transform.localScale = Vector3.zero;

        var spawner = Add<EnemySpawnManager>("SpawnManager");
        spawner.tag = "SpawnManager";
        spawner.player = player;
        spawner.hud = hud;
        spawner.simpleSoldierPrefab = Unit<EnemySoldierScript>("Soldier", prefabs, new Vector3(1, 2, 1));
        spawner.simpleSoldierPrefab.HeadArea = spawner.simpleSoldierPrefab.transform.Find("Head").gameObject;
        spawner.commandoPrefab = Unit<EnemyCommandoScript>("Commando", prefabs, new Vector3(1, 2, 1));
        spawner.commandoPrefab.rocketPrefab = Add<oldRocketScript>("Rocket", prefabs);
        spawner.humVPrefab = Unit<EnemyHUMVScript>("HUMV", prefabs, new Vector3(2, 2, 4));
        spawner.tankPrefab = Unit<EnemyTankScript>("Tank", prefabs, new Vector3(3, 2.5f, 5));
        spawner.helicopterPrefab = Unit<EnemyCopterScript>("Copter", prefabs, new Vector3(3, 2, 6));

        // Stand and deliver: infantry 50 ahead, vehicles 70 ahead, copters 60 ahead and 15 up.
        var sad = Add<Transform>("StandAndDeliver");
        var infantry = Points(Add<Transform>("Infantry", sad), "Point", 50, 0, -20, 0, 20);
        var vehicles = Points(Add<Transform>("Vehicles", sad), "Point", 70, 0, -35, 35);
        var copters = Points(Add<Transform>("Copters", sad), "Point", 60, 15, -10, 10);
        spawner.SADlevelPositionData = new[] { new LevelPositionData { SoldierSpawnPointParent = infantry, TankSpawnPointParent = vehicles, CopterSpawnPointParent = copters } };
        // Escort: each start point on the left has its exit on the right.
        var pab = Add<Transform>("Escort");
        spawner.PABlevelPositionData = new[]
        {
            new LevelPositionData { SoldierSpawnPointParent = Route(pab, "Infantry", 50, 0), TankSpawnPointParent = Route(pab, "Vehicles", 70, 0), CopterSpawnPointParent = Route(pab, "Copters", 60, 15) },
        };
        var posts = Add<LevelSwitchHandler>("LevelSwitcher");
        posts.SADPositions = new[] { Add<Transform>("Post", sad) };
        posts.PABPositions = new[] { Add<Transform>("Post", pab) };
        look.LevelSwitcher = posts;

        var pool = Add<PoolHandler>("PoolHandler");
        pool.shellPrefab = Add<Transform>("Shell", prefabs);
        pool.splatPrefab = Add<Transform>("Splat", prefabs);
        pool.fireEffectPrefabs = Parts<Transform>(prefabs, "FireEffect", 4);
        var gunSounds = Add<PoolingSystem>("PoolingSystem");
        gunSounds.poolItems = new GameObject[SniperGuns];
        for (int i = 0; i < SniperGuns; i++) gunSounds.poolItems[i] = Add<AudioSource>("Gun" + (i + 1), prefabs).gameObject;
    }

    // The scope: a camera at eye height (the units' body height) under the parent that the zoom's sway turns, the
    // guns it holds (each with its animator, whose fire animation ends with FireEnable's EnableFire, its muzzle flash
    // and fire point), the ammo icons, the fire buttons and the bullet pool. A pixel of drag turns it 1 degree (half
    // a degree zoomed) at 50 frames a second.
    static MouseLook Scope(PlayerScript player, Transform prefabs)
    {
        var sway = Add<Transform>("CameraParent", player.transform);
        sway.localPosition = new Vector3(0, 1, 0);
        var look = Add<MouseLook>("Sniper", sway);
        look.gameObject.AddComponent<Camera>();
        look.tag = "MainCamera";
        look.CameraParent = sway.gameObject;
        look.noZoomSensitivity = 50;
        look.zoomSensitivity = 25;
        look.Guns = Add<Transform>("Guns", look.transform).gameObject;
        look.GunsSection = new GameObject[SniperGuns];
        look.GunsAnimators = new Animator[SniperGuns];
        look.MuzzleFlash = new GameObject[SniperGuns];
        look.fireEffectTransform = new GameObject[SniperGuns];
        look.SGAnimation = new SpecialGunAnimScript[8];
        for (int i = 0, special = 0; i < SniperGuns; i++)
        {
            var gun = Add<Animator>("Gun" + (i + 1), look.Guns.transform);
            gun.gameObject.AddComponent<FireEnable>().Controller = look;
            look.GunsSection[i] = gun.gameObject;
            look.GunsAnimators[i] = gun;
            look.MuzzleFlash[i] = Add<Transform>("Muzzle", gun.transform).gameObject;
            look.MuzzleFlash[i].SetActive(false);
            look.fireEffectTransform[i] = Add<Transform>("FirePoint", gun.transform).gameObject;
            if (look.isSpecialGun(i)) look.SGAnimation[special++] = gun.gameObject.AddComponent<SpecialGunAnimScript>();
        }
        var ammo = Add<Transform>("Ammo");
        look.bullets = Blanks(ammo, "Bullet", 5);
        look.gunBullets = Add<TextMesh>("Bullets", ammo);
        look.gunCapacity = Add<TextMesh>("Capacity", ammo);
        look.reloadText = Add<TextMesh>("Reload", ammo).gameObject;
        look.reloadText.SetActive(false);
        look.FireButton = Parts<tk2dSprite>(ammo, "FireButton", 2);
        look.bulletPrefab = Add<Bullet>("Bullet", prefabs);
        var begin = Add<Transform>("BeginScreen");
        look.beginScreen = begin.gameObject;
        look.beginScreenObjective = Add<TextMesh>("Objective", begin);
        look.d2txt = Add<TextMesh>("Goal", begin);
        return look;
    }

    // The HUD with the sniper's parts: the escape count, the aim and the scope's overlay, the head-shot banner and the
    // tutorial panel.
    static HudScript SniperHud(PlayerScript player, MouseLook look)
    {
        var hud = HudAndResult(look, Add<Transform>("GameItems").gameObject);
        hud.player = player;
        hud.txtEscapeCount = Add<TextMesh>("txtEscapeCount", hud.hudItems.transform);
        hud.aim = Blank("aim", hud.gameItems.transform);
        hud.zoomScope = Blank("zoomScope", hud.gameItems.transform);
        hud.headShot = Blank("headShot", hud.transform);
        hud.TutorialPanel = Blank("TutorialPanel", hud.transform);
        foreach (GameObject off in new[] { hud.txtEscapeCount.gameObject, hud.zoomScope, hud.headShot, hud.TutorialPanel }) off.SetActive(false);
        return hud;
    }

    static GameObject Blank(string name, Transform parent) { return Add<Transform>(name, parent).gameObject; }

    // A unit's prefab: tagged "enemy", its body a box on the ground that moves with the unit's rigidbody; infantry
    // (1 wide) has a head, a box above the body.
    static T Unit<T>(string name, Transform prefabs, Vector3 size) where T : EnemyScript
    {
        var unit = Add<T>(name, prefabs);
        unit.tag = "enemy";
        unit.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        var body = unit.gameObject.AddComponent<BoxCollider>();
        body.center = new Vector3(0, size.y / 2, 0);
        body.size = size;
        if (size.x > 1) return unit;
        var head = Add<BoxCollider>("Head", unit.transform);
        head.transform.localPosition = new Vector3(0, size.y + 0.3f, 0);
        head.size = Vector3.one * 0.6f;
        return unit;
    }

    // Spawn points at that distance from the post and that height, at each bearing (degrees right of ahead).
    static GameObject Points(Transform parent, string name, float distance, float height, params float[] bearings)
    {
        for (int i = 0; i < bearings.Length; i++)
        {
            float a = bearings[i] * Mathf.Deg2Rad;
            Add<Transform>(name + i, parent).position = new Vector3(distance * Mathf.Sin(a), height, distance * Mathf.Cos(a));
        }
        return parent.gameObject;
    }

    // An escort route set: start points s0, s1 on the left (40 and 30 degrees) and their exits e0, e1 on the right.
    static GameObject Route(Transform set, string name, float distance, float height)
    {
        var route = Add<Transform>(name, set);
        Points(Add<Transform>("Start", route), "s", distance, height, -40, -30);
        Points(Add<Transform>("Exit", route), "e", distance, height, 40, 30);
        return route.gameObject;
    }
}
