using UnityEngine;

/// <summary>
/// The mine field the HUD lays: deployMines arms it where the player's tank stands, and the first enemy tank that
/// runs into it takes its damage and spends it.
/// </summary>
public class PowerMineScript : MonoBehaviour
{
    public float damage = 30;
    public bool armed;

    public void deployMines()
    {
        transform.position = GameObject.FindGameObjectWithTag("PlayerTank").transform.position;
        armed = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (armed && other.CompareTag("EnemyTank"))
        {
            other.GetComponent<HealthController>().getHitWithDamage(damage);
            armed = false;
        }
    }
}
