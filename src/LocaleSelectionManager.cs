/*
 * Runs a sideways-scrolling country picker and saves the chosen country in PlayerPrefs. The arrow
 * handlers keep Index within 0 to ElementCount-1, and Update eases Content toward that slot.
 * OnSelect saves the child LocalityItem whose ID equals Index and loads LoadingScene. EnemyMapping
 * and GetLocale are static so EnemyLocaleTagger can use them.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocaleSelectionManager : MonoBehaviour {
	public float Jump;
	public Transform Content;
	public int ElementCount;
	int Index;
	public enum Country

	{

		Australia,

		China,

		England,

		France,

		Germany,

		India,

		Iran,

		Israel,

		Japan,

		Pakistan,

		Russia,

		USA,

	}
	/// <summary>
	/// Every Country is a key, and each maps to at least one rival that EnemyLocaleTagger may draw.
	/// </summary>
	public static Dictionary<Country,Country[]> EnemyMapping = new Dictionary<Country, Country[]>
	{
		{ Country.Australia, new Country[] {Country.England, Country.India, Country.USA} },
		{ Country.China, new Country[] {Country.USA, Country.England, Country.India} },
		{ Country.England, new Country[] {Country.Germany, Country.Australia, Country.China} },
		{ Country.France, new Country[] {Country.Germany, Country.Israel} },
		{ Country.Germany, new Country[] {Country.England, Country.France} },
		{ Country.India, new Country[] {Country.Pakistan, Country.China} },
		{ Country.Iran, new Country[] {Country.Israel, Country.USA, Country.Australia} },
		{ Country.Israel, new Country[] {Country.China, Country.Iran} },
		{ Country.Japan, new Country[] {Country.USA, Country.England} },
		{ Country.Pakistan, new Country[] {Country.India, Country.Israel} },
		{ Country.Russia, new Country[] {Country.USA} },
		{ Country.USA, new Country[] {Country.Russia} }
	};
	public const string TANK_FUTURE_FORCE_LOCALE = "TANK_FUTURE_FORCE_LOCALE";
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// The target x is -Index*Jump, so Index 2 with Jump 300 gives -600. Lerping by
		// Time.deltaTime*3 closes that fraction of the gap each frame, about 5% at 60 fps, so the
		// strip slows as it arrives.
		Content.localPosition = Vector3.Lerp(Content.localPosition,new Vector3(Index*Jump*-1,Content.localPosition.y, Content.localPosition.z),Time.deltaTime*3);

	}

	void OnRightArrow()
	{
		if(Index<ElementCount-1)
		Index++;
	}

	void OnLeftArrow()
	{
		if(Index>0)
		Index--;
	}

	void OnSelect()
	{
		TapdaqAdManagerU4.HideMainmenuCP();
		var items = GetComponentsInChildren<LocalityItem>();
		foreach (var item in items)
		{
			// Index must match a country's enum value for a selection to happen.
			if (item.ID == Index) {
				SetLocale(item.ID);
				SwitchScreenScript.Target = "ServerLogin";
				Application.LoadLevel ("LoadingScene");
				 
			}
		}
	}

	public static int GetLocale()
	{
		// Returns -1 when no country has been saved yet.
		return PlayerPrefs.GetInt (TANK_FUTURE_FORCE_LOCALE, -1);
	}

	public static void SetLocale(int locale)
	{
		PlayerPrefs.SetInt (TANK_FUTURE_FORCE_LOCALE, locale);
	}

}
