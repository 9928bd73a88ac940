using UnityEngine;

public class ParachuteMovement : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Rocks to -15 degrees on X and back each second, looping without end.
		LeanTween.rotateX(gameObject, -15.0f, 1.0f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine);
	}
	void OnEnable()
	{
	}
	// Update is called once per frame
	void Update () {
	
	}
}
