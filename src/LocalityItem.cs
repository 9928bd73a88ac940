using UnityEngine;

/// <summary>
/// One selectable country entry; ID is only valid after Start.
/// </summary>
public class LocalityItem : MonoBehaviour {
	public LocaleSelectionManager.Country _Country;
	int Id;
public int ID{get{return Id;}}
	// Use this for initialization
	void Start () {
		Id = (int)_Country;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
