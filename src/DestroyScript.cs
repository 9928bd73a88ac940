/*
 * Calls DestroyNow timeOut seconds after Awake. Because detachChildren stays false, the children
 * are destroyed along with the object.
 */
using UnityEngine;

public class DestroyScript : MonoBehaviour
{
	public float timeOut = 1.0f;
	private bool detachChildren = false;
	
	
	void  Awake ()
	{
		Invoke ("DestroyNow", timeOut);
	}
	
	
	void  DestroyNow ()
	{
		if (detachChildren) 
        {
			transform.DetachChildren ();
		}
		DestroyObject (gameObject);
	}
}
