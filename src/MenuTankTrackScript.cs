/*
 * Drops the menu tank in from 7 units above whenever it is enabled. Once started is set, it
 * scrolls both track textures each frame to imitate moving treads.
 */
using UnityEngine;

public class MenuTankTrackScript : MonoBehaviour {

	public GameObject rightChain;
	public GameObject leftChain;
	public float speed = 1f;
	private float currentOffsetYRight = 0f;
	private float currentOffsetYLeft =0f;
	public bool started=false;

	/// <summary>
	/// Static, so one setting covers every instance, and when true each landing shakes the parent
	/// of "Main Camera".
	/// </summary>
	public static bool ShakeEnabled = false;

	// Update is called once per frame
	void Update () {
		if(!started)
			return;

		// The offsets grow without bound, and at speed 1 each gains 1 per second.
		currentOffsetYLeft += speed * Time.deltaTime;
		leftChain.renderer.material.mainTextureOffset = new Vector2(0,currentOffsetYLeft);
		
		
		currentOffsetYRight += speed * Time.deltaTime;
		rightChain.renderer.material.mainTextureOffset = new Vector2(0,currentOffsetYRight);
		
	}

	void OnEnable()
	{
		// Stores the resting position before the jump so the 0.25 second linear tween lands back
		// on it.
		Vector3 home = transform.position;
		transform.Translate(0,7,0);
		LeanTween.move(gameObject, home, 0.25f).setEase(LeanTweenType.linear).setOnComplete((object obj)=>{
			if(ShakeEnabled){
				iTween.ShakeRotation(GameObject.Find("Main Camera").transform.parent.gameObject,new Vector3(2,2,2),0.5f);
			}
		}); ;
	}
}
