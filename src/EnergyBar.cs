using UnityEngine;

public class EnergyBar : FillerBar {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		// Refreshes immediately because an update may have been missed while disabled.
		EnergyManager.onEnergyUpdate += updateBar;
		updateBar(EnergyManager.EnergyValue);
	}
	
	void OnDisable()
	{
		EnergyManager.onEnergyUpdate -= updateBar;
	}
}
