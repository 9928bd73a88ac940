using UnityEngine;

/// <summary>
/// A sniper level's wave: how many units of each kind are still to be sent. Each id drawn takes one unit of a
/// kind that has some left, at random.
/// </summary>
public class LevelManager
{
    /// <summary>The unit kind of each enemyCount index (0 soldier, 1 commando, 2 HUMV, 3 copter, 4 tank).</summary>
    protected static readonly LMC.EnemyType[] kinds =
        { LMC.EnemyType.Soldier, LMC.EnemyType.Commando, LMC.EnemyType.HUMV, LMC.EnemyType.Copter, LMC.EnemyType.Tank };

    protected readonly int[] unitsLeft = new int[kinds.Length];
    private readonly int total;

    public LevelManager(LevelData data)
    {
        for (int i = 0; i < kinds.Length && i < data.enemyCount.Length; i++)
        {
            unitsLeft[i] = data.enemyCount[i];
            total += data.enemyCount[i];
        }
    }

    public int getCurrentLevelTotalEnemies()
    {
        return total;
    }

    /// <summary>A unit kind with units left, now taken from the wave; None once all are sent.</summary>
    public int generateEnemySpawnId()
    {
        int left = Methods.calculateSum(unitsLeft);
        if (left == 0)
        {
            return (int)LMC.EnemyType.None;
        }
        int pick = Random.Range(0, left);
        for (int i = 0; ; i++)
        {
            pick -= unitsLeft[i];
            if (pick < 0)
            {
                unitsLeft[i]--;
                return (int)kinds[i];
            }
        }
    }

    /// <summary>One unit of each kind that has any left, taken from the wave.</summary>
    public int[] getEnemySquad()
    {
        System.Collections.Generic.List<int> squad = new System.Collections.Generic.List<int>();
        for (int i = 0; i < kinds.Length; i++)
        {
            if (unitsLeft[i] > 0)
            {
                unitsLeft[i]--;
                squad.Add((int)kinds[i]);
            }
        }
        return squad.ToArray();
    }
}
