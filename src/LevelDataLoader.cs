using System.Collections.Generic;

/// <summary>
/// Gives the definition of each mission, made once per episode and level: later levels and episodes send more
/// and heavier enemies.
/// </summary>
public class LevelDataLoader
{
    private static LevelDataLoader instance;

    private readonly Dictionary<int, LevelData> loaded = new Dictionary<int, LevelData>();

    public static LevelDataLoader Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LevelDataLoader();
            }
            return instance;
        }
    }

    /// <summary>Episode and level start at 1; null for any other.</summary>
    public LevelData getLevelData(int episode, int level)
    {
        if (episode < 1 || level < 1)
        {
            return null;
        }
        int key = episode * 1000 + level;
        LevelData data;
        if (!loaded.TryGetValue(key, out data))
        {
            data = new LevelData();
            data.episode = episode;
            data.level = level;
            data.enemyCount[0] = 2 + level;
            data.enemyCount[1] = level / 2;
            data.enemyCount[2] = level / 3 + episode - 1;
            data.enemyCount[3] = (episode - 1) * level / 4;
            data.enemyCount[4] = (episode + level) / 3;
            loaded[key] = data;
        }
        return data;
    }
}
