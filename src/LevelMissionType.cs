/// <summary>
/// The mission types under the name the player's death checks them by; the same values as LevelData.MissionType.
/// </summary>
public static class LevelMissionType
{
    public const LevelData.MissionType DOGFIGHT = LevelData.MissionType.DOGFIGHT;
}
