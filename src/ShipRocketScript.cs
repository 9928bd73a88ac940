using UnityEngine;

/// <summary>
/// A ship's rocket: it carries its damage, which the player takes when it reaches him (PlayerScript sends it back
/// to its pool).
/// </summary>
public class ShipRocketScript : MonoBehaviour
{
    public float damage = 10;

    public float getDamage()
    {
        return damage;
    }
}
