using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Gives the definition of each mission from the level data file (LevelData.json, shipped in the game's assembly):
/// one entry a level of an episode, saying which levels are sniper levels and what each sends.
/// </summary>
public class LevelDataLoader
{
    private static LevelDataLoader instance;

    private readonly List<LevelData> levels;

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

    private LevelDataLoader()
    {
        using (Stream file = typeof(LevelDataLoader).Assembly.GetManifestResourceStream("LevelData.json"))
        using (StreamReader reader = new StreamReader(file))
        {
            levels = JsonConvert.DeserializeObject<List<LevelData>>(reader.ReadToEnd());
        }
    }

    /// <summary>The level's definition; null for a level the file does not hold.</summary>
    public LevelData getLevelData(int episode, int level)
    {
        return levels.Find(data => data.episode == episode && data.level == level);
    }
}
