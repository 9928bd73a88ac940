/// <summary>
/// The Google Play purchase data that a bought item comes with.
/// </summary>
public class Purchase
{
    public int purchaseState;
    public string orderId;
    public string productId;
}
