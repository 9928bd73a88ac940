/// <summary>
/// The ids of the refills bought with coins, as sent to the server's refill page.
/// </summary>
public static class GetCoinID
{
    public const int ENERGY = 1;
    public const int HEALTH = 2;
}
