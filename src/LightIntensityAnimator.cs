/*
 * Pulses the intensity of every listed light between minVal and maxVal with one shared tween value
 * that ping-pongs endlessly, each leg taking time seconds.
 */
using UnityEngine;

public class LightIntensityAnimator : MonoBehaviour {

	public Light[] lights;
	public float minVal=0.5f, maxVal=5.0f, time=1.0f;
	// Use this for initialization
	void Start () {

		LeanTween.value(gameObject, (float val) =>
		                {
					for(int i = 0;i<lights.Length;i++)
					{
						lights[i].intensity = val;
					}
		}, minVal, maxVal, time).setLoopPingPong();
	}
	

}
