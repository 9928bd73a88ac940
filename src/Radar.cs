using UnityEngine;

/// <summary>
/// The player's radar on the HUD. It stays off during the opening cut-scene; the cut-scene's end and the sniper
/// player switch it on when control passes to the player.
/// </summary>
public class Radar : MonoBehaviour
{
}
