using UnityEngine;

/// <summary>
/// An enemy's rocket: it flies to the point it was launched at, carrying its damage, which the player takes when
/// it reaches him (PlayerScript sends it back to its pool); one that hits nothing goes back to its pool at the end
/// of its flight.
/// </summary>
public class oldRocketScript : MonoBehaviour
{
    public float speed = 20;

    private float damage;
    private Vector3 target;

    public void launch(Vector3 point, float pDamage)
    {
        target = point;
        damage = pDamage;
        transform.LookAt(point);
    }

    public float getDamage()
    {
        return damage;
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if (transform.position == target)
        {
            this.Recycle();
        }
    }
}
