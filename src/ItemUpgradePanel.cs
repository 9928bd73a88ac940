/*
 * Sends any pending item upgrades to the server through ItemUpgradeManager while a wait screen
 * covers the panel. It then refreshes the store's gun stats and cash display. The callback given
 * to a request that is actually sent is kept in a field, so that Retry and Reset can use it later.
 */
using System;
using UnityEngine;

public class ItemUpgradePanel : MonoBehaviour
{
    System.Action onComplete;
    public AnimateTweenUsingPositionArray WaitScreen;
    public ErrorScreenHandler RetryScreen;
	public NewStoreScript store;

    void Start()
    {
        SendItemsUpgradeRequest(() => { });
    }

    public void SendItemsUpgradeRequest(System.Action onComplete)
    {

        // With nothing pending the callback runs at once, and there is no request, wait screen or
        // store refresh.
        if (!ItemUpgradeManager.getIsUpgradePending())
        {
            onComplete();
            return;
        }

        this.onComplete = onComplete;
        WaitScreen.MoveToPostion(0);
        
        // The wait screen moves to position 0 when the request is sent and back to position 1 when
        // the response arrives.
        ItemUpgradeManager.UpgradeItems(this, (ServerConstants.ResponceStatusCodes code, string msg) =>
        {
            
            WaitScreen.MoveToPostion(1);
            // Success marks post-play tutorial step 1 as done. The three listed failures drop the
            // pending upgrades before completing. Any other code runs no callback and keeps the
            // upgrades pending.
            switch (code)
            {
                case ServerConstants.ResponceStatusCodes.Success:
                    onComplete();
					Tank3DMenuTutorialManager.SetPostPlayTutorialDone(1);
                    break;
                case ServerConstants.ResponceStatusCodes.FailToupdate:
                case ServerConstants.ResponceStatusCodes.StoreNotEnoughCash:
                case ServerConstants.ResponceStatusCodes.StoreNotEnoughGold:
                    ItemUpgradeManager.Reset();
                    onComplete();
                    break;
            }
            // Runs for every response code. One is subtracted from the stored gun selection to get
            // the id passed to the store.
            var tankid = PreferenceManager.getSelectedGun()-1; 
			store.UpdateGunsStats(tankid);
			store.updateCashCoin();
        });
    }

    public void Retry()
    {
        SendItemsUpgradeRequest(onComplete);
    }

    /// <summary>
    /// Drops the pending upgrades and completes with the callback saved by the last request that
    /// was sent.
    /// </summary>
    public void Reset()
    {
        ItemUpgradeManager.Reset();
        onComplete();
		
		var tankid = PreferenceManager.getSelectedGun()-1; 
		store.UpdateGunsStats(tankid);
    }
}
