/*
 * Locks an episode button until the stored XP level reaches unlockLevel by disabling its collider,
 * showing a lock sprite and putting the required level in the label.
 */
using UnityEngine;

public class EpisodeButtonScript : MonoBehaviour {

	public TextMesh text;
	public GameObject lockSprite;

	public int unlockLevel = 5;

	// Use this for initialization
	void Start () {

		if(PreferenceManager.getXP_LEVEL() < unlockLevel)
		{
			this.collider.enabled = false;
			text.text = "UNLOCK AT LEVEL "+unlockLevel;
			lockSprite.SetActive(true);
		}
	
	}
	

}
