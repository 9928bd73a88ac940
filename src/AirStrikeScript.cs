using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The air strike the HUD calls in: after the jets' flight time the enemy nearest the player's tank takes the
/// strike's damage; listeners hear when the strike is over.
/// </summary>
public class AirStrikeScript : MonoBehaviour
{
    public static event Action OnAirstrikeComplete;

    public float damage = 40;
    public float flightTime = 3;

    public void launchStrike()
    {
        StartCoroutine(Strike());
    }

    IEnumerator Strike()
    {
        yield return new WaitForSeconds(flightTime);
        HealthController target = Nearest(GameObject.FindGameObjectWithTag("PlayerTank"));
        if (target != null)
        {
            target.getHitWithDamage(damage);
        }
        if (OnAirstrikeComplete != null)
        {
            OnAirstrikeComplete();
        }
    }

    static HealthController Nearest(GameObject player)
    {
        HealthController nearest = null;
        float best = float.MaxValue;
        foreach (HealthController enemy in FindObjectsOfType<HealthController>())
        {
            float distance = Vector3.Distance(enemy.transform.position, player.transform.position);
            if (enemy.health > 0 && (enemy.CompareTag("EnemyTank") || enemy.CompareTag("SAM")) && distance < best)
            {
                nearest = enemy;
                best = distance;
            }
        }
        return nearest;
    }
}
