using UnityEngine;

/// <summary>
/// An enemy unit's behaviour settings, on its child named "AIController": canTriggerOnHit sends the unit after the
/// player when a shell hits it.
/// </summary>
public class AIController : MonoBehaviour
{
    public bool canTriggerOnHit;
}
