/*
 * Copter enemy built on EnemyScript. Once firing starts it circles the target. On death it spins
 * three turns while sinking to y = -10 over three seconds, with smoke and the death sound starting
 * two seconds in. Both spawn wrappers switch the smoke off so a reused copter starts clean.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyCopterScript : EnemyScript {

	public ParticleEmitter particles;

	public override void playDeathAnimation() {
		Constants.killBonus += Methods.getRandomNumber(17, 20);
		Constants.kill_count_copter++;

		// Stopping by name works because OnStartingFire starts the orbit by the same name.
		StopCoroutine("rotateAroundPlayer");
		LeanTween.rotateY(gameObject, 360f * 3f, 3f);		// Reduce latter value to increse time speed.
		LeanTween.moveY(gameObject, -10f, 3f);
		
		StartCoroutine("showParticles");
		Invoke ("crashSound", 2f);
	}
	
	IEnumerator showParticles()
	{
		yield return new WaitForSeconds (2f);
		Methods.playSound (deathSound);
		particles.emit = true;
	}

	public override void OnStartingFire () {
		StartCoroutine ("rotateAroundPlayer");
	}

	IEnumerator rotateAroundPlayer ()
	{
		while (true) {
			transform.RotateAround(getTarget().transform.position, Vector3.up, myData.moveSpeed * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
	}
	                      
	public void onCopterSpawnSAD(EnemyDO pData) {
		onSpawn (pData);
		particles.emit = false;
	}
	
	public void onCopterSpawnPAB(EnemyDO pData, Transform et) {
		onSpawn (pData, et);
		particles.emit = false;
	}
      
}
