using System;

/// <summary>
/// Upgrade price table of one gun, set in the inspector: for each attribute the cash and the gold price of the
/// upgrade from level n, at index n. A level past either end of a table gets that end's price; a missing table
/// costs nothing.
/// </summary>
[Serializable]
public class UpgradePrices
{
    public int[] DamageCost = new int[0];
    public int[] DamageCostGold = new int[0];
    public int[] StabilityCost = new int[0];
    public int[] StabilityCostGold = new int[0];
    public int[] ZoomCost = new int[0];
    public int[] ZoomCostGold = new int[0];
    public int[] ClipSizeCost = new int[0];
    public int[] ClipSizeCostGold = new int[0];

    public int GetDamageCost(int level) { return PriceAt(DamageCost, level); }
    public int GetDamageCostGold(int level) { return PriceAt(DamageCostGold, level); }
    public int GetStabilityCost(int level) { return PriceAt(StabilityCost, level); }
    public int GetStabilityCostGold(int level) { return PriceAt(StabilityCostGold, level); }
    public int GetZoomCost(int level) { return PriceAt(ZoomCost, level); }
    public int GetZoomCostGold(int level) { return PriceAt(ZoomCostGold, level); }
    public int GetClipSizeCost(int level) { return PriceAt(ClipSizeCost, level); }
    public int GetClipSizeCostGold(int level) { return PriceAt(ClipSizeCostGold, level); }

    static int PriceAt(int[] prices, int level)
    {
        if (prices == null || prices.Length == 0)
        {
            return 0;
        }
        return prices[Math.Max(0, Math.Min(level, prices.Length - 1))];
    }
}
