// The game server stand-in's leaderboard page (gw3d_LeadersBoard.aspx): places the caller's kill points among the
// participants it has seen, with the seconds left in the day, week and month, and hands each participant the
// reward news of LeaderboardNews.json (beside the server) the first time it sees them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

public static partial class GameServer
{
    static readonly Dictionary<string, long> participants = new Dictionary<string, long>();

    static Dictionary<string, object> Leaderboard(JsonElement call)
    {
        string imei = call.GetProperty("imeiNumber").GetString();
        long points = call.GetProperty("killPoints").GetInt64();
        bool firstSeen;
        long[] ranked;
        lock (participants)
        {
            firstSeen = !participants.ContainsKey(imei);
            participants[imei] = points;
            ranked = participants.Values.OrderByDescending(p => p).ToArray();
        }
        DateTime now = DateTime.Now;
        DateTime week = now.Date.AddDays(7 - ((int)now.DayOfWeek + 6) % 7);
        DateTime month = new DateTime(now.Year, now.Month, 1).AddMonths(1);
        Dictionary<string, object> answer = Status(1, "Success");
        answer["LeaderBoard"] = new Dictionary<string, object>
        {
            { "count", points },
            { "TotalUserCount", ranked.Length },
            { "Top1Percent", Threshold(ranked, 1) },
            { "Top5Percent", Threshold(ranked, 5) },
            { "Top20Percent", Threshold(ranked, 20) },
            { "Top50Percent", Threshold(ranked, 50) },
            { "dailyRemainingSeconds", (now.Date.AddDays(1) - now).TotalSeconds },
            { "WeeklyRemainingSeconds", (week - now).TotalSeconds },
            { "MonthlyRemainingSeconds", (month - now).TotalSeconds },
        };
        answer["News"] = firstSeen ? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "LeaderboardNews.json")) : "[]";
        return answer;
    }

    /// <summary>The fewest points still inside the top percent of the ranked points (best first).</summary>
    static long Threshold(long[] ranked, int percent)
    {
        return ranked[(int)Math.Ceiling(ranked.Length * percent / 100.0) - 1];
    }
}
