/// <summary>
/// The projectile that GunController, RocketController and the SAM cannon spawn: it carries the damage its
/// launcher gives it and, like the gun's shell, deals it to the tank or SAM it hits, then goes.
/// </summary>
public class RocketScript : GunScript
{
}
