using System.Collections;
using UnityEngine;

/// <summary>
/// The loading scene's script: after one frame it opens Scene, or Target when Scene is empty.
/// </summary>
public class SwitchScreenScript : MonoBehaviour
{
    public static string Target;
    public string Scene;

    IEnumerator Start()
    {
        yield return null;
        Application.LoadLevel(string.IsNullOrEmpty(Scene) ? Target : Scene);
    }
}
