/*
 * Serves as a turret with up to one gun and three rocket controllers. Start copies turretDamage
 * into each controller that is assigned, and fire triggers every assigned one together unless
 * canfire is false.
 */
using UnityEngine;

public class TurretController : MonoBehaviour {

    public float turretDamage = 10;
    public RocketController rocketController_01;
    public RocketController rocketController_02;
    public RocketController rocketController_03;
    public GunController bulletController;
    public bool canfire=true;

    /// <summary>
    /// ShipController sets this to true for all its turrets when its soldier is readied.
    /// </summary>
    public void setCanFire(bool val)
    {
        canfire = val;
    }
	// Use this for initialization
	void Start () {
        if (bulletController != null)
        {
            bulletController.damage = turretDamage;
        }

        if (rocketController_01 != null)
        {
            rocketController_01.damage = turretDamage;
        }

        if (rocketController_02 != null)
        {
            rocketController_02.damage = turretDamage;
        }

        if (rocketController_03 != null)
        {
            rocketController_03.damage = turretDamage;
        }

	}

    public void fire()
    {
        if (canfire)
        {
            if (bulletController != null)
            {
                bulletController.fire();
            }
            if (rocketController_01 != null)
            {
                // The cast selects the GameObject overload of fire, unlike the Transform overload
                // that ShipController.FireRocket passes a player to.
                rocketController_01.fire((GameObject)null);
            }
            if (rocketController_02 != null)
            {
                rocketController_02.fire((GameObject)null);
            }
            if (rocketController_03 != null)
            {
                rocketController_03.fire((GameObject)null);
            }

        }
    }

    public void turnTurret(float turretTorque)
    {
        // Rotates the turret about its own y axis by turretTorque degrees per call.
        gameObject.transform.Rotate(new Vector3(0, turretTorque, 0));
    }
}
