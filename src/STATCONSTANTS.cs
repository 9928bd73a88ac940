/// <summary>
/// The weapon catalogue as loaded from the server, indexed by gun id - 1.
/// </summary>
public static class STATCONSTANTS
{
    public static int[] gunCashGoldPrice = new int[0];
    // 1 = cash, 2 = gold.
    public static int[] gunPurchasePriceType = new int[0];
    public static string[] gunNames = new string[0];
}
