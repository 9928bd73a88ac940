using UnityEngine;

/// <summary>
/// The first-mission tutorial's turret-swipe monitor; the tutorial shows and hides it.
/// </summary>
public class Tank3DTurretRotationMonitor : MonoBehaviour
{
}
