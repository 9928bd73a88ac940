/*
 * Rotates one renderer through three materials, one step per ChangeTexture call.
 */
using UnityEngine;

public class ChangeTextureScript : MonoBehaviour {

	public Renderer render;

	public Material one,two,three;
	private int i= 0;
	void ChangeTexture()
	{
		i++;
		// The first call makes i equal 1, so material two is applied first.
		switch (i%3)
		{
			case 0:
				render.material = one;
				break;
			case 1:
				render.material = two;
				break;
			case 2:
				render.material = three;
				break;
		}
	}
}
