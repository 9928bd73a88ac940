using UnityEngine;

public class PlayerWalkSound : MonoBehaviour 
{
	public AudioSource walkSound;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Called from an animation event; when the player is in the air, the footstep is skipped.
	/// </summary>
	public void PlayWalkSound()
	{
		//the play sound animation method is called in the animation but made this condition to that it does not play continuously.
		if(PlayerOnGround.isGround){
			walkSound.Play();
		}
	}
}
