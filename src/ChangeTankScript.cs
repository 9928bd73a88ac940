/*
 * Recolors every listed renderer with one palette color, and each ChangeTank call advances to the
 * next color.
 */
using UnityEngine;

public class ChangeTankScript : MonoBehaviour {

	public Renderer [] tank;
	public Color [] colors;
	public bool colorOnUpdate = false;

	private int i = 0;
	void ChangeTank()
	{
		i++;
		// Wraps the index, so with three colors successive calls give 1, 2, 0.
		i %= colors.Length;
		for(int j=0;j<tank.Length;j++)
		{
			tank[j].material.color = colors[i];
		}

	}

	void Update()
	{
		if(colorOnUpdate)
		{
			for(int j=0;j<tank.Length;j++)
			{
				tank[j].material.color = colors[i];
			}	
		}
	}
}
