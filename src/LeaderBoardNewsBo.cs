/// <summary>
/// A leaderboard news item: a text, or a reward of gold, cash or a gun (itemid). newscategory 0 is text only.
/// </summary>
public class LeaderBoardNewsBo
{
    public string newsTitle;
    public string news;
    public int newscategory;
    public int gold;
    public int cash;
    public int itemid;
}
