/// <summary>
/// The player's gang (profile) as the server sends it; the JSON keys are the member names.
/// </summary>
public class gangBO
{
    public string name;
    public int GangId;
    public string Sessionid;
    public double CashInHand;
    public int gold;
    public int experiencePoints;
    public int killPoints;
    public bool isLevelup;
}
