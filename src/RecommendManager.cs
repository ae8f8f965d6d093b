/*
 * Offers a recommended weapon before a level starts. It loads the weapon for the gate, shows its
 * price and, when the player's coins or gems fall short, the real-money pack that would cover the
 * gap. ShowWeaponPanel opens the panel and calls LoadRecommendWeapon, which fills recomWeapon and,
 * through GeneratePriceDes, the static weaponPurchaseItem. PurchaseRecommendWeapon then either
 * equips the weapon at once or starts a money purchase, and PurchaseSuccessHandler runs the same
 * equip step. Closing the panel, already owning the weapon, or equipping it all end in
 * GameGlobal.GoFight.
 */
using UnityEngine;

using System;

public class RecommendManager : MonoBehaviour {
	private string currentRecommendId;
	public GameObject weaponPanel;
	public UIButton recommendWeapon;
	public SpriteText weaponName;
	public SpriteText des1;
	public SpriteText des2;
	private WeaponData weaponData;
	
	/// <summary>
	/// Filled by LoadRecommendWeapon only when the weapon is not owned, so the purchase and equip
	/// methods rely on that load having run first.
	/// </summary>
	private RecommendWeapon recomWeapon;
	private string description1 = "立即装备，累计需要{0} {1}。";
	private string description2 = "由于金币及钻石不足，需要额外支付 {0} 元";
	/// <summary>
	/// Static, so every instance shares it. It holds the pack name chosen by GenerateTipText, or is
	/// empty when the current balance already covers the price; PurchaseRecommendWeapon branches on
	/// it.
	/// </summary>
	private static string weaponPurchaseItem = string.Empty;
	
	public void LoadRecommendWeapon(int gate){
		Debug.Log("Current Gate: " + gate);
		WeaponData wd = ShopData.Instance.GetRecommWeapon(gate);
		recomWeapon = new RecommendWeapon();
		string priceTypeStr = string.Empty;
		int price = 0;
		if (!wd.IsMine){
			recomWeapon.indexName = wd.Name;
			recomWeapon.id = wd.ID.ToString();
			recomWeapon.weaponType = wd.WeaponType.ToString();
			
			// A coin price of zero marks the weapon as sold for stones, so the stone price and the
			// "GEM" type are used instead.
			if (wd.CoinPrice == 0){
				priceTypeStr = "宝石";
				price = wd.StonePrice;
				recomWeapon.priceType = "GEM";
				recomWeapon.weaponPrice = price;
				des2.Text = GeneratePriceDes(price, "GEM");
			}else{
				priceTypeStr = "金币";
				price = wd.CoinPrice;
				recomWeapon.priceType = "COIN";
				recomWeapon.weaponPrice = price;
				des2.Text = GeneratePriceDes(price, "COIN");
			}
			recommendWeapon.renderer.material.mainTexture = Resources.Load("Others/Texture/Weapons/" + recomWeapon.indexName) as Texture;
			weaponName.Text = Language.Get(recomWeapon.indexName); 
			des1.Text = string.Format(description1, price, priceTypeStr);
			
			// The weapon type is kept as a string and parsed back to an int here and in
			// WeaponOnHandler.
			ShopInit.Instance.TryOnRecommendWeapon(int.Parse(recomWeapon.weaponType), recomWeapon.indexName);
		}else{
			Debug.Log("Don't show recommend weapon panel......");
			weaponPanel.SetActive(false);
			GameGlobal.GoFight();
		}
	}
	
	private string GeneratePriceDes(int currentPrice, string goodsType){
		string showText = string.Empty;
		int pricedif = 0;
		// Reset first so a pack chosen for an earlier weapon is not reused when this one is
		// affordable.
		weaponPurchaseItem = string.Empty;
		if (string.Equals(goodsType, "COIN")){
			pricedif = currentPrice - ShopData.Instance.GetCoin(false);
			
		}else{
			pricedif = currentPrice - ShopData.Instance.GetStone(false);
		}
		// A zero or negative difference means the balance covers the price, so the text stays
		// empty.
		if (pricedif > 0){
			showText = GenerateTipText(goodsType, pricedif);
		}
		return showText;
	}
	
