/*
 * Ground turret that sets turretDamage on whichever bullet and rocket controllers are assigned.
 * Each frame it turns its barrels and base toward the object tagged PlayerTank, and it calls the
 * inherited fire every ROF seconds.
 */
using UnityEngine;
using System.Collections;

public class LandTurretController : TurretController {
	
	public GameObject[] Barrels;
	public GameObject Barrelrotator;
	GameObject target;
	public float ROF = 5;
	
	// Use this for initialization
	void Start () {

		if(rocketController_01 != null)
			rocketController_01.damage = turretDamage;
		
		if(rocketController_02 != null)
			rocketController_02.damage = turretDamage;
		
		if(rocketController_03 != null)
			rocketController_03.damage = turretDamage;
		
		if(bulletController != null)
				bulletController.damage = turretDamage;
		StartCoroutine(RepeatFire());
	}

	void Update()
	{
		if(target == null)
			target = GameObject.FindGameObjectWithTag("PlayerTank");
		if(target == null)
			return;

		foreach(GameObject g in Barrels)
			g.transform.LookAt(target.transform.position);

		// The rotator aims at the target's x and z at its own height, so it only yaws, while the
		// barrels also pitch.
		Barrelrotator.transform.LookAt( new Vector3(target.transform.position.x, Barrelrotator.transform.position.y, target.transform.position.z));
	}


    IEnumerator RepeatFire()
    {
        while (true)
        {
            // The first shot comes only after a full ROF wait.
            yield return new WaitForSeconds(ROF);
            fire();
        }
    }
}
