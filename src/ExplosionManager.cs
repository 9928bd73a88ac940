using UnityEngine;
using System.Collections;

/// <summary>
/// Explodes each still-enabled child explosive once, 0.1 s apart, so a barrel group goes off as a
/// chain.
/// </summary>
public class ExplosionManager : MonoBehaviour {
	public Explosive[] Explosives;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void AnimateExplosion()
	{
		StartCoroutine("AnimateExplosionRoutine");
	}
	private IEnumerator AnimateExplosionRoutine()
	{
		
		foreach(Explosive ex in Explosives)
		{
			if(ex.enabled)
			{
				ex.Explode();
				// Disabling marks the barrel as spent; Explosive ignores collisions while
				// disabled, so repeat hits do not restart the chain.
				ex.enabled = false;
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
}
