/*
 * A power-up in the world that goes back to PowerUpSpawner after Age seconds, or when the player
 * tank touches its trigger, in which case the touching collider's PowerUpManager first receives
 * its PickUpType.
 */
using UnityEngine;
using System.Collections;

public class PickUpItem : MonoBehaviour {
	public enum PickUpItemEnumeration
	{
		NOS,
		SHIELD,
		HEALTH,
		EMP,
		ROCKETS
	};
	public PickUpItemEnumeration PickUpType;
	private float Age = 20.0f;
	private float AgeOutDistance = 50.0f;
	private float RotationSpeed = 180.0f;
	// Use this for initialization
	void Start () {
		StartCoroutine("AgeOut");
	}
	// Update is called once per frame
	void Update () {
	
	}
	private IEnumerator AgeOut()
	{
		yield return new WaitForSeconds(Age);
		PowerUpSpawner.GetInstance().Reclaim(this);
	}
	/// <summary>
	/// Enemy tanks entering the trigger leave it in place.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.CompareTag("PlayerTank"))
		{
			col.GetComponent<PowerUpManager>().PowerUpAcquired(PickUpType);
			PowerUpSpawner.GetInstance().Reclaim(this);
		}
		else if(col.gameObject.CompareTag("EnemyTank"))
		{
		}
	}
}
