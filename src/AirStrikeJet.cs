/*
 * Flies a jet straight at a target ship at a fixed speed. Once the jet is within range, it asks
 * every AirCraftExplosion under that ship to explode with the jet's damage, and it destroys the
 * jet ten seconds after that. Engine sound starts at once, or after 6 seconds in cinematics, and
 * the AudioSource is disabled when sound is off in preferences.
 */
using UnityEngine;

public class AirStrikeJet : MonoBehaviour {

    GameObject[] Ships;
    GameObject player;
    public GameObject targetShip;
    float speed = 70;
    float distanceThreshold = 100;
    AirCraftExplosion[] StrikeEffect;
    float AircraftDamage = 40;

    public float Damage
    {
        set
        {
            AircraftDamage = value;
        }
        get
        {
            return AircraftDamage;
        }
    }

    public bool isCinematics;
	// Use this for initialization
	void Start () {
        player= GameObject.FindGameObjectWithTag("PlayerTank");
        if (!isCinematics)
        {
            GetComponent<AudioSource>().Play();
        }
        else
        {
            Invoke("PlayJetSound", 6f);

        }
        if (PreferenceManager.getSoundStatus() == false)
        {
            GetComponent<AudioSource>().enabled = false;
        }

        StrikeEffect = targetShip.GetComponentsInChildren<AirCraftExplosion>();
        // Aims the jet at the target in the horizontal plane only, keeping the jet's own height.
        // Update then flies along the jet's local forward axis.
        transform.LookAt(new Vector3(targetShip.transform.position.x, transform.position.y, targetShip.transform.position.z));
	}

    

    void PlayJetSound()
    {
        GetComponent<AudioSource>().Play();
    }
	// Update is called once per frame
	void Update () {

        if (targetShip)
        {
            transform.Translate(Vector3.forward * speed * Time.deltaTime, Space.Self);
            float distance = Vector3.Distance(transform.position, targetShip.transform.position);

            if (distance <= distanceThreshold)
            {

                foreach (var explosion in StrikeEffect)
                {

                    // This runs on every frame while the jet is in range. Each explosion ignores
                    // repeat requests until its effect has been disabled again.
                    explosion.activateExplosion(targetShip.GetComponent<HealthController>(), Damage);
                    Invoke("disableAircraft", 10f);
                }


            }
        }
		
	}

    public void disableAircraft()
    {
        Destroy(gameObject);

    }
}
