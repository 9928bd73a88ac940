/// <summary>
/// The weapon catalogue as loaded from the server, indexed by gun id - 1, and each gun's upgrade ranges: an
/// attribute starts at its Min value and nine upgrades take it to its Max.
/// </summary>
public static class STATCONSTANTS
{
    /// <summary>A tank's upgradable parts: the turret's damage, the armor's stability, the barrel's zoom and the
    /// engine's capacity.</summary>
    public enum TANK_UPGRADES
    {
        TURRET,
        ARMOR,
        BARREL,
        ENGINE
    }

    private const int GUN_COUNT = 25;

    public static int[] gunCashGoldPrice = new int[0];
    // 1 = cash, 2 = gold.
    public static int[] gunPurchasePriceType = new int[0];
    public static string[] gunNames = new string[0];

    // Every later gun starts a little stronger than the one before it.
    public static readonly float[] GunMinDamage = Series(20, 5);
    public static readonly float[] GunMaxDamage = Series(40, 10);
    // Stability is a percentage.
    public static readonly float[] GunMinArmor = Series(30, 1);
    public static readonly float[] GunMaxArmor = Series(60, 1);
    public static readonly float[] GunMinBarrel = Series(1, 0.05f);
    public static readonly float[] GunMaxBarrel = Series(2, 0.05f);
    public static readonly float[] GunMinEngine = Series(5, 1);
    public static readonly float[] GunMaxEngine = Series(10, 2);

    // Reload time in seconds: a gun starts at its Max time and upgrades bring it down to its Min time.
    public static readonly float[] GunMinReloadTime = Series(0.5f, 0);
    public static readonly float[] GunMaxReloadTime = Series(1, 0);
    public static readonly float[] GunRateBasePrice = Series(500, 100);
    public static readonly float[] GunRatePriceStep = Series(10, 0);

    private static float[] Series(float first, float step)
    {
        float[] values = new float[GUN_COUNT];
        for (int i = 0; i < GUN_COUNT; i++)
        {
            values[i] = first + step * i;
        }
        return values;
    }
}
