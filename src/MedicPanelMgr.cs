/*
 * Shows or hides a purchase panel by moving it into or out of view, and decides whether it offers
 * a money purchase. ShowPanel picks the currency by the panel's object name and compares the
 * player's balance with a fixed threshold. When the balance is below that threshold, it turns on
 * the purchase tip and sets isMoneyPurchase.
 */
using UnityEngine;


public class MedicPanelMgr : MonoBehaviour
{
    public GameObject purchaseTip;
    public GameObject panel;
    /// <summary>
    /// Set by ShowPanel to match whether the purchase tip is shown.
    /// </summary>
    public bool isMoneyPurchase = false;


    public void ShowPanel()
    {
        bool isLowValue = false;
        int currentValue;
        // Both stone panels use this threshold of 40 stones.
        int attackValue = 40;
        int coinValue = 4000;

        Debug.Log("Show Panel......");
        Debug.Log("Panel Name: " + panel.name);
        // Any other panel name leaves isLowValue false, so the tip stays hidden.
        switch (panel.name)
        {
            case "BloodCoinPanel":
                currentValue = ShopData.Instance.GetCoin(false);
                if (currentValue < coinValue)
                {
                    isLowValue = true;
                }
                break;
            case "EnergyStonePanel":
                currentValue = ShopData.Instance.GetStone(false);
                if (currentValue < attackValue)
                {
                    isLowValue = true;
                }
                break;
            case "AttackStonePanel":
                currentValue = ShopData.Instance.GetStone(false);
                if (currentValue < attackValue)
                {
                    isLowValue = true;
                }
                break;
        }

        if (isLowValue)
        {
            Debug.Log("Show Purchase Tip.......");
            purchaseTip.SetActive(true);
            isMoneyPurchase = true;
        }
        else
        {
            purchaseTip.SetActive(false);
            isMoneyPurchase = false;
        }
        // The panel is shown at the local origin; HidePanel uses the same z and moves it 3000
        // units along x, out of view.
        panel.transform.localPosition = new Vector3(0, 0, -140);
    }

    public void HidePanel()
    {
        panel.transform.localPosition = new Vector3(3000, 0, -140);
    }

}
