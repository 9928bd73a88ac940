using UnityEngine;

/// <summary>
/// Discounted-tank offer. The store hands the purchase over to it while the promo timer runs: the tank of
/// Constants.discountedWeaponInfo is bought at its discounted price, and the store's buttons and wallet follow.
/// </summary>
public class PromoScreenScript : MonoBehaviour
{
    public void OnBuyPressed_Old()
    {
        WeaponInfo promo = Constants.discountedWeaponInfo;
        if (promo == null)
        {
            return;
        }
        ServerCallHandler.BuyWeapon(this, promo.id, 1, (code, msg, itemID) =>
        {
            NewStoreScript store = FindObjectOfType<NewStoreScript>();
            if (code != ServerConstants.ResponceStatusCodes.Success)
            {
                SingeltonBase<GAManager>.Instance.LogDesignEvent("Promo:Buy:Tank" + itemID + ":Fail");
                if (store != null)
                {
                    store.ShowInAppPanel(code != ServerConstants.ResponceStatusCodes.StoreNotEnoughCash);
                }
                return;
            }
            // BuyWeapon has already charged the server wallet and copied it into Constants.
            Constants.setIsGunUnLocked(itemID, true);
            Constants.shouldShowPromoWeapon = false;
            SingeltonBase<GAManager>.Instance.LogDesignEvent("Promo:Buy:Tank" + itemID + ":Success");
            if (store != null)
            {
                store.ButtonBuyGun.SetActive(false);
                store.ButtonquipGun.SetActive(true);
                store.updateCashCoin();
                store.PlayGunBuySound();
            }
        });
    }
}
