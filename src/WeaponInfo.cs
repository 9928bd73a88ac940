/// <summary>
/// One weapon of the server's catalogue. count is 1 when the player owns it; cash_god is 1 for cash, 2 for gold.
/// </summary>
public class WeaponInfo
{
    public int id;
    public string name;
    public double count;
    public int cash_god;
    public double buyingAmount;
    public int discount;
    public double discountedbuyingAmount;
}
