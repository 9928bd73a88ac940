/// <summary>
/// One mission's definition: its episode and level, how many enemies of each kind it sends and, on a sniper
/// level, how they come.
/// </summary>
public class LevelData
{
    /// <summary>Stand and deliver: units come to their posts and fire. Point A to B: units run from start to exit.</summary>
    public enum MissionType
    {
        StandAndDeliver,
        PointAtoB,
        DOGFIGHT
    }

    public int episode;
    public int level;
    /// <summary>A sniper level is played from a post with the sniper's guns; the others are tank battles.</summary>
    public bool isSniperLevel;
    /// <summary>Enemies per kind: 0 soldier, 1 commando, 2 HUMV, 3 copter, 4 tank.</summary>
    public int[] enemyCount = new int[5];
    public MissionType missionType;
    public LMC.EnemyUnitType unitType;
    /// <summary>Seconds over which the wave is spread, and before the first unit comes.</summary>
    public float levelTime;
    public float startDelay;
    /// <summary>Which of the scene's spawn point sets the level uses, for each mission type.</summary>
    public int SADLevelPosition;
    public int PABLevelPosition;
    /// <summary>Escapes that lose an escort level.</summary>
    public int PABEscapeCount;
}
