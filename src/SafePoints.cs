using UnityEngine;

/// <summary>
/// A hiding spot for enemy tanks that are told to hide; only points marked isSafe are used.
/// </summary>
public class SafePoints : MonoBehaviour
{
    public bool isSafe;
}
