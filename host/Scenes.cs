// Unity's part of the game: which root objects and scripts each scene holds. Scenes are not written out, so a
// scene here is only its objects, their scripts (the game's own classes) and the few values the game needs set.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    public const string LocaleSelection = "LocaleSelection";

    static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
    {
        { LocaleSelection, BuildLocaleSelection },
        { "LoadingScene", () => Add<SwitchScreenScript>("Loading") },
        { "ServerLogin", BuildServerLogin },
        { "EnvironmentLoader", BuildEnvironmentLoader },
    };

    /// <summary>Registers the scenes with the engine and loads the first one: the country picker while no
    /// country is saved, else the login.</summary>
    public static void Start()
    {
        Engine.Scenes = new List<string>(table.Keys);
        Engine.SceneBuilder = name =>
        {
            Action build;
            if (!table.TryGetValue(name, out build)) return false;
            build();
            return true;
        };
        Application.LoadLevel(LocaleSelectionManager.GetLocale() == -1 ? LocaleSelection : "ServerLogin");
        Engine.Frame();
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    static void BuildLocaleSelection()
    {
        var picker = Add<LocaleSelectionManager>("LocaleSelection");
        picker.Jump = 200;
        picker.Content = new GameObject("Content").transform;
        picker.Content.SetParent(picker.transform, false);
        foreach (LocaleSelectionManager.Country country in Enum.GetValues(typeof(LocaleSelectionManager.Country)))
            Add<LocalityItem>(country.ToString(), picker.Content)._Country = country;
        picker.ElementCount = picker.Content.childCount;
    }

    static void BuildServerLogin()
    {
        Add<LoginSceneController>("LoginScene");
        Add<InAppHandler>("InAppHandler");
    }

    static void BuildEnvironmentLoader()
    {
        Add<EnvironmentManager>("Environment");
        Add<EnergyManager>("EnergyManager").gameObject.AddComponent<AudioSource>();
        Add<SwitchScreenScript>("Loader").Scene = "LoadingScene";
    }
}
