/*
 * Shows an explosion effect and deals its damage one second after a strike request, then hides the
 * effect three seconds later. The demaged flag blocks further requests until the effect is hidden
 * again.
 */
using UnityEngine;

public class AirCraftExplosion : MonoBehaviour {

    public GameObject explosionPrefab;
    bool demaged = false;
    HealthController hc;
    float pendingDamage;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void activateExplosion(HealthController hcEnemy, float damage)
    {
        if (!explosionPrefab.activeInHierarchy && !demaged)
        {
            demaged = true;
            hc = hcEnemy;
            pendingDamage=damage;
            // The effect stays visible from 1 s to 4 s after the request, and its damage is dealt
            // at the 1 s mark.
            Invoke("enableExplosion", 1f);
            Invoke("disableExplosion", 4f);
        }
    }

    public void enableExplosion()
    {
        explosionPrefab.SetActive(true);
        if (hc != null)
            hc.getHitWithDamage(pendingDamage);
    }

    public void disableExplosion()
    {
        demaged = false;
        explosionPrefab.SetActive(false);

    }
}
