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


	void Start ()
	{
		// Path stays null until Start runs, so GetRandomPoint before then has no array to index.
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
