using UnityEngine;

public class FireEnable : MonoBehaviour
{

    public MouseLook Controller;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    /// <summary>
    /// This is private, so it can only be reached by name, for example by SendMessage, Invoke or an
    /// animation event.
    /// </summary>
    void EnableFire()
    {
        Controller.canFire = true;
    }
   
}
