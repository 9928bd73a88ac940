/*
 * Moves its object to the shared WarningDiscHeight in Start. Once enabled, an endless coroutine
 * toggles the renderer on and off every BlinkTime seconds.
 */
using UnityEngine;
using System.Collections;

public class BlinkScript : MonoBehaviour {
    public float BlinkTime;
    public static float WarningDiscHeight = -65f;
	void Start () {
        transform.position = new Vector3(transform.position.x, WarningDiscHeight, transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnEnable()
    {
        StartCoroutine("StartBlinking");
    }

    void OnDisable()
    {
        
    }
    IEnumerator StartBlinking()
    {
        while (true)
        {
            yield return new WaitForSeconds(BlinkTime);
            renderer.enabled = !renderer.enabled; 
        }
    }
}
