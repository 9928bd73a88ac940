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
}
