/*
 * Fills and shows a reward popup for one leaderboard news item. SetUp hides all four reward
 * panels, then turns on at most one, chosen by the news category and amounts. Pressing OK slides
 * the popup away and calls the stored close callback once that tween ends.
 */
using System;
using UnityEngine;

public class RewardPopupHandler : MonoBehaviour
{
    [SerializeField] private Transform CashGoldGun;
    [SerializeField] private Transform CashGold;
    [SerializeField] private Transform Cash;
    [SerializeField] private Transform RP;

    [SerializeField] private TextMesh Title;
    [SerializeField] private TextMesh Message;

    private Action popUpClosed;

    /// <summary>
    /// Category 0 shows text only, and category 3 shows the RP panel with the gold value. Any other
    /// category picks by priority: item, then gold, then cash. For example, itemid 0, gold 0 and
    /// cash 500 shows the Cash panel reading "500". If every amount is zero, no panel shows. An
    /// item reward also marks that gun unlocked locally.
    /// </summary>
    public void SetUp(LeaderBoardNewsBo news,Action onClose)
    {
        popUpClosed = onClose;
        GetComponent<AnimateTweenUsingPositionArray>().MoveToPostion(0);
        CashGoldGun.gameObject.SetActive(false);
        CashGold.gameObject.SetActive(false);
        Cash.gameObject.SetActive(false);
        RP.gameObject.SetActive(false);

        Title.text = news.newsTitle;
        Message.text = Constants.ResolveTextSize(news.news, 50);

        if (news.newscategory == 0)
        {
            return;
        }
        else if (news.newscategory == 3)
        {
            RP.gameObject.SetActive(true);
            // "N0" adds culture-dependent group separators and no decimals: 12500 shows as
            // "12,500" in an English culture.
            RP.FindChild("RP").GetComponent<TextMesh>().text = news.gold.ToString("N0");
        }
        else
        {
            if (news.itemid > 0)
            {
                CashGoldGun.gameObject.SetActive(true);
                CashGoldGun.FindChild("Gold").GetComponent<TextMesh>().text = news.gold.ToString("N0");
                CashGoldGun.FindChild("Cash").GetComponent<TextMesh>().text = news.cash.ToString("N0");
                Constants.setIsGunUnLocked(news.itemid, true);
            }
            else if (news.gold > 0)
            {
                CashGold.gameObject.SetActive(true);
                CashGold.FindChild("Gold").GetComponent<TextMesh>().text = news.gold.ToString("N0");
                CashGold.FindChild("Cash").GetComponent<TextMesh>().text = news.cash.ToString("N0");
            }
            else if (news.cash > 0)
            {
                Cash.gameObject.SetActive(true);
                Cash.FindChild("Cash").GetComponent<TextMesh>().text = news.cash.ToString("N0");
            }
        }
    }

    private void OnOKPressed()
    {
        // The close callback waits for the slide-out to finish, but MainMenu input is re-enabled
        // right away.
        GetComponent<AnimateTweenUsingPositionArray>().MoveToPostion(1, false, 0, () => { popUpClosed();});
        FindObjectOfType<MainMenu>().SetIgnoreInput(false);
    }
}
