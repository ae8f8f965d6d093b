/*
 * Drives the shop scene's labels and preview figure on top of ShopData. Every money change ends by
 * refreshing the coin and stone labels. Preview textures are loaded from Resources by the item's
 * name key. Instance is the last awakened component and is cleared when that component is
 * destroyed.
 */
using UnityEngine;

/// <summary>
/// The shop scene's money labels, taps, the weapon in hand and the preview figure's weapon and gun.
/// </summary>
public class ShopInit : MonoBehaviour
{
	private static ShopInit instance;
	public AudioSource SoundShopTap;
	public AudioSource SoundTap;
	public SpriteText LblCoin;
	public SpriteText LblStone;
	public Renderer WeaponShow;
	public Renderer GunShow;
	public GameObject TryTip;

	public static ShopInit Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		// The labels must be assigned in the Inspector, since the money is shown at once.
		instance = this;
		ShowMoney();
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}

	public void ShowMoney()
	{
		LblCoin.Text = ShopData.Instance.GetCoin(false).ToString();
		LblStone.Text = ShopData.Instance.GetStone(false).ToString();
	}

	public int MaxGate
	{
		get { return ShopData.Instance.GetMaxGate(); }
	}

	public void BuyCoin(int n)
	{
		ShopData.Instance.AddCoin(n);
		ShowMoney();
	}

	public void BuyStone(int n)
	{
		ShopData.Instance.AddStone(n);
		ShowMoney();
	}

	/// <summary>
	/// Takes the price when there is enough; else shows the shortage tip.
	/// </summary>
	public bool ConsumeCoin(int price)
	{
		int left;
		// Price 50 with 30 coins gives a tip of 20; on success no tip is shown.
		return Took(ShopData.Instance.ConsumeCoin(price, out left, false), "COIN", price - left);
	}

	public bool ConsumeStone(int price)
	{
		int left;
		return Took(ShopData.Instance.ConsumeStone(price, out left, false), "STONE", price - left);
	}

	private bool Took(bool ok, string type, int shortfall)
	{
		// The labels refresh whether or not the purchase went through.
		if(!ok)
		{
			ClickOnMe.Instance.TipShow(type, shortfall);
		}
		ShowMoney();
		return ok;
	}

	public void SpendCoin(int price)
	{
		int left;
		// Takes the price without any tip; when there is too little money the balance stays as it
		// was.
		ShopData.Instance.ConsumeCoin(price, out left, false);
		ShowMoney();
	}

	public void SpendStone(int price)
	{
		int left;
		ShopData.Instance.ConsumeStone(price, out left, false);
		ShowMoney();
	}

	public void BuyWeapon(string id)
	{
		ShopData.Instance.AddWeapon(int.Parse(id));
	}

	public void SetWeaponInHand(string id, string nameKey, int type)
	{
		ShopData.Instance.SetWeaponInHand(int.Parse(id));
		ShowWeaponInHand();
	}

	public int GetWeaponInHand()
	{
		return ShopData.Instance.GetWeaponInHand();
	}

	public int GetGunInHand()
	{
		return ShopData.Instance.GetGunInHand();
	}

	public int GetSkinOnBody()
	{
		return ShopData.Instance.GetSkinOnBody();
	}

	public int GetHealthBarNum()
	{
		return ShopData.Instance.GetHealthBarNum();
	}

	public void ShowWeaponInHand()
	{
		string nameKey;
		ShopData.Instance.GetWeaponTypeInHand(out nameKey);
		// A name key with no texture under Resources gives a null texture.
		WeaponShow.material.mainTexture = Resources.Load("Others/Texture/Weapons/" + nameKey) as Texture;
	}

	public void ShowGunInHand()
	{
		string nameKey;
		ShopData.Instance.GetGunTypeInHand(out nameKey);
		GunShow.material.mainTexture = Resources.Load("Others/Texture/Guns/" + nameKey) as Texture;
	}

	public void TryOnRecommendWeapon(int type, string nameKey)
	{
		// Only the preview texture changes and nothing is saved; TakeOffRecommendWeapon restores
		// the texture of the weapon actually in hand.
		WeaponShow.material.mainTexture = Resources.Load("Others/Texture/Weapons/" + nameKey) as Texture;
		TryTip.SetActive(true);
	}

	public void TakeOffRecommendWeapon()
	{
		ShowWeaponInHand();
		HideTryTip();
	}

	public void HideTryTip()
	{
		TryTip.SetActive(false);
	}
}
