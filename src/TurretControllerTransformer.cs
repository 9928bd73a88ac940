using UnityEngine;

/// <summary>
/// A robot's turret: the turret's gun and rocket launchers, fired apart, the bullets or the rockets.
/// </summary>
public class TurretControllerTransformer : TurretController
{
    public void BulletFire()
    {
        if (canfire && bulletController != null)
        {
            bulletController.fire();
        }
    }

    public void RocketFire()
    {
        if (!canfire)
        {
            return;
        }
        foreach (RocketController launcher in new[] { rocketController_01, rocketController_02, rocketController_03 })
        {
            if (launcher != null)
            {
                launcher.fire((GameObject)null);
            }
        }
    }
}
