using System;
using UnityEngine;

/// <summary>
/// A tank's, bot's or SAM's own health: hits take it down to 0, its health-bar slider shrinks with it, and at 0 it
/// dies once (onDeath). damage is what this unit's own weapons deal.
/// </summary>
public class HealthController : MonoBehaviour
{
    public float TotalHealth = 100;
    public float damage = 10;
    public GameObject HealthBarSlider;
    public float health;
    public event Action onDeath;

    void Awake()
    {
        health = TotalHealth;
    }

    public void getHitWithDamage(float hit)
    {
        if (health <= 0)
        {
            return;
        }
        health = Mathf.Max(0, health - hit);
        if (HealthBarSlider != null)
        {
            HealthBarSlider.transform.localScale = new Vector3(health / TotalHealth, 1, 1);
        }
        if (health > 0)
        {
            SendMessage("HealthControllerHitHook", SendMessageOptions.DontRequireReceiver);
            return;
        }
        SendMessage("HealthControllerDeathHook", SendMessageOptions.DontRequireReceiver);
        if (onDeath != null)
        {
            onDeath();
        }
    }
}
