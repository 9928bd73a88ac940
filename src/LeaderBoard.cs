using System.Collections.Generic;

/// <summary>
/// The leaderboard as the server sends it: the player's kill points (count), the kill points that reach each
/// top bracket, the number of players and the seconds left in each period.
/// </summary>
public class LeaderBoard
{
    public long count;
    public long TotalUserCount;
    public long Top1Percent;
    public long Top5Percent;
    public long Top20Percent;
    public long Top50Percent;
    public double dailyRemainingSeconds;
    public double WeeklyRemainingSeconds;
    public double MonthlyRemainingSeconds;
    public List<LeaderboarRewardBO> MonthlyRewardLeaderBoard;
}
