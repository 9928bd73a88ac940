/// <summary>
/// The scene tags the scripts look objects up by.
/// </summary>
public static class TagManager
{
    public const string PLAYER_TAG = "PlayerTank";
}
