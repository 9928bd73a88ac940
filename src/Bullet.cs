using UnityEngine;

/// <summary>
/// A pooled bullet: it flies straight ahead at its speed; on a hit, or at the end of its life, it goes back to its
/// pool, leaving a pooled explosion where it hit.
/// </summary>
public class Bullet : MonoBehaviour
{
    public Explosion explosionPrefab;
    public float speed = 50;
    public float lifeTime = 2;

    private float flown;

    void OnEnable()
    {
        flown = 0;
    }

    void Update()
    {
        transform.position += transform.forward * speed * Time.deltaTime;
        flown += Time.deltaTime;
        if (flown >= lifeTime)
        {
            this.Recycle();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        explosionPrefab.Spawn(transform.position);
        this.Recycle();
    }
}
