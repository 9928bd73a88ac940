using UnityEngine;

/// <summary>
/// The player's health between missions, 0 to MAX_HEALTH, kept in PlayerPrefs; a refill makes it full again.
/// </summary>
public static class HealthManager
{
    public const int MAX_HEALTH = 100;
    private const string HEALTH = "HEALTH_VALUE";

    public static float HealthValue
    {
        get { return PlayerPrefs.GetFloat(HEALTH, MAX_HEALTH); }
        private set { PlayerPrefs.SetFloat(HEALTH, Mathf.Clamp(value, 0, MAX_HEALTH)); }
    }

    /// <summary>0 to 1.</summary>
    public static float HealthPercentage
    {
        get { return HealthValue / MAX_HEALTH; }
    }

    public static void FillHealth()
    {
        HealthValue = MAX_HEALTH;
    }

    public static void DeductHealth(float damage)
    {
        HealthValue -= damage;
    }
}
