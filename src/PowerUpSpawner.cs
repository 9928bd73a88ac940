using System.Collections;
using UnityEngine;

/// <summary>
/// Puts the level's power-ups on the field from time to time: at the start and every Interval seconds after, the next
/// of Items at the next of SpawnPoints, in turn. Reclaim takes an item back off the field once it is picked up or
/// has aged out.
/// </summary>
public class PowerUpSpawner : MonoBehaviour
{
    static PowerUpSpawner instance;

    public PickUpItem[] Items;
    public Transform[] SpawnPoints;
    public float Interval = 15;
    int next;

    public static PowerUpSpawner GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<PowerUpSpawner>();
        }
        return instance;
    }

    IEnumerator Start()
    {
        while (true)
        {
            Instantiate(Items[next % Items.Length], SpawnPoints[next % SpawnPoints.Length].position, Quaternion.identity);
            next++;
            yield return new WaitForSeconds(Interval);
        }
    }

    public void Reclaim(PickUpItem item)
    {
        Destroy(item.gameObject);
    }
}
