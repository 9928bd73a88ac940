using System;
using UnityEngine;

/// <summary>
/// On the player's tank: applies the power-ups it picks up. OnShiledPickedEvent tells listeners a shield was picked.
/// </summary>
public class PowerUpManager : MonoBehaviour
{
    public static event Action OnShiledPickedEvent;
}
