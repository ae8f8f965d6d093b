/*
 * Runs the revive-or-give-up choice shown after the player loses. Start works out the gem cost of
 * this revive, shows it, and, if the player has too few stones, picks a gem pack large enough to
 * cover the shortfall and shows its tip. The revive click then either spends the stones through
 * Revive or starts a money purchase of that pack. The revive cost grows with
 * GameGlobal.REVIVE_NUM, which Revive increments after each successful revive.
 */
using System;
using UnityEngine;


public class LosingManager : MonoBehaviour
{

    public SpriteText description;
    /// <summary>
    /// Stones this revive costs, set once in Start.
    /// </summary>
    private int reviveGemNum;

    public SpriteText purchaseTip;
    /// <summary>
    /// Stones still missing (cost minus balance), computed only in Start; zero or below means the
    /// player can pay now.
    /// </summary>
    private int pricedif;
    /// <summary>
    /// Pack id chosen by GetPurchaseItem; stays empty when no purchase is needed.
    /// </summary>
    private string revivePurchaseItem = String.Empty;

    // Use this for initialization
    void Start()
    {
        // Cost doubles the count of revives so far plus one: 2 for the first revive, 4 for the
        // second, 6 for the third.
        reviveGemNum = (GameGlobal.REVIVE_NUM + 1) * 2;
        Debug.Log("Revive Gem Num: " + reviveGemNum);

        String label = String.Format(Language.Get("TIP_REVIVE"), reviveGemNum);
        description.Text = label;

        int currentStone = ShopData.Instance.GetStone(false);
        pricedif = reviveGemNum - currentStone;
        // The purchase tip is filled only when stones are short; otherwise it keeps its existing
        // text.
        if (pricedif > 0)
        {
            purchaseTip.Text = GetPurchaseItem(pricedif);
        }
    }


    void ClickGiveUp()
    {
        AnalyticsEventHandler.Instance.EndLevel();
        AnalyticsEventHandler.Instance.GiveUp();
        // Analytics events are sent before leaving the level.
        GameGlobal.ReturnGate();
    }

    void ClickRevive()
    {
        // Uses the shortfall from Start, so stones gained since the panel opened do not count
        // here.
        if (pricedif <= 0)
        {
            Revive();
        }
        else
        {
            // Sets the purchase type before the purchase begins.
            ZCStoreEventHandler.purchaseType = "REVIVE";
            ShopData.Instance.MoneyPurchase(revivePurchaseItem);
        }
    }

    String GetPurchaseItem(int pricedif)
    {
        String tip = Language.Get("TIP_REVIVE_PURCHASE");
        int price = 0;
        int amount = 0;
        // Picks the first tier whose bound exceeds the shortfall. For example, a shortfall of 25
        // fails < 10 and passes < 40, giving price 40, amount 3 and packgem_one. A shortfall of
        // 500 or more matches no tier, so price and amount stay 0 and the pack id is unchanged.
        if (pricedif < 10)
        {
            price = 10;
            amount = 1;
            revivePurchaseItem = "packgem_zero";

        }
        else
            if (pricedif < 40)
            {
                price = 40;
                amount = 3;
                revivePurchaseItem = "packgem_one";
            }
            else
                if (pricedif < 80)
                {
                    price = 80;
                    amount = 5;
                    revivePurchaseItem = "packgem_two";
                }
                else
                    if (pricedif < 200)
                    {
                        price = 200;
                        amount = 10;
                        revivePurchaseItem = "packgem_three";
                    }
                    else
                        if (pricedif < 350)
                        {
                            price = 350;
                            amount = 15;
                            revivePurchaseItem = "packgem_four";
                        }
                        else
                            if (pricedif < 500)
                            {
                                price = 500;
                                amount = 20;
                                revivePurchaseItem = "packgem_five";
                            }
        // The localized template receives amount as {0} and price as {1}.
        return String.Format(tip, amount, price);
    }

    public void Revive()
    {
        int finalStone;
        // Nothing happens if the stones cannot be consumed; finalStone is the balance left after
        // paying.
        if (ShopData.Instance.ConsumeStone(reviveGemNum, out finalStone, false))
        {
            SceneManager.Instance().diamandValue.Text = finalStone.ToString();
            // The revive state depends on the held weapon: sword, then long weapon, otherwise the
            // third variant.
            if (PlayerLogicManager.Instance().HANDSWORD)
            {
                PlayerLogicManager.Instance().ChangeState(PlayerLogicManager.LState.STATE_REVIVE, PlayerLogicManager.LAction.ACTION_REVIVE);
                // Unity delays Destroy until the end of the frame, so the analytics call and
                // global updates below still run.
                Destroy(gameObject);
            }
            else
                if (PlayerLogicManager.Instance().HANDLONG)
                {
                    PlayerLogicManager.Instance().ChangeState(PlayerLogicManager.LState.STATE_REVIVE_L, PlayerLogicManager.LAction.ACTION_REVIVE);
                    Destroy(gameObject);
                }
                else
                {
                    PlayerLogicManager.Instance().ChangeState(PlayerLogicManager.LState.STATE_REVIVE_D, PlayerLogicManager.LAction.ACTION_REVIVE);
                    Destroy(gameObject);
                }
            AnalyticsEventHandler.Instance.Revive();
            GameGlobal.isPlayerDied = false;
            // Raising the counter makes the next revive cost 2 more stones.
            GameGlobal.REVIVE_NUM++;
        }
    }

}
