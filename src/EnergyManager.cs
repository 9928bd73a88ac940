using System;
using UnityEngine;

/// <summary>
/// The player's energy: one point is spent per mission and one comes back every ENERGY_INTERVAL seconds up to
/// MAX_ENERGY. The object also carries the menu music's AudioSource and lives through scene loads.
/// </summary>
public class EnergyManager : MonoBehaviour
{
    public const int MAX_ENERGY = 10;
    public const float ENERGY_INTERVAL = 240f;
    private const string ENERGY = "ENERGY_VALUE";
    private const string ENERGY_TIMER = "ENERGY_TIMER";

    public static event Action<float> onEnergyUpdate = delegate { };

    public static float EnergyValue
    {
        get { return PlayerPrefs.GetFloat(ENERGY, MAX_ENERGY); }
        private set
        {
            PlayerPrefs.SetFloat(ENERGY, Mathf.Clamp(value, 0, MAX_ENERGY));
            onEnergyUpdate(EnergyValue);
        }
    }

    public static float EnergyPercentage
    {
        get { return EnergyValue / MAX_ENERGY; }
    }

    /// <summary>Seconds until the next point comes back.</summary>
    public static float TimeTillNextEnergy
    {
        get { return PlayerPrefs.GetFloat(ENERGY_TIMER, ENERGY_INTERVAL); }
        private set { PlayerPrefs.SetFloat(ENERGY_TIMER, value); }
    }

    /// <summary>Seconds until the energy is full again; 0 when it is full.</summary>
    public static float RemainingSeconds
    {
        get { return EnergyValue >= MAX_ENERGY ? 0 : (MAX_ENERGY - EnergyValue - 1) * ENERGY_INTERVAL + TimeTillNextEnergy; }
    }

    public static bool HasEnoughEnergyToPlay()
    {
        return EnergyValue >= 1;
    }

    public static void UseEnergy()
    {
        EnergyValue = EnergyValue - 1;
    }

    public static void FillEnergy()
    {
        EnergyValue = MAX_ENERGY;
        TimeTillNextEnergy = ENERGY_INTERVAL;
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (EnergyValue >= MAX_ENERGY)
        {
            return;
        }
        float timer = TimeTillNextEnergy - Time.deltaTime;
        if (timer <= 0)
        {
            timer += ENERGY_INTERVAL;
            EnergyValue = EnergyValue + 1;
        }
        TimeTillNextEnergy = timer;
    }
}
