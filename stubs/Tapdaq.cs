// Stand-in for the Tapdaq ad SDK wrapper (TapdaqAdManagerU4): no ad is shown; each call is logged.
using UnityEngine;

public static class TapdaqAdManagerU4
{
    public static void HideMainmenuCP() { Debug.Log("Tapdaq: hide main menu cross-promo"); }
    public static void LoadCP(int level) { Debug.Log("Tapdaq: load cross-promo for level " + level); }
    public static void ShowCP() { Debug.Log("Tapdaq: show cross-promo (no ad shown)"); }
}
