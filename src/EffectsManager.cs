/*
 * Spawns a short-lived barrel explosion effect and survives scene loads. Other code reaches it
 * through a static instance that is found lazily.
 */
using UnityEngine;

public class EffectsManager : MonoBehaviour {

	public static EffectsManager INSTANCE;
	
	public GameObject BarrelExplosion;

	public	  static EffectsManager GetInstance()
	{
		// When nothing is cached, this takes the first EffectsManager in the scene. If none
		// exists, it returns null.
		if (INSTANCE == null)
			INSTANCE = Object.FindObjectOfType<EffectsManager>();
		return INSTANCE;
	}

	
	 void  Start()
	{
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AnimateBarrelExplosion(Vector3 pos)
	{
		GameObject go = Instantiate(BarrelExplosion,pos,Quaternion.identity) as GameObject;
		// Each explosion removes itself after 2 seconds.
		Destroy(go,2);
	}

	void DelayedDestroy(GameObject go)
	{
		Destroy (go);
	}
}
