/*
 * Runs one looping LeanTween animation chosen in Start. With no ScalingObject set, it moves
 * depthMask to targetPosition, looping ping-pong or clamped as IsPingPong says. Otherwise it
 * tweens ScalingObject's X scale ping-pong after a one-second delay.
 */
using UnityEngine;
using System.Collections;

public class AnimateMask : MonoBehaviour {

	public GameObject depthMask;
	float delayTime;
	public float shineAnimTime = 2f;
	public Vector3 targetPosition;
	public bool IsPingPong;

	//stuff used for only scaling
	public GameObject ScalingObject;
	public float scaleX = 9f;
	public float scaleTime = 3f;

	// Use this for initialization
	void Start () {
		if(ScalingObject == null)
		{
			// Integer Random.Range excludes its upper bound, so the duration is a whole number
			// from 5 to 9 seconds.
			shineAnimTime = Random.Range(5,10);
			delayTime = Random.Range(0,0);
			if(IsPingPong)
				LeanTween.moveLocal(depthMask,targetPosition,shineAnimTime).setLoopPingPong().setEase(LeanTweenType.easeInOutExpo).setDelay(delayTime);
			else
				LeanTween.moveLocal(depthMask,targetPosition,shineAnimTime).setLoopClamp().setEase(LeanTweenType.easeInOutExpo).setDelay(delayTime);
		}
		else
		{
			LeanTween.scaleX(ScalingObject,scaleX,scaleTime).setLoopPingPong().setEase(LeanTweenType.easeInOutExpo).setDelay(1f);

		}
	}
	
	// Update is called once per frame
	void Update () {
		StartCoroutine(randomizeValues());
	}

	/// <summary>
	/// Waits three seconds, then draws whole numbers from 5–9 for shineAnimTime and from 4–7 for
	/// delayTime.
	/// </summary>
	IEnumerator randomizeValues()
	{
		yield return new WaitForSeconds(3f);
		shineAnimTime = Random.Range(5,10);
		delayTime = Random.Range(4,8);
	}

}
