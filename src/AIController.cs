using UnityEngine;

/// <summary>
/// An enemy unit's behaviour settings, on its child named "AIController": canTriggerOnHit sends the unit after the
/// player when a shell hits it, reloadTime is the unit's wait between attacks, and the child's trigger zone tells
/// whether the player's tank is in range. fireTrigger is the unit's own note that it stands firing.
/// </summary>
public class AIController : MonoBehaviour
{
    public bool canTriggerOnHit;
    public float reloadTime = 3;
    public bool fireTrigger;

    public bool PlayerInRange { get; private set; }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("PlayerTank"))
        {
            PlayerInRange = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("PlayerTank"))
        {
            PlayerInRange = false;
        }
    }
}
