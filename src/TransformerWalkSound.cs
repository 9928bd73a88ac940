using UnityEngine;

public class TransformerWalkSound : MonoBehaviour 
{
	public AudioSource walkSound;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Animation event target; it has to exist even though it plays nothing.
	/// </summary>
	public void PlayWalkSound()
	{
	}
}
