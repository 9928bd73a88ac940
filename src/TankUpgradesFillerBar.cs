using UnityEngine;

/// <summary>
/// Bar of one upgrade attribute of a gun: fills across the gun's STATCONSTANTS min..max range for that attribute,
/// and UpgradeNextValueBar shows the fill after one more upgrade step ((max - min) / 9, as the store upgrades).
/// Turret is damage, armor stability, barrel zoom and engine clip size.
/// </summary>
public class TankUpgradesFillerBar : FillerBar
{
    private const int UPGRADE_STEPS = 9;
    private const int MAX_LEVEL = 10;

    public STATCONSTANTS.TANK_UPGRADES attribute;
    public GameObject UpgradeNextValueBar;

    private float nextValue;

    /// <summary>Reads the equipped gun's values and shows them at once.</summary>
    public void loadValues()
    {
        if (ReadValues(PreferenceManager.getSelectedGun() - 1) && max != min)
        {
            SetScaleX(gameObject, Fill(value));
            if (UpgradeNextValueBar != null)
            {
                SetScaleX(UpgradeNextValueBar, Fill(nextValue));
            }
        }
    }

    /// <summary>Tweens the bars to the equipped gun's values.</summary>
    public new void updateBar()
    {
        updateBar(PreferenceManager.getSelectedGun() - 1);
    }

    /// <summary>Tweens the bars to the values of the gun at index selectedTank.</summary>
    public void updateBar(int selectedTank)
    {
        if (!ReadValues(selectedTank))
        {
            return;
        }
        base.updateBar(value);
        if (UpgradeNextValueBar != null && max != min)
        {
            Vector3 scale = UpgradeNextValueBar.transform.localScale;
            iTween.ScaleTo(UpgradeNextValueBar, new Vector3(Fill(nextValue), scale.y, scale.z), 2);
        }
    }

    bool ReadValues(int gun)
    {
        float current;
        int level;
        bool known;
        switch (attribute)
        {
            case STATCONSTANTS.TANK_UPGRADES.TURRET:
                known = ReadRange(STATCONSTANTS.GunMinDamage, STATCONSTANTS.GunMaxDamage, gun);
                current = known ? PreferenceManager.getAirGunDamage(gun) : 0;
                level = known ? PreferenceManager.getAirGunDamageLevel(gun) : 0;
                break;
            case STATCONSTANTS.TANK_UPGRADES.ARMOR:
                known = ReadRange(STATCONSTANTS.GunMinArmor, STATCONSTANTS.GunMaxArmor, gun);
                current = known ? PreferenceManager.getAirGunStability(gun) : 0;
                level = known ? PreferenceManager.getAirGunStabilityLevel(gun) : 0;
                break;
            case STATCONSTANTS.TANK_UPGRADES.BARREL:
                known = ReadRange(STATCONSTANTS.GunMinBarrel, STATCONSTANTS.GunMaxBarrel, gun);
                current = known ? PreferenceManager.getAirGunZoom(gun) : 0;
                level = known ? PreferenceManager.getAirGunZoomLevel(gun) : 0;
                break;
            default:
                known = ReadRange(STATCONSTANTS.GunMinEngine, STATCONSTANTS.GunMaxEngine, gun);
                current = known ? PreferenceManager.getAirGunCapacity(gun) : 0;
                level = known ? PreferenceManager.getAirGunCapacityLevel(gun) : 0;
                break;
        }
        if (!known)
        {
            return false;
        }
        value = current;
        nextValue = level < MAX_LEVEL ? current + (max - min) / UPGRADE_STEPS : current;
        return true;
    }

    /// <summary>Takes min and max of the gun from the catalogue; false while the catalogue has no such gun.</summary>
    bool ReadRange(float[] mins, float[] maxs, int gun)
    {
        if (gun < 0 || gun >= mins.Length)
        {
            return false;
        }
        min = mins[gun];
        max = maxs[gun];
        return true;
    }

    float Fill(float stat)
    {
        return Mathf.Clamp01((stat - min) / (max - min));
    }

    static void SetScaleX(GameObject bar, float x)
    {
        Vector3 scale = bar.transform.localScale;
        bar.transform.localScale = new Vector3(x, scale.y, scale.z);
    }
}
