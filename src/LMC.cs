/// <summary>
/// The level-match context: what a mission is worth and how it stands while it is played.
/// </summary>
public static class LMC
{
    /// <summary>The kinds of unit a sniper level sends; None means nothing to spawn, Squad a group of them.</summary>
    public enum EnemyType
    {
        None,
        Soldier,
        Commando,
        HUMV,
        Tank,
        Copter,
        Squad
    }

    /// <summary>Who the enemies are on a level; cops on a cops-versus-thief level, gangsters on the others.</summary>
    public enum EnemyUnitType
    {
        Gangsters,
        CopsVsThief
    }

    /// <summary>The look an enemy unit is given.</summary>
    public enum EnemyClass
    {
        Gangster,
        Cop
    }

    /// <summary>The level being played; set when it starts (by the level data in test mode).</summary>
    public static LevelData currentLevelData;
    public static bool isTestMode;

    /// <summary>Set once the level is won or lost; nothing more is counted after it.</summary>
    public static bool gameplayOver;
    /// <summary>Units still to be killed.</summary>
    public static int g_enemyUnitsRemaining;
    /// <summary>Units that reached their exit on an escort level.</summary>
    public static int g_enemiesEscaped;
    /// <summary>Units alive in the scene.</summary>
    public static int totalEnemyUnitsInScene;

    /// <summary>A mission starts: its level data, and nothing counted yet.</summary>
    public static void startLevel(LevelData data)
    {
        currentLevelData = data;
        gameplayOver = false;
        g_enemiesEscaped = 0;
        totalEnemyUnitsInScene = 0;
    }

    /// <summary>The kill points a mission is worth: one per enemy it sends; 0 without a mission.</summary>
    public static int calculateKp(LevelData data)
    {
        return data == null ? 0 : Methods.calculateSum(data.enemyCount);
    }
}
