// The host: does Unity's part for the game's scripts. It loads the first scene, then reads typed lines:
//   press <object> <method>   what a 2D Toolkit button does: SendMessage(method) to the named object
//   key <KeyCode>             a key press (Escape is the phone's back button)
//   hit <object> <object>     a collision between two objects (trigger <object> <object> for a trigger)
//   leave <object> <object>   the two objects' trigger contact ends
//   drag <dx> <dy>            a finger held on the screen and moved by (dx, dy) pixels over 10 frames, then lifted
//   stick <x> <y>             holds the on-screen joystick at (x, y), each -1 to 1; stick 0 0 lets go
//   wait <seconds>            run frames
//   pause / resume            the app goes to the background / comes back (OnApplicationPause)
//   show [object]             the scene's objects and texts, or one object's script fields
// PlayerPrefs are kept in Tank3D.prefs in the working folder (TANK3D_PREFS names another file).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        PlayerPrefs.File = Environment.GetEnvironmentVariable("TANK3D_PREFS") ?? Path.GetFullPath("Tank3D.prefs");
        Scenes.Start();
        string line;
        while ((line = Console.ReadLine()) != null && !Application.isQuitting)
        {
            if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Console.Write(Commands.Run(line)); }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException) { Console.WriteLine("error: " + e.Message); }
            PlayerPrefs.Save();
        }
        PlayerPrefs.Save();
    }
}
