/*
 * Plays an opening cutscene. On Start it sends up to three jets at the Tanks nearest this object
 * and tells every DestroyTankCinematics in the scene to begin its timed destruction. It also
 * reveals four mud-spurt effects one after another from 7.3 seconds in. After 18 seconds
 * startGameplay hands control back by enabling the tank camera and radar and hiding the cinematic
 * root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cinematics : MonoBehaviour {
	public GameObject instantiatePoint;
	DestroyTankCinematics[] dtc;
	public Camera cam;
	public GameObject CinematicsObject;
	public GameObject TankCamera;
	public GameObject Radar;
	public GameObject[] mudSpurt;
	public GameObject[] Tanks;

	// Use this for initialization
	void Start ()
	{
	
		// fire Aircraft to said Tanks
		fireAircraft ();

		//destroy the Tanks
		dtc = FindObjectsOfType<DestroyTankCinematics> ();
		foreach (DestroyTankCinematics d in dtc) {
			d.destroyTank ();
		}


		// activate mudspurt
		StartCoroutine (activateSpurt ());

		// Invoke finds the method by its string name, so this must match startGameplay exactly.
		Invoke ("startGameplay", 18);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void fireAircraft()
	{

		// spawn aircraft in Cinematic mode
		
		float height = 40;
		// The List constructor copies Tanks, so sorting does not reorder the inspector array.
		// After the sort, index 0 is the tank closest to this object's position.
		List<GameObject> uniqueTargets = new List<GameObject>(Tanks);
		uniqueTargets.Sort(delegate(GameObject p1, GameObject p2){
			return Vector3.Distance(p1.transform.position,transform.position).CompareTo(Vector3.Distance(p2.transform.position,transform.position));
		});
		GameObject aircraft, aircraft2, aircraft3;
		// One jet is spawned per available target, so two tanks give two jets and an empty Tanks
		// array gives none.
		if(uniqueTargets.Count > 0)
		{
			// The first jet appears 100 units behind instantiatePoint's forward direction and 40
			// units up, facing the same way as this object.
			aircraft  = Instantiate (Resources.Load ("Prefabs/Jet"), transform.position + instantiatePoint.transform.forward * -100 + Vector3.up * height, transform.rotation) as GameObject;
			aircraft.GetComponent<AirStrikeJet>().targetShip = uniqueTargets[0];
			aircraft.GetComponent<AirStrikeJet>().Damage = 40;
			aircraft.transform.parent = gameObject.transform.parent;
			aircraft.GetComponent<AirStrikeJet>().isCinematics = true;
		}
		
		if(uniqueTargets.Count > 1)
		{
			
			// The second and third jets add random offsets to distance, height and sideways
			// position, which spreads them away from the first jet.
			aircraft2 = Instantiate(Resources.Load("Prefabs/Jet"),transform.position + instantiatePoint.transform.forward * (-100 + Random.Range(-10,-20)) + Vector3.up * (height + Random.Range(10,20)) + Vector3.right * Random.Range(10,20), transform.rotation) as GameObject;
			aircraft2.GetComponent<AirStrikeJet>().targetShip = uniqueTargets[1];
			aircraft2.GetComponent<AirStrikeJet>().Damage = 40;
			aircraft2.transform.parent = gameObject.transform.parent;
			aircraft2.GetComponent<AirStrikeJet>().isCinematics = true;
		}
		
		if(uniqueTargets.Count > 2)
		{
			aircraft3 = Instantiate(Resources.Load("Prefabs/Jet"),transform.position + instantiatePoint.transform.forward * (-100 + Random.Range(-10,-20)) + Vector3.up * (height + Random.Range(-10,-20)) + Vector3.right * Random.Range(-10,-20), transform.rotation) as GameObject;
			aircraft3.GetComponent<AirStrikeJet>().targetShip = uniqueTargets[2];
			aircraft3.GetComponent<AirStrikeJet>().Damage = 40;
			aircraft3.transform.parent = gameObject.transform.parent;
			aircraft3.GetComponent<AirStrikeJet>().isCinematics = true;

		}
	}

	/// <summary>
	/// The waits add up, so the four spurts appear at 7.3, 7.5, 7.6 and 7.9 seconds. mudSpurt needs
	/// at least four entries.
	/// </summary>
	IEnumerator activateSpurt()
	{
		yield return new WaitForSeconds(7.3f);
		mudSpurt[0].SetActive (true);
		yield return new WaitForSeconds (0.2f);
		mudSpurt [1].SetActive (true);
		yield return new WaitForSeconds (0.1f);
		mudSpurt [2].SetActive (true);
		yield return new WaitForSeconds (0.3f);
		mudSpurt [3].SetActive (true);

	}

	public void startGameplay()
	{
		TankCamera.GetComponent<Camera> ().enabled = true;
		CinematicsObject.SetActive (false);
		Radar.GetComponent<Radar> ().enabled = true;
	}
}
