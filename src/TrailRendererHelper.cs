using UnityEngine;
using System.Collections;

/**
 * After the trail was disabled, the trail will hold on to its old position and slowely fade away. 
 * This is not what we want in most situations, so I wrote this behavior to be attached along with a trail renderer for resetting
 * it once the gameobject is enabled again
 */
public class TrailRendererHelper : MonoBehaviour
{
   	/// <summary>
   	/// Resets the trail when the object is re-enabled so it does not stretch from its old spot.
   	/// </summary>
   	protected TrailRenderer mTrail;
	protected float mTime;

	void Awake()
	{
		mTrail = gameObject.GetComponent<TrailRenderer>();
		if(null == mTrail)
			return;

		mTime = mTrail.time;
	}

	void OnEnable()
	{
		if(null == mTrail)
			return;

		StartCoroutine(ResetTrails());
	}

	IEnumerator ResetTrails()
	{
		mTrail.time = 0f;

		// Time stays 0 for one frame so the old points are dropped before the length is restored.
		yield return new WaitForEndOfFrame();

		mTrail.time = mTime;
	}
}
