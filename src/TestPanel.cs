/*
 * Grants fixed amounts of XP, gold or cash through ServerPreference. After a gold or cash grant,
 * the new total is copied into Constants and the MainMenu display is refreshed.
 */
using UnityEngine;

public class TestPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void AddXP()
	{
		ServerPreference.AddXP (100);
	}

	private void AddGold()
	{
		ServerPreference.AddGold (1000);
		Constants.setPlayerCoins (ServerPreference.GetGold ());
		// This requires an active MainMenu in the scene.
		FindObjectOfType<MainMenu> ().reloadCash ();
	}

	private void AddSilver()
	{
		ServerPreference.AddCash (10000);
		Constants.setPlayerCash (ServerPreference.GetCash ());
		FindObjectOfType<MainMenu> ().reloadCash ();
	}
}
