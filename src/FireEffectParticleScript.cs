/*
 * Sets a fire effect's texture and heading, then moves it forward each frame while LeanTween
 * shrinks it to zero over recycleTime, then recycles it.
 */
using UnityEngine;
using System.Collections;

public class FireEffectParticleScript : MonoBehaviour {
	
	
	public float recycleTime;
	
	public float movementSpeed;
	
	
	public Material currentMaterial;
	
	public Texture[] fireTextures;

	public void fire(Vector3 angle, int matId)
	{
	
		currentMaterial.mainTexture = fireTextures[matId];

		
		transform.eulerAngles = angle;
		StartCoroutine(fireCoroutine());
		// Scale is reset to one first so each shot tweens from full size.
		transform.localScale = Vector3.one;
		LeanTween.scale(gameObject, Vector3.zero, recycleTime).setOnComplete(this.OnScaleComplete);
		
		
		
	}
	
	void OnScaleComplete()
	{
		this.Recycle();
	}
	
	
	IEnumerator fireCoroutine()
	{
		while(true)
		{
			yield return new WaitForEndOfFrame();
			transform.position += transform.forward * movementSpeed * Time.deltaTime;
		}
	}
}
