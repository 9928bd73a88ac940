/// <summary>
/// One mission's definition: its episode and level and how many enemies of each kind it sends.
/// </summary>
public class LevelData
{
    public int episode;
    public int level;
    /// <summary>Enemies per kind: 0 soldier, 1 commando, 2 HUMV, 3 copter, 4 tank.</summary>
    public int[] enemyCount = new int[5];
}
