/*
 * A shop row handles its own buy button. ClickBUY reads the open tab from PlayerPrefs and finds
 * the catalog entry whose ID equals the row object's name. It pays through ShopInit in coins or
 * stones, records and equips the item in ShopData, then has ClickOnMe redraw the tab through
 * ShowAgain. Boosters take the separate path of ClickConsumeBUY, which also marks the booster as
 * waiting to be used.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// A row of the shop's lists. Its buy button acts on the row in the list the player is in
/// (PlayerPrefs "SelectedTab", a ShopItem value).
/// </summary>
public class BuyItemEvent : MonoBehaviour
{
	public GameObject ItemPic;
	public SpriteText ItemName;
	public SpriteText ItemDes;
	public SpriteText LblMaxCount;
	public SpriteText LblDamage;
	public SpriteText LblDamageNum;
	public SpriteText LblCount;
	public SpriteText ItemPrice;
	public GameObject ImgMoney;
	public GameObject ImgStone;
	public GameObject ImgLock;
	public GameObject ImgNew;
	public UIButton btnBuy;
	public GameObject eq;
	public GameObject own;
	public SpriteText LblBuy;
	public TextHandler textHandler;
	public string IndexName;
	public int unlockLevel;
	public int powerupType;
	public int accessoryType;

	/// <summary>
	/// ShowAgain indexes this by the tab number, so entry i is the ClickOnMe method that redraws
	/// tab i.
	/// </summary>
	private static readonly string[] ShowTab = { "Weapons", "Guns", "Crystal", "PowerUps" };

	/// <summary>
	/// Shows state n of the picture: its nth child, when it has states.
	/// </summary>
	public void Switch(int n)
	{
		// An n outside the children's range hides every child.
		for(int i = 0; i < ItemPic.transform.childCount; i++)
		{
			ItemPic.transform.GetChild(i).gameObject.SetActive(i == n);
		}
	}

	public void SetBtnText(string key)
	{
		LblBuy.Text = Language.Get(key);
		LblBuy.textId = key;
	}

	public void MaxHide()
	{
		ItemPrice.gameObject.SetActive(false);
		ImgMoney.SetActive(false);
		ImgStone.SetActive(false);
	}

	private int ID
	{
		// The row object must be named with the item's number, e.g. 12; any other name makes
		// int.Parse throw a FormatException.
		get { return int.Parse(gameObject.name); }
	}

	private bool Pay(int coinPrice, int stonePrice)
	{
		// A non-zero coin price is paid in coins alone; otherwise the stone price is paid, e.g.
		// CoinPrice 0 and StonePrice 5 takes 5 stones.
		return coinPrice != 0 ? ShopInit.Instance.ConsumeCoin(coinPrice) : ShopInit.Instance.ConsumeStone(stonePrice);
	}

	void ClickBUY()
	{
		ShopItem tab = (ShopItem)PlayerPrefs.GetInt("SelectedTab");
		// The level check comes before any lookup or payment, so a locked row only shows the level
		// tip.
		if(unlockLevel > ShopInit.Instance.MaxGate)
		{
			ClickOnMe.Instance.levelTip.SetActive(true);
			return;
		}
		ShopData data = ShopData.Instance;
		switch(tab)
		{
		case ShopItem.Weapons:
		case ShopItem.Guns:
			WeaponData w = (tab == ShopItem.Weapons ? data.Catalog.Weapons : data.Catalog.Guns).First(x => x.ID == ID);
			ArrayList owned;
			ArrayList equipped;
			if(tab == ShopItem.Weapons)
			{
				data.GetMyWeaponList(out owned, out equipped);
			}
			else
			{
				data.GetMyGunList(out owned, out equipped);
			}
			// Owned ids are kept as strings; an owned item is equipped again without paying.
			if(!owned.Contains(w.ID.ToString()))
			{
				if(!Pay(w.CoinPrice, w.StonePrice))
				{
					return;
				}
				if(tab == ShopItem.Weapons)
				{
					data.AddWeapon(w.ID);
				}
				else
				{
					data.AddGun(w.ID);
				}
			}
			if(tab == ShopItem.Weapons)
			{
				data.SetWeaponInHand(w.ID);
			}
			else
			{
				data.SetGunInHand(w.ID);
			}
			break;
		case ShopItem.Accessory:
			if(!data.GetMyCrystalList().Any(c => c.CrystalID == ID))
			{
				AccessoryData a = data.AccessoryList().First(x => x.ID == ID);
				if(!Pay(a.CoinPrice, a.StonePrice))
				{
					return;
				}
				data.AddCrystal(ID);
			}
			data.EquipCrystal(ID);
			break;
		case ShopItem.PowerUps:
			PowerupData p = data.Catalog.Powerups.First(x => x.ID == ID);
			if(p.PowerupType == 0)
			{
				switch(ID)
				{
				case 1:
					ClickOnMe.Instance.SendMessage("BuyHealthBar");
					break;
				case 2:
					ClickOnMe.Instance.SendMessage("BuyEnergyBar");
					break;
				case 3:
					ClickOnMe.Instance.SendMessage("BuyPowerBar");
					break;
				}
			}
			else if(p.PowerupType == 1)
			{
				// ClickConsumeBUY redraws the tabs itself, hence the return before ShowAgain.
				ClickConsumeBUY();
				return;
			}
			else
			{
				if(!data.GetMySkinList().Any(s => s.SkinID == ID))
				{
					if(!Pay(p.CoinPrice, p.StonePrice))
					{
						return;
					}
					data.AddSkin(ID);
				}
				data.SetSkinOnBody(ID);
			}
			break;
		}
		ShowAgain((int)tab);
	}

	/// <summary>
	/// A booster: bought while its count is below its limit less one and none waits to be used.
	/// Both lists that show boosters are rebuilt.
	/// </summary>
	void ClickConsumeBUY()
	{
		PowerupData p = ShopData.Instance.Catalog.Powerups.First(x => x.ID == ID);
		BoostData bd = ShopData.Instance.GetMyBoostList().FirstOrDefault(x => x.ID == ID);
		// && binds before ||, so the buy stops when the owned count has reached BuyLimit - 1, e.g.
		// 2 of a limit of 3, or when hasused is still no from an earlier buy.
		if(bd != null && bd.BuyCount >= p.BuyLimit - 1 || PlayerPrefs.GetString("hasused" + ID) == "no")
		{
			return;
		}
		if(!Pay(p.CoinPrice, p.StonePrice))
		{
			return;
		}
		ShopData.Instance.AddBoost(ID);
		PlayerPrefs.SetString("hasused" + ID, "no");
		ClickOnMe.Instance.LoadedCart[(int)ShopItem.Accessory] = 0;
		ClickOnMe.Instance.LoadedCart[(int)ShopItem.PowerUps] = 0;
		ShowAgain(PlayerPrefs.GetInt("SelectedTab"));
	}

	private void ShowAgain(int tab)
	{
		ClickOnMe.Instance.LoadedCart[tab] = 0;
		ClickOnMe.Instance.SendMessage(ShowTab[tab]);
	}
}