	/// <summary>
	/// Picks the first pack whose size is larger than the shortfall. For example, a coin shortfall
	/// of 2500 fails the under-1000 test and matches under 4000, giving 4000 coins for 3 and
	/// packcoin_one. The gem tiers work the same way, with sizes a hundred times smaller.
	/// </summary>
	private string GenerateTipText(string type, int pricedif){
		string result = string.Empty;
		
		int pay = 0;
		int coin = 0;
		int gem = 0;
		
		if (string.Compare(type, "COIN") == 0){
			if (pricedif < 1000){
				coin = 1000;
				pay = 1;
				weaponPurchaseItem = "packcoin_zero";
			}else if (pricedif < 4000){
				coin = 4000;
				pay = 3;
				weaponPurchaseItem = "packcoin_one";
			}else if (pricedif < 8000){
				coin = 8000;
				pay = 5;
				weaponPurchaseItem = "packcoin_two";
			}else if (pricedif < 20000){
				coin = 20000;
				pay = 10;
				weaponPurchaseItem = "packcoin_three";
			}else if (pricedif < 35000){
				coin = 35000;
				pay = 15;
				weaponPurchaseItem = "packcoin_four";
			}else if (pricedif < 50000){
				coin = 50000;
				pay = 20;
				weaponPurchaseItem = "packcoin_five";
			}
			result = string.Format("由于金币数量不足，需花费 {0} 元购买 {1} 金币!", pay, coin);
		}else{
			if (pricedif < 10){
				gem = 10;
				pay = 1;
				weaponPurchaseItem = "packgem_zero";
			}else if (pricedif < 40){
				gem = 40;
				pay = 3;
				weaponPurchaseItem = "packgem_one";
			}else if (pricedif < 80){
				gem = 80;
				pay = 5;
				weaponPurchaseItem = "packgem_two";
			}else if (pricedif < 200){
				gem = 200;
				pay = 10;
				weaponPurchaseItem = "packgem_three";
			}else if (pricedif < 350){
				gem = 350;
				pay = 15;
				weaponPurchaseItem = "packgem_four";
			}else if (pricedif < 500){
				gem = 500;
				pay = 20;
				weaponPurchaseItem = "packgem_five";
			}
			result = string.Format("由于宝石数量不足，需花费 {0} 元购买 {1} 宝石!", pay, gem);
		}
		
		return result;
	}
	
	/// <summary>
	/// The panel is activated before loading because the owned-weapon branch of LoadRecommendWeapon
	/// hides it again.
	/// </summary>
	public void ShowWeaponPanel(int gate){
		weaponPanel.SetActive(true);
		LoadRecommendWeapon(gate);
	}
	
	public void PurchaseSuccessHandler(){
		weaponPanel.SetActive(false);
		Debug.Log("Purchase Success Handler......");
		WeaponOnHandler(recomWeapon);
		GameGlobal.GoFight();
	}
	
	/// <summary>
	/// Charges the recorded price in its own currency before marking the weapon bought and
	/// equipping it. The weapons slot of LoadedCart is then zeroed and ClickOnMe.Instance.Weapons
	/// is called.
	/// </summary>
	private void WeaponOnHandler(RecommendWeapon recommWeapon){
		if (string.Equals("COIN", recommWeapon.priceType)){
			ShopInit.Instance.SpendCoin(recommWeapon.weaponPrice);
		}else{
			ShopInit.Instance.SpendStone(recommWeapon.weaponPrice);
		}
		ShopInit.Instance.BuyWeapon(recommWeapon.id);
		ShopInit.Instance.SetWeaponInHand(recommWeapon.id, recommWeapon.indexName, int.Parse(recommWeapon.weaponType));
		ClickOnMe.Instance.LoadedCart[(int)ShopItem.Weapons] = 0;
		ClickOnMe.Instance.Weapons();
	}
	
	private void PurchaseRecommendWeapon(){
		Debug.Log("WeaponPurchaseItem: " + weaponPurchaseItem);
		// Empty means no top-up is needed, so the weapon is charged and equipped now. Otherwise
		// purchaseType tags the pending store purchase as a weapon, and the fight is not started
		// here.
		if (weaponPurchaseItem == string.Empty){
			WeaponOnHandler(recomWeapon);
			weaponPanel.SetActive(false);
			GameGlobal.GoFight();
		}else{
			ZCStoreEventHandler.purchaseType = "WEAPON";
			ShopData.Instance.MoneyPurchase(weaponPurchaseItem);
		}
	}
	
	private void CloseRecommendPanel(){
		weaponPanel.SetActive(false);
		// Removes the weapon previewed by TryOnRecommendWeapon before leaving.
		ShopInit.Instance.TakeOffRecommendWeapon();
		GameGlobal.GoFight();
	}
	
}
