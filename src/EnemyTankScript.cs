/*
 * Tank enemy built on EnemyScript. Once firing starts, its turret turns to track the target. Each
 * shot plays a sound and kicks the barrel and body back. Death adds a kill bonus and starts the
 * smoke that spawning turns off.
 */
using UnityEngine;
using System.Collections;

public class EnemyTankScript : EnemyScript {

	public GameObject tankBarrel, tankTop;

	public ParticleEmitter particles;

	private const float animZ = 1f;
	private const float speed = 200f;

	private Vector3 barrelBaseScale;
	private Vector3 basePosition;

	public AudioSource fireSound;
	                     
	public void onTankSpawnSAD(EnemyDO pData) {
		onSpawn(pData);	
		particles.emit = false;
	}
	
	public void onTankSpawnPAB(EnemyDO pData, Transform et) {
		onSpawn(pData, et);	
		particles.emit = false;
	}

	public override void OnGunFired () {
		base.OnGunFired ();

		Methods.playSound(fireSound);

		// Base scale and position are read fresh on every shot, and the tweens below return to
		// them.
		barrelBaseScale = tankBarrel.transform.localScale;
		basePosition = transform.position;

		// The barrel doubles in x and halves in y, while z is set outright to animZ, so (1,1,1)
		// becomes (2,0.5,1). The body steps 0.5 units back and glides home over animZ seconds.
		tankBarrel.transform.localScale = new Vector3(barrelBaseScale.x * 2f, barrelBaseScale.y / 2, animZ);
		transform.position = basePosition - transform.forward * 0.5f;

		LeanTween.scale(tankBarrel, barrelBaseScale, 0.3f);
		LeanTween.move(transform.gameObject, basePosition, animZ);
	}

	public override void OnStartingFire () {
		StartCoroutine ("moveTankHead");
	}

	IEnumerator moveTankHead ()
	{
		while (true) {
			yield return new WaitForEndOfFrame();
			Quaternion toRotation = Quaternion.LookRotation(getTarget().transform.position - tankTop.transform.position);
			// Turns at most 200 degrees per second toward the target.
			tankTop.transform.rotation = Quaternion.RotateTowards(tankTop.transform.rotation, toRotation, speed * Time.deltaTime);
			yield return Methods._sync(this);
		}

	}

	public override void playDeathAnimation() {
		base.playDeathAnimation ();
		Constants.killBonus += Methods.getRandomNumber(10, 16);
		Constants.kill_count_tank++;
		particles.emit  =true;
	}
}
