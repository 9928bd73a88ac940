/*
 * Holds a list of level objects and a selected index, and Start does nothing with either.
 */
using UnityEngine;
using System.Collections.Generic;

public class NextLevelScripts : MonoBehaviour 
{
	private int selectedLevel = 0;
	public List<GameObject> levels; 
	// Use this for initialization
	void Start () 
	{
	}
}
