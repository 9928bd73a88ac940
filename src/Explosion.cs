/*
 * Pooled explosion effect that shrinks from full scale each time it is enabled, using one minus
 * the animation curve over duration seconds, and then recycles itself.
 */
using UnityEngine;
using System.Collections;

public class Explosion : MonoBehaviour {
	
	public AnimationCurve animationCurve;
	
	public float duration;
	
	void OnEnable() {
		StartCoroutine(Shrink());
	}
	
	private IEnumerator Shrink() {
		transform.localScale = Vector3.one;
		
		var totalTime = 0f;
		// A duration of zero or less skips the loop and recycles at once.
		while(totalTime < duration) {
			var currentTime    = Time.deltaTime;
			var normal         = totalTime / duration;
			var currentSize    = 1f - animationCurve.Evaluate(normal);
			transform.localScale = new Vector3(currentSize, currentSize, currentSize);
			totalTime         += currentTime;
			yield return 0;
		}
		this.Recycle<Explosion>();
	}
}
