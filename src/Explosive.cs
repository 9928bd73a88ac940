/*
 * Blows up physics objects: while enabled, a collision with a tank or rocket sets off the parent
 * ExplosionManager's group, and Explode plays the barrel effect and pushes the rigidbody mostly
 * upward with a random sideways tilt.
 */
using UnityEngine;

public class Explosive : MonoBehaviour {
	private float ForceImpact = 400.0f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Explode()
	{
		EffectsManager.GetInstance().AnimateBarrelExplosion(transform.position);
		Vector3 offset = UnityEngine.Random.insideUnitCircle;
		Vector3 dir = new Vector3(offset.x, 1.0f, offset.y);
		rigidbody.AddForce(dir.normalized * ForceImpact);
	}
	void OnCollisionEnter(Collision collision)
	{
		if(!enabled)return;
		if(collision.collider.CompareTag("PlayerTank") || collision.collider.CompareTag("EnemyTank") || collision.collider.CompareTag("Rocket"))
		{
			GetComponentInParent<ExplosionManager>().AnimateExplosion();
		}
	}
}
