/*
 * Infantry enemy built on EnemyScript that adds step and fire sounds, a gun recoil kick, a head
 * hit area and infantry animations. Spawning turns the head area back on after death turns it off.
 */
using UnityEngine;

public class EnemySoldierScript : EnemyScript {

	public GameObject gunObject;

	private Vector3 baseGunScale;

	public AudioSource fireSound, stepsSound;

	public GameObject HeadArea;

	public void playStepSound() {
		Methods.playSound(stepsSound);
	}

	public void onSoldierSpawnSAD(EnemyDO pData) {
		fireSound.Stop();
		HeadArea.SetActive(true);
		onSpawn(pData);
	}
	
	public void onSoldierSpawnPAB(EnemyDO pData, Transform et) {
		fireSound.Stop();
		HeadArea.SetActive(true);
		onSpawn(pData, et);
	}

	public override void OnStartingFire () {
		stepsSound.Stop ();
		// OnGunFired reuses this captured scale, so firing must start before the first shot, or
		// the recoil tweens the gun toward a zero scale.
		baseGunScale = gunObject.transform.localScale;

		if(animScript != null) {
			animScript.playAnim(ANIMSTATES.Infantry.FIRE);
		}
	}

	public override void OnGunFired () {
		base.OnGunFired ();

		Methods.playSound(fireSound);

		// Recoil squashes width to 70% and stretches height to 130%, so a base of (1,1,1) becomes
		// (0.7,1.3,1) and then tweens back over 0.3 s.
		gunObject.transform.localScale = new Vector3(baseGunScale.x * 0.7f, baseGunScale.y * 1.3f, baseGunScale.z);

		LeanTween.scale(gunObject, baseGunScale, 0.3f);
	}

	public override void playDeathAnimation() {
		fireSound.Stop ();
		base.playDeathAnimation();
		HeadArea.SetActive(false);
		Constants.killBonus += Methods.getRandomNumber(5, 7);
		Constants.kill_count_soldier++;

		if(animScript != null) {
			animScript.playAnim(ANIMSTATES.Infantry.DEATH);
		}
	}
}
