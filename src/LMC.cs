/// <summary>
/// The level-match context: what a mission is worth and how it stands while it is played.
/// </summary>
public static class LMC
{
    /// <summary>The kill points a mission is worth: one per enemy it sends; 0 without a mission.</summary>
    public static int calculateKp(LevelData data)
    {
        if (data == null)
        {
            return 0;
        }
        int kp = 0;
        foreach (int count in data.enemyCount)
        {
            kp += count;
        }
        return kp;
    }
}
