using UnityEngine;

/// <summary>
/// Marker component; EnemyPath collects every one under it as a waypoint.
/// </summary>
public class EnemyMovePoint : MonoBehaviour
{

    // Use this for initialization
    void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
