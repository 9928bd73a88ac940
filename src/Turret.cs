using UnityEngine;

/// <summary>
/// Aims this transform at the cursor's point on a horizontal plane and fires a pooled bullet on
/// click.
/// </summary>
public class Turret : MonoBehaviour
{
	public Bullet bulletPrefab;
	public Transform gun;

	/// <summary>
	/// Pools must exist before Spawn is called in Update.
	/// </summary>
	void Start ()
	{
		// create a pool to manager our bullets
		bulletPrefab.CreatePool();
		
		// create a pool for the particles
		bulletPrefab.explosionPrefab.CreatePool();
	}

	void Update ()
	{
		// create a plane at the barrel's position facing upwards
		Plane p = new Plane (Vector3.up, transform.position);
		// create a ray looking at the mouse in the scene
		Ray r = Camera.main.ScreenPointToRay (Input.mousePosition);
		float distance;
		// Fails when the ray is parallel to or points away from the plane; then there is no aiming
		// and no firing.
		if (p.Raycast (r, out distance)) {
			// get the destination our barrel is to aim at
			Vector3 mousePosition = r.GetPoint(distance);
			
			// turn the barrel smoothly towards the aim point
			Vector3 direction=Vector3.Normalize(mousePosition-transform.position);
			Quaternion quat=Quaternion.LookRotation(direction);
			// A factor of 10*deltaTime covers about a sixth of the remaining angle per frame at 60
			// fps, so the turn eases in instead of snapping.
			transform.rotation= Quaternion.Lerp(transform.rotation,
			                                    quat,10* Time.deltaTime);
			
			if (Input.GetMouseButtonDown (0)) {
				// spawn the bullet at our gun's position and rotation
				bulletPrefab.Spawn (gun.position,gun.rotation);

			}
		}
	}
}
