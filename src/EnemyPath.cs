using System;
using UnityEngine;

/// <summary>
/// Holds the waypoints enemy tanks roam between, found once per scene.
/// </summary>
public class EnemyPath : MonoBehaviour
{

    public static EnemyPath INSTANCE;

    private EnemyMovePoint[] Path;

    public static EnemyPath GetInstance()
    {
        // Falls back to a scene search the first time, so callers need not wait for Start.
        if (!INSTANCE)
            INSTANCE = FindObjectOfType<EnemyPath>();
        return INSTANCE;
    }


	void Awake ()
	{
		// Filled in Awake, before any Start, so a caller's Start can already draw a point.
		Path = GetComponentsInChildren<EnemyMovePoint> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public EnemyMovePoint GetRandomPoint()
	{
		// Range with int arguments excludes the upper bound, so any index from 0 to Length-1 can
		// come back.
		return Path[UnityEngine.Random.Range(0, Path.Length)];
	}
}
