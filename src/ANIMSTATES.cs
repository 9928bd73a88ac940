/// <summary>
/// The names of the enemy units' animation clips.
/// </summary>
public static class ANIMSTATES
{
    public static class Infantry
    {
        public const string FIRE = "Fire";
        public const string DEATH = "Death";
    }
}
