/*
 * Shows one rival flag for the saved locale and keeps the object facing the main camera. Start
 * looks up the locale's rivals in EnemyMapping, picks one at random, and activates only the Flags
 * entry whose index equals that country's enum value.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyLocaleTagger : MonoBehaviour {

	public LocaleSelectionManager.Country EnumForRef;
	public Transform[] Flags;
	GameObject MainCamera;
	// Use this for initialization
	void Start () {
		MainCamera = FindObjectOfType<CameraEffects>().myCamera;
		ActivateEnemyFor(LocaleSelectionManager.GetLocale());
	}
	
	// Update is called once per frame
	void Update () {
		if (MainCamera)
			transform.LookAt(MainCamera.transform.position);
	}

	void ActivateEnemyFor(int Id)
	{
		var _Country = (LocaleSelectionManager.Country)Id;
		var rivals = LocaleSelectionManager.EnemyMapping[_Country];
		var Target = rivals[UnityEngine.Random.Range(0, rivals.Length)];
		for (int i = 0; i < Flags.Length; i++)
		{
			if (i == (int)Target)
				Flags[i].gameObject.SetActive(true);
			else
				Flags[i].gameObject.SetActive(false);
		}
	}
}
