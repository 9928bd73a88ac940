/*
 * Handles the menu play button. Each press waits for the button's click animation and then
 * forwards message to target. Only the first press also moves the bottom bar away and plays the
 * camera intro. A depth mask keeps sweeping to local x 0 in a clamped loop after a half-second
 * delay.
 */
using UnityEngine;
using System.Collections;

public class MenuDoorOpenPlayButtonHook : MonoBehaviour {

	public GameObject target;

	public string message;

	public AnimateTweenUsingPositionArray door;

	public AnimateTweenUsingPositionArray bottomBar;

	public Animation cameraAnim;

	public GameObject depthMask;

	private bool hasPlayed;

	public TopBarComponentsAnim topBarAnim;

	public float shineAnimTime = 1f;

	// Use this for initialization
	void Start () {

		LeanTween.moveLocalX(depthMask, 0, shineAnimTime).setLoopClamp().setEase(LeanTweenType.easeInOutExpo).setDelay(0.5f);
		// Replaces any inspector value with the first TopBarComponentsAnim found in the scene.
		topBarAnim = FindObjectOfType<TopBarComponentsAnim>();
	}
	
	void OnPlayHook()
	{
		// Both branches start the same coroutine, and the first-press difference is handled inside
		// playPressed.
		if(hasPlayed)
		{
			StartCoroutine("playPressed");
		}else{
			StartCoroutine("playPressed");
		}
	}

	IEnumerator playPressed()
	{
		PlayComponentsAnim playAnim = GetComponent<PlayComponentsAnim>();
		playAnim.buttonClickAnim();
		// Polls every 0.1 seconds and needs a PlayComponentsAnim on this object.
		while(!playAnim.buttonClickAnimPlayed)
		{
			yield return new WaitForSeconds(0.1f);
		}
		if(!hasPlayed)
		{
			bottomBar.MoveToPostion(1);
			cameraAnim.Play("MenuStartCameraAnimation");
		}
		
		
		ButtonPressed();
	}

	void ButtonPressed()
	{
		// Set before the message is sent, so every later press skips the intro.
		hasPlayed = true;
		target.SendMessage(message);
	}

	public void ForceSetHasPlayed()
	{
		hasPlayed = true;
	}
}
