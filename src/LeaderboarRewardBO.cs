/// <summary>
/// One reward of a leaderboard period.
/// </summary>
public class LeaderboarRewardBO
{
}
