using UnityEngine;

public class FadeInSprite : MonoBehaviour {
	
	private float alpha = 0f;
	
	private tk2dSprite sprite;
	
	// Use this for initialization
	void Start () {
		sprite = GetComponent<tk2dSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		// The fade takes about one second. Updates stop once alpha passes 1.
		if(alpha > 1f) {
			return;
		}
		
		alpha += Time.deltaTime;
		
		Color myColor = sprite.color;
		myColor.a = alpha;
		sprite.color = myColor;
	}
}
