/// <summary>
/// The wave of a sniper level as the spawner draws it. A stand-and-deliver level sends its units once each; an
/// escort level keeps sending units of its kinds (the level ends on kills or escapes, not on units sent). It also
/// gives each kind's stats.
/// </summary>
public class SADLevelManager : LevelManager
{
    /// <summary>Stats by enemyCount index: soldier, commando, HUMV, copter, tank.</summary>
    private static readonly EnemyDO[] stats =
    {
        new EnemyDO(30, 2, 3, 2),
        new EnemyDO(40, 5, 5, 2),
        new EnemyDO(80, 4, 3, 6),
        new EnemyDO(120, 6, 4, 10),
        new EnemyDO(160, 8, 5, 3)
    };

    private readonly int[] enemyCount;

    public SADLevelManager(LevelData data) : base(data)
    {
        enemyCount = data.enemyCount;
    }

    public int getTotalEnemies()
    {
        return getCurrentLevelTotalEnemies();
    }

    public int generateSADEnemyId()
    {
        return generateEnemySpawnId();
    }

    /// <summary>A kind of the level's, at random in proportion to its count; None when the level sends none.</summary>
    public int generatePABEnemyId()
    {
        int total = getTotalEnemies();
        if (total == 0)
        {
            return (int)LMC.EnemyType.None;
        }
        int pick = UnityEngine.Random.Range(0, total);
        int i = 0;
        while ((pick -= enemyCount[i]) >= 0)
        {
            i++;
        }
        return (int)kinds[i];
    }

    public EnemyDO getEnemyData(int poolIndex)
    {
        return stats[poolIndex];
    }
}
