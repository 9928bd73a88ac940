// Unity's part of the game: which root objects and scripts each scene holds. Scenes are not written out, so a
// scene here is only its objects, their scripts (the game's own classes) and the few values the game needs set.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Keys the table and is the scene Start loads when no country is saved; BuildLocaleSelection
    /// also names its root object with it.
    /// </summary>
    public const string LocaleSelection = "LocaleSelection";

    /// <summary>
    /// Maps each scene name to the action that adds that scene's root objects; "LoadingScene" holds
    /// only a SwitchScreenScript named "Loading".
    /// </summary>
    static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
    {
        { LocaleSelection, BuildLocaleSelection },
        { "LoadingScene", () => Add<SwitchScreenScript>("Loading") },
        { "ServerLogin", BuildServerLogin },
        { "EnvironmentLoader", BuildEnvironmentLoader },
        { "Menu", BuildMenu },
    };

    /// <summary>Registers the scenes with the engine and loads the first one: the country picker while no
    /// country is saved, else the login.</summary>
    public static void Start()
    {
        Engine.Scenes = new List<string>(table.Keys);
        // Looks the name up in the table, so a scene name missing from it throws
        // KeyNotFoundException instead of building an empty scene.
        Engine.SceneBuilder = name => table[name]();
        // The name is ignored: after every load, PlacePanels runs over the whole scene.
        Engine.SceneLoaded = name => PlacePanels();
        // The engine's hooks are set first so that the first scene loaded here is also built and
        // has its panels placed through them.
        Application.LoadLevel(LocaleSelectionManager.GetLocale() == -1 ? LocaleSelection : "ServerLogin");
        Engine.Frame();
    }

    /// <summary>
    /// Makes a new object with a T on it; with a parent, the object keeps zero local position and
    /// so sits at the parent's origin.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        // GetComponent comes first so that Add<Transform> returns the Transform every new
        // GameObject already has instead of adding a second one.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static void BuildLocaleSelection()
    {
        var picker = Add<LocaleSelectionManager>("LocaleSelection");
        picker.Jump = 200;
        picker.Content = new GameObject("Content").transform;
        picker.Content.SetParent(picker.transform, false);
        // One LocalityItem per Country value, named after that value and told its country.
        foreach (LocaleSelectionManager.Country country in Enum.GetValues(typeof(LocaleSelectionManager.Country)))
            Add<LocalityItem>(country.ToString(), picker.Content)._Country = country;
        // Every child of Content is a LocalityItem added just above, so the count equals the
        // number of Country values.
        picker.ElementCount = picker.Content.childCount;
    }

    static void BuildServerLogin()
    {
        Add<LoginSceneController>("LoginScene");
        Add<InAppHandler>("InAppHandler");
        // The tag lets other code find this object by tag rather than by name.
        Add<FuelPushServiceHandler>("FuelPushService").tag = "FuelServiceManager";
    }

    static void BuildEnvironmentLoader()
    {
        // Tagged with Constants.T_ENV_LOCATOR ("EnvLocator").
        Add<EnvironmentManager>("Environment").tag = Constants.T_ENV_LOCATOR;
        Add<EnergyManager>("EnergyManager").gameObject.AddComponent<AudioSource>();
        // "LoadingScene" is a key in the table, so this loader leads to the scene built from it.
        Add<SwitchScreenScript>("Loader").Scene = "LoadingScene";
    }

    // The main menu. Panels are the menu's AnimateTweenUsingPositionArray placeholders: slot 0 on screen, 1 and 2
    // off screen, starting off screen. Objects are named after the fields that reach them.
    static void BuildMenu()
    {
        var menu = Add<MainMenu>("MainMenu");
        // Each call makes a holder named like the field, with ten bars under it.
        menu.energyBars = Bars("EnergyBars", menu.transform);
        menu.healthBars = Bars("HealthBars", menu.transform);
        Add<EnergyBar>("mEnergyBar", menu.transform).max = EnergyManager.MAX_ENERGY;
        var play = Add<PlayComponentsAnim>("PlayButtons", menu.transform);
        play.gameObject.AddComponent<AnimateMask>();
        play.gameObject.AddComponent<tk2dButton>();
        // Up1..Up15 and Down1..Down15 have no positions, so PlacePanels gives each of them slots
        // and starts it at slot 1.
        play.ButtonUpComp = Parts<AnimateTweenUsingPositionArray>(play.transform, "Up", 15);
        play.ButtonDownComp = Parts<AnimateTweenUsingPositionArray>(play.transform, "Down", 15);
        // Each CameraShake starts with no camTransform, so its Update returns at once until
        // camTransform is set.
        foreach (var part in play.ButtonUpComp) part.gameObject.AddComponent<CameraShake>();
        var topBar = Add<TopBarComponentsAnim>("TopBar", menu.transform);
        // The top bar items are not stored; PlacePanels still finds them because it scans every
        // object in the scene.
        Parts<AnimateTweenUsingPositionArray>(topBar.transform, "TopBarItem", 5);
        Add<MenuDoorOpenPlayButtonHook>("Door").topBarAnim = topBar;
        Add<TestPanel>("TestPanel", menu.transform);

        var error = Add<ErrorScreenHandler>("errorScreen");
        error.gameObject.AddComponent<AnimateTweenUsingPositionArray>();
        // The menu, the upgrade panel and the leaderboard all share this one error screen.
        menu.errorScreen = error;

        var store = Add<NewStoreScript>("StorePrefab");
        store.MenuScript = menu;
        store.DownSprites = Blanks(store.transform, "DownSprite", 3);
        store.DownSpritesUpgrade = Blanks(store.transform, "DownSpriteUpgrade", 4);
        store.DownSpritesRifle = Blanks(store.transform, "DownSpriteRifle", 9);
        store.DownSpritesSniper = Blanks(store.transform, "DownSpriteSniper", 8);
        store.DownSpritesSpecial = Blanks(store.transform, "DownSpriteSpecial", 8);
        store.Guns = Blanks(store.transform, "Gun", 25);
        store.GunNames = Parts<TextMesh>(store.transform, "GunName", 25);
        store.GunLevelPrice = new UpgradePrices[25];
        // Each gun gets its own UpgradePrices, but within one gun the four cash fields share one
        // array and the four gold fields share another.
        for (int i = 0; i < store.GunLevelPrice.Length; i++) store.GunLevelPrice[i] = Prices();
        // The store and the menu update the same coin and cash TextMesh objects.
        store.txtPlayerCoins = menu.coinCurrency = Add<TextMesh>("TopBarCoins", menu.transform);
        store.txtPlayerCash = menu.cashCurrency = Add<TextMesh>("TopBarCash", menu.transform);
        store.PurchaseMenuStats = StatBars("PurchaseMenuStats", store.transform);
        store.upgradeMenuStats = StatBars("upgradeMenuStats", store.transform);
        // Builds eight labels: DamageText, DamageText1, StabilityText, StabilityText1 and so on,
        // each with a disabled ScaleAnimation.
        foreach (var stat in new[] { "DamageText", "StabilityText", "ZoomText", "ClipSize" })
            foreach (var label in new[] { stat, stat + "1" })
                Add<TextMesh>(label, store.transform).gameObject.AddComponent<ScaleAnimation>().enabled = false;
        var upgrade = Add<ItemUpgradePanel>("UpgradePanel");
        upgrade.store = store;
        upgrade.RetryScreen = error;
        menu.UpgradePanel = store.UpgradePanel = upgrade;

        Add<AnimateTweenUsingPositionArray>("IAPScreen").gameObject.AddComponent<InAppScreenHandler>();
        var board = Add<AnimateTweenUsingPositionArray>("Leaderboard").gameObject.AddComponent<LeaderboardViewHandler>();
        // These leaderboard fields are private, so they are set by reflection through Set.
        Set(board, "mainMenu", menu);
        Set(board, "errorScreen", error);
        var bars = Parts<Transform>(board.transform, "Bar", 6);
        // Only Bar6 is moved, 400 below its parent; Bar1 to Bar5 stay at the parent's origin.
        bars[5].localPosition = new Vector3(0, -400, 0);
        Set(board, "positionBars", bars);
        Set(board, "buttons", Parts<tk2dSprite>(board.transform, "Tab", 3));
        // The reward popup is a root object, not a child of the leaderboard.
        Set(board, "rewardPopUp", Add<AnimateTweenUsingPositionArray>("rewardPopUp").gameObject.AddComponent<RewardPopupHandler>());

        var tank = Add<WorkshopTouchHandler>("workshopTouchHandler");
        tank.gameObject.AddComponent<Rigidbody>();
        menu.workshopTouchHandler = tank;
        Add<MenuTankTrackScript>("TankTracks", tank.transform);
        var garageCamera = Add<Camera>("workShopCam", tank.transform).gameObject.AddComponent<AnimateTweenUsingPositionRotationArray>();
        // Slot 0 and slot 1 are two camera poses; because positionTarget is filled here,
        // PlacePanels leaves this camera alone.
        garageCamera.positionTarget = new[] { new Vector3(0, 2, -6), new Vector3(0, 3, -9) };
        garageCamera.rotationTarget = new[] { new Vector3(10, 0, 0), new Vector3(15, 0, 0) };

        var levels = Add<AnimateTweenUsingPositionArray>("LevelsMain", menu.transform);
        var grid = Add<LevelButtonsInitializer>("LevelButtons", levels.transform);
        for (int i = 1; i <= 10; i++)
        {
            var button = Add<LevelButtonController>("Level" + i, grid.transform);
            // Button i gets i as both its level and its unlockXP, for example Level3 has level 3
            // and unlockXP 3.
            button.level = button.unlockXP = i;
        }
        int[] unlockLevels = { 1, 5, 10, 15 };
        for (int i = 0; i < unlockLevels.Length; i++)
            Add<EpisodeButtonScript>("Episode" + (i + 1), levels.transform).unlockLevel = unlockLevels[i];

        var tutorial = Add<Tank3DBeforePlayTutorial>("BeforePlayTutorial");
        Add<TextMesh>("Hint", Add<Transform>("PlayEnforcer", tutorial.transform));
        Add<Tank3DMenuTutorialManager>("TutorialManager").beforePlayTutorial = tutorial;
        Add<Tank3DSoundManager>("SoundManager");
        Add<CameraFade>("fadeIn");
        var camera = Add<Camera>("Main Camera", new GameObject("CameraRig").transform);
        // The MainCamera tag is what Unity's Camera.main looks for.
        camera.tag = "MainCamera";
    }

    // A gun's upgrade prices by level: cash while the cash button shows (levels 0-5), gold for every level
    // (0-9), stepped as the store's own health (700 cash a step) and shield (11 gold, then 2 or 3 more) prices.
    static UpgradePrices Prices()
    {
        int[] cash = { 700, 1400, 2100, 2800, 3500, 4200 };
        int[] gold = { 11, 13, 15, 17, 19, 21, 29, 32, 35, 38 };
        // Every call makes new arrays, so no two guns share a price array.
        return new UpgradePrices
        {
            DamageCost = cash, StabilityCost = cash, ZoomCost = cash, ClipSizeCost = cash,
            DamageCostGold = gold, StabilityCostGold = gold, ZoomCostGold = gold, ClipSizeCostGold = gold,
        };
    }

    // A store stat panel: one bar for each upgrade attribute.
    static StatsPanel StatBars(string name, Transform parent)
    {
        var panel = Add<StatsPanel>(name, parent);
        panel.attributeStatsFiller = Parts<TankUpgradesFillerBar>(panel.transform, "Bar", 4);
        // Bar i+1 gets the TANK_UPGRADES value whose number is i, so the panel covers enum values
        // 0 to 3.
        for (int i = 0; i < 4; i++) panel.attributeStatsFiller[i].attribute = (STATCONSTANTS.TANK_UPGRADES)i;
        return panel;
    }

    // A private [SerializeField] reference, as the scene file sets it.
    static void Set(object component, string field, object value)
    {
        // Only instance fields declared on the component's own runtime type are found; for a wrong
        // name GetField returns null and SetValue throws a NullReferenceException.
        component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(component, value);
    }

    static T[] Parts<T>(Transform parent, string name, int count) where T : Component
    {
        var parts = new T[count];
        // Names count from 1: Parts(store, "Gun", 25) makes Gun1 to Gun25.
        for (int i = 0; i < count; i++) parts[i] = Add<T>(name + (i + 1), parent);
        return parts;
    }

    static GameObject[] Blanks(Transform parent, string name, int count)
    {
        return Parts<Transform>(parent, name, count).Select(t => t.gameObject).ToArray();
    }

    // Ten bars, each with the spark child that a spent one shows.
    static GameObject[] Bars(string name, Transform parent)
    {
        // The holder and its bars share the name: "EnergyBars" holds EnergyBars1 to EnergyBars10.
        GameObject[] bars = Blanks(Add<Transform>(name, parent), name, 10);
        foreach (GameObject bar in bars) Add<Transform>("Spark", bar.transform);
        return bars;
    }

    /// <summary>Gives the scene's panels without positions their on- and off-screen places, starting off screen.</summary>
    static void PlacePanels()
    {
        foreach (var panel in Engine.Objects().SelectMany(g => g.GetComponents<AnimateTweenUsingPositionArray>()))
            if (panel.positionTarget == null || panel.positionTarget.Length == 0)
            {
                // Slot 0 is the parent's origin, slot 1 is 20 below it and slot 2 is 20 above it.
                panel.positionTarget = new[] { Vector3.zero, new Vector3(0, -20, 0), new Vector3(0, 20, 0) };
                // The panel starts at slot 1, local (0, -20, 0), so MoveToPostion(0) later slides
                // it up to the origin.
                panel.transform.localPosition = panel.positionTarget[1];
            }
    }
}
