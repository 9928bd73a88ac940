using UnityEngine;

public class EnvironmentManager : MonoBehaviour {

    // Game object reference to its child, the environment group. Used to enable and disable environment assets.
    public GameObject _Environment;

	// Use this for initialization
	void Start () { 
		// The object survives scene loads, so OnLevelWasLoaded moves it again in each new scene.
		DontDestroyOnLoad (gameObject);

        // Whenever game loads, just switch scene to Menu.
        SwitchScreenScript.Target = "Menu";
	}
	
	void OnLevelWasLoaded(int level){
		GameObject spawn_loc = GameObject.FindGameObjectWithTag(Constants.T_ENV_LOCATOR);

		if (spawn_loc == null) {
			// When a scene has no locator, the environment is parked 1000 units below the origin.
			transform.position = new Vector3(0, -1000, 0);
        } else {
			transform.position = spawn_loc.transform.position;
       }
	}

    // Sets whether or not to render environment assets.
    public void SetEnvironmentActive(bool active)
    {
        _Environment.SetActive(active);
    }

}
