using UnityEngine;
using System.Linq;

/// <summary>
/// Takes the payment SDK's answers: a paid pack is credited, then handed on by purchaseType
/// ("MEDIC", "REVIVE", "WEAPON"); an unpaid one changes nothing. purchaseType is cleared either way.
/// </summary>
public class ZCStoreEventHandler : MonoBehaviour
{
	public static string purchaseType = string.Empty;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		ZCStore.Init(gameObject.name);
	}

	void OnPurchaseSuccess(string productId)
	{
		BankData pack = ShopData.Instance.Catalog.Bank.First(b => b.ProductCode == productId);
		bool coin = productId.StartsWith("packcoin");
		if(ShopInit.Instance != null)
		{
			if(coin)
			{
				ShopInit.Instance.BuyCoin(pack.Count);
			}
			else
			{
				ShopInit.Instance.BuyStone(pack.Count);
			}
		}
		else
		{
			if(coin)
			{
				ShopData.Instance.AddCoin(pack.Count);
			}
			else
			{
				ShopData.Instance.AddStone(pack.Count);
			}
			if(GameObject.Find("SceneManager") != null)
			{
				SceneManager.Instance().RefreshMoneyValue();
				SceneManager.Instance().RefreshDiamandValue();
			}
		}
		AnalyticsEventHandler.Instance.PurchaseComplete(productId);
		string type = purchaseType;
		purchaseType = string.Empty;
		switch(type)
		{
		case "MEDIC":
			SceneManager.Instance().MedicHandler();
			break;
		case "REVIVE":
			FindObjectOfType<LosingManager>().Revive();
			break;
		case "WEAPON":
			GameObject.FindGameObjectWithTag("RecommendMgr").GetComponent<RecommendManager>().PurchaseSuccessHandler();
			break;
		}
	}

	void OnPurchaseFailed(string productId)
	{
		purchaseType = string.Empty;
	}
}
