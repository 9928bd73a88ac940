/*
 * Drives a set of upgrade stat bars as a group. It loads their values on Start, refreshes all of
 * them together, and shows the next-value preview only on the bar for the chosen attribute.
 */
using UnityEngine;

public class StatsPanel : MonoBehaviour {

	public TankUpgradesFillerBar [] attributeStatsFiller;
	// Use this for initialization
	void Start () 
	{
		foreach(TankUpgradesFillerBar tempBar in attributeStatsFiller)
			tempBar.loadValues();

	}

	public void updateFillerScales()
	{
		foreach(TankUpgradesFillerBar tempBar in attributeStatsFiller)
			tempBar.updateBar();
	}
	
	/// <summary>
	/// Does the same refresh but forwards selectedTank to every bar.
	/// </summary>
	public void updateFillerScales(int selectedTank)
	{
		foreach(TankUpgradesFillerBar tempBar in attributeStatsFiller)
			tempBar.updateBar(selectedTank);
	}

	public void upgradeAttributeSelectionChanged(STATCONSTANTS.TANK_UPGRADES selectedAttribute) 
	{
		foreach(TankUpgradesFillerBar tempBar in attributeStatsFiller)
		{
			// Hides every other bar's preview, so at most one shows, and an attribute that no bar
			// has hides them all.
			if(tempBar.attribute == selectedAttribute)
				tempBar.UpgradeNextValueBar.SetActive(true);
			else
				tempBar.UpgradeNextValueBar.SetActive(false);
		}
	}
}
