using UnityEngine;

/// <summary>
/// A gun placed at one of the player's check points; PlayerScript holds them but nothing is asked of them.
/// </summary>
public class CheckPointGuns : MonoBehaviour
{
}
