/*
 * Drives a plain projectile that removes itself three seconds after Start, or on first contact
 * with anything not tagged Rocket. On contact it spawns an explosion unless IsBullet is set and
 * damages the hit object according to its tag. Enemy tanks hit directly are sent toward the player
 * only when the AIController in their children allows it.
 */
using UnityEngine;

public class GunScript : MonoBehaviour {
	public GameObject explosionParticle;
	public float damage =3;
	
	private float timeOut = 3.0f;
	
	public bool IsBullet;
	void  Start (){
		Invoke("KillObject", timeOut);	
	}
	
	void  OnCollisionEnter (Collision target){
	if(target.gameObject.CompareTag("Rocket"))
		return;
		ContactPoint contact = target.contacts[0];
		Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
		if(!IsBullet)
		Instantiate(explosionParticle, contact.point, rotation);
		// Destroy waits until the end of the frame, so the damage steps below still run.
		KillObject();
		if (target.gameObject.CompareTag("PlayerTank")) {
			if(!IsBullet)
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraEffects>().hitShakeCamera();
			target.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
		}else if  (target.gameObject.CompareTag("EnemyTank")) {
			target.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
			if(target.gameObject.GetComponentInChildren<AIController>().canTriggerOnHit)
			{
			GameObject player = GameObject.FindGameObjectWithTag("PlayerTank");
			if(player != null){
				Vector3 playerPos =player.transform.position;			
				// Here the NavMeshAgent must sit on the hit object itself, not on a parent.
				target.gameObject.GetComponent<NavMeshAgent>().SetDestination(playerPos);				
			}				
			}
		} else if  (target.gameObject.CompareTag("SAM")) {
			target.gameObject.GetComponent<HealthController>().getHitWithDamage(damage);
		}
	}
	
	/// <summary>
	/// Shared by the timed Invoke and the collision path; particle children are detached so they
	/// can finish on their own.
	/// </summary>
	private void KillObject ()
	{
		ParticleEmitter emitter = gameObject.GetComponentInChildren<ParticleEmitter>();
		if (emitter != null)
			emitter.emit = false;
		ParticleAnimator animator = gameObject.GetComponentInChildren<ParticleAnimator>();
		if (animator != null)
			animator.autodestruct = true;
		transform.DetachChildren();
		Destroy(gameObject);
	}
}
