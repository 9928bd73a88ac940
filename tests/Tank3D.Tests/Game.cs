using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, on fresh PlayerPrefs kept in memory.</summary>
public static class Game
{
    public static void Start(bool keepPrefs = false)
    {
        Engine.Reset();
        PlayerPrefs.File = null;
        if (!keepPrefs) PlayerPrefs.DeleteAll();
        Scenes.Start();
    }

    /// <summary>Starts with a saved country, lets prepare set the saved state, and runs on into the menu.</summary>
    public static MainMenu Menu(System.Action prepare = null)
    {
        Start();
        LocaleSelectionManager.SetLocale(0);
        if (prepare != null) prepare();
        Start(keepPrefs: true);
        Wait(1f);
        Assert.Equal("Menu", Application.loadedLevelName);
        return Object.FindObjectOfType<MainMenu>();
    }

    public static void Key(KeyCode key) { Commands.Run("key " + key); }

    /// <summary>Whether the panel has slid to its on-screen place (slot 0).</summary>
    public static bool Shown(AnimateTweenUsingPositionArray panel) { return panel.transform.localPosition == panel.positionTarget[0]; }

    /// <summary>Runs frames for that many seconds; returns the scenes loaded meanwhile, in order.</summary>
    public static List<string> Wait(float seconds)
    {
        var scenes = new List<string>();
        for (float t = 0; t < seconds; t += Engine.FrameTime)
        {
            string before = Application.loadedLevelName;
            Engine.Frame();
            if (Application.loadedLevelName != before) scenes.Add(Application.loadedLevelName);
        }
        return scenes;
    }

    public static void Press(string obj, string method) { Commands.Run("press " + obj + " " + method); }

    public static T Get<T>(string obj) where T : Component { return Commands.Find(obj).GetComponent<T>(); }

    public static string Text(string obj) { return Get<TextMesh>(obj).text; }

    /// <summary>A fresh start straight into a level scene, run for that many seconds.</summary>
    public static void Level(int level, float seconds)
    {
        Start();
        Application.LoadLevel("LevelScene" + level);
        Wait(seconds);
    }
}
