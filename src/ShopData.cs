/*
 * Keeps all saved player state in PlayerPrefs and parses the shop catalogue and level data from
 * XML once, when the singleton is built. Owned items are stored as comma-joined ID strings, and
 * crystals and boosters as id:value pairs, through small helpers that read, change and write back
 * the whole string. Each Instance access checks for the "Coin" key and writes the starting values
 * when it is missing. Fight code reads the current map and floor from the "Scene" and "Gate" keys.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// The player's state, saved in PlayerPrefs, and the catalogue and level data read from the XML
/// files of Resources. A player with no saved coins is a new player and gets the catalogue's start.
/// </summary>
public class ShopData
{
	private static ShopData instance;
	private ShopCatalog catalog;
	private LevelData levels;

	public static ShopData Instance
	{
		get
		{
			// The catalogue and levels are parsed only on first use, but the new-player check runs
			// on every access, so deleting "Coin" rewrites the starting keys on the next access.
			if(instance == null)
			{
				instance = new ShopData();
			}
			if(!PlayerPrefs.HasKey("Coin"))
			{
				instance.NewPlayer();
			}
			return instance;
		}
	}

	private ShopData()
	{
		catalog = Read<ShopCatalog>("ShopCatalog");
		levels = Read<LevelData>("LevelData");
	}

	private static T Read<T>(string name)
	{
		TextAsset asset = Resources.Load(name) as TextAsset;
		// A missing asset fails at asset.text. Each call builds new objects that are not connected
		// to earlier reads.
		return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(asset.text));
	}

	private void NewPlayer()
	{
		// Each owned list starts with one ID, the same as the one put in hand, and all three bar
		// counts get StartBars.
		PlayerPrefs.SetInt("Coin", catalog.StartCoin);
		PlayerPrefs.SetInt("Stone", catalog.StartStone);
		PlayerPrefs.SetInt("HealthBar", catalog.StartBars);
		PlayerPrefs.SetInt("EnergyBar", catalog.StartBars);
		PlayerPrefs.SetInt("PowerBar", catalog.StartBars);
		PlayerPrefs.SetString("MyWeapons", catalog.StartWeapon.ToString());
		PlayerPrefs.SetInt("WeaponInHand", catalog.StartWeapon);
		PlayerPrefs.SetString("MyGuns", catalog.StartGun.ToString());
		PlayerPrefs.SetInt("GunInHand", catalog.StartGun);
		PlayerPrefs.SetString("MySkins", catalog.StartSkin.ToString());
		PlayerPrefs.SetInt("SkinOnBody", catalog.StartSkin);
	}

	public ShopCatalog Catalog
	{
		get { return catalog; }
	}

	#region saved lists
	private static List<int> Ints(string key)
	{
		// "3,7" gives [3, 7], and an unset or empty key gives an empty list; a non-numeric entry
		// makes int.Parse throw.
		return PlayerPrefs.GetString(key).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
	}

	private static void SetInts(string key, IEnumerable<int> values)
	{
		PlayerPrefs.SetString(key, string.Join(",", values));
	}

	/// <summary>
	/// Pairs saved as "id:value,id:value".
	/// </summary>
	private static List<int[]> Pairs(string key)
	{
		// "5:1,8:0" gives [5, 1] and [8, 0].
		return PlayerPrefs.GetString(key).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
			.Select(p => p.Split(':').Select(int.Parse).ToArray()).ToList();
	}

	private static void SetPairs(string key, IEnumerable<int[]> pairs)
	{
		PlayerPrefs.SetString(key, string.Join(",", pairs.Select(p => p[0] + ":" + p[1])));
	}

	private static void AddInt(string key, int value)
	{
		List<int> list = Ints(key);
		// Keeps lists free of duplicates: adding an ID that is already present writes nothing.
		if(!list.Contains(value))
		{
			list.Add(value);
			SetInts(key, list);
		}
	}
	#endregion

	#region money
	public int GetCoin(bool check)
	{
		return PlayerPrefs.GetInt("Coin");
	}

	public int GetStone(bool check)
	{
		return PlayerPrefs.GetInt("Stone");
	}

	public void AddCoin(int n)
	{
		PlayerPrefs.SetInt("Coin", GetCoin(false) + n);
	}

	public void AddStone(int n)
	{
		PlayerPrefs.SetInt("Stone", GetStone(false) + n);
	}

	public bool ConsumeCoin(int price, out int left, bool check)
	{
		return Consume("Coin", price, out left);
	}

	public bool ConsumeStone(int price, out int left, bool check)
	{
		return Consume("Stone", price, out left);
	}

	private static bool Consume(string key, int price, out int left)
	{
		// On failure left holds the untouched balance, e.g. 30 against a price of 50, which
		// ShopInit turns into a shortfall of 20. On success it holds the new balance.
		left = PlayerPrefs.GetInt(key);
		if(left < price)
		{
			return false;
		}
		left -= price;
		PlayerPrefs.SetInt(key, left);
		return true;
	}
	#endregion

	#region bars
	public int GetHealthBarNum()
	{
		return PlayerPrefs.GetInt("HealthBar");
	}

	public int GetEnergyBarNum()
	{
		return PlayerPrefs.GetInt("EnergyBar");
	}

	public int GetPowerBarNum()
	{
		return PlayerPrefs.GetInt("PowerBar");
	}

	public void AddOnceHealthBar(int n)
	{
		PlayerPrefs.SetInt("HealthBar", GetHealthBarNum() + n);
	}

	public void AddOnceEnergyBar(int n)
	{
		PlayerPrefs.SetInt("EnergyBar", GetEnergyBarNum() + n);
	}

	public void AddOncePowerBar(int n)
	{
		PlayerPrefs.SetInt("PowerBar", GetPowerBarNum() + n);
	}

	public void ConsumeOnceHealthBar()
	{
		// Counts never go below 0.
		PlayerPrefs.SetInt("HealthBar", Math.Max(0, GetHealthBarNum() - 1));
	}

	public void ConsumeOnceEnergyBar()
	{
		PlayerPrefs.SetInt("EnergyBar", Math.Max(0, GetEnergyBarNum() - 1));
	}

	public void ConsumeOncePowerBar()
	{
		PlayerPrefs.SetInt("PowerBar", Math.Max(0, GetPowerBarNum() - 1));
	}

	/// <summary>
	/// The health bar is priced in coins from powerup 1, and the energy and power bars in stones
	/// from powerups 2 and 3.
	/// </summary>
	public int GetHealthBarPrice()
	{
		return Powerup(1).CoinPrice;
	}

	public int GetEnergyBarPrice()
	{
		return Powerup(2).StonePrice;
	}

	public int GetPowerBarPrice()
	{
		return Powerup(3).StonePrice;
	}

	private PowerupData Powerup(int id)
	{
		return catalog.Powerups.First(p => p.ID == id);
	}
	#endregion

	#region settings
	public bool IsMusicOn()
	{
		// Music and sound count as on until a value is saved.
		return PlayerPrefs.GetInt("Music", 1) == 1;
	}

	public bool IsSoundOn()
	{
		return PlayerPrefs.GetInt("Sound", 1) == 1;
	}

	public void OpenMusic()
	{
		PlayerPrefs.SetInt("Music", 1);
	}

	public void CloseMusic()
	{
		PlayerPrefs.SetInt("Music", 0);
	}

	public void OpenSound()
	{
		PlayerPrefs.SetInt("Sound", 1);
	}

	public void CloseSound()
	{
		PlayerPrefs.SetInt("Sound", 0);
	}
	#endregion

	#region catalogue
	public string[] WeaponNameList(out string[] detail, out string[] consumePrice, out string[] stonePrice, out string[] damage, out string[] coinPrice, out string[] id, out string[] level)
	{
		return NameList(catalog.Weapons, out detail, out consumePrice, out stonePrice, out damage, out coinPrice, out id, out level);
	}

	public string[] GunNameList(out string[] detail, out string[] consumePrice, out string[] stonePrice, out string[] damage, out string[] coinPrice, out string[] id, out string[] level)
	{
		return NameList(catalog.Guns, out detail, out consumePrice, out stonePrice, out damage, out coinPrice, out id, out level);
	}

	private static string[] NameList(List<WeaponData> list, out string[] detail, out string[] consumePrice, out string[] stonePrice, out string[] damage, out string[] coinPrice, out string[] id, out string[] level)
	{
		detail = list.Select(w => w.Detail).ToArray();
		consumePrice = list.Select(w => w.CoinPrice.ToString()).ToArray();
		stonePrice = list.Select(w => w.StonePrice.ToString()).ToArray();
		damage = list.Select(w => w.Damage.ToString()).ToArray();
		// coinPrice and consumePrice are the same array, both built from CoinPrice.
		coinPrice = consumePrice;
		id = list.Select(w => w.ID.ToString()).ToArray();
		level = list.Select(w => w.UnlockLevel.ToString()).ToArray();
		return list.Select(w => w.Name).ToArray();
	}

	public string[] BankNameList(out string[] detail, out string[] productCode, out string[] rmbPrice, out string[] count)
	{
		detail = catalog.Bank.Select(b => b.Detail).ToArray();
		productCode = catalog.Bank.Select(b => b.ProductCode).ToArray();
		rmbPrice = catalog.Bank.Select(b => b.RmbPrice.ToString()).ToArray();
		count = catalog.Bank.Select(b => b.Count.ToString()).ToArray();
		return catalog.Bank.Select(b => b.Name).ToArray();
	}

	/// <summary>
	/// Read anew, so that a list may change its rows without changing the catalogue.
	/// </summary>
	public List<PowerupData> PowerupList()
	{
		return Read<ShopCatalog>("ShopCatalog").Powerups;
	}

	public List<AccessoryData> AccessoryList()
	{
		// A new list over the catalogue's own rows: reordering it leaves the catalogue alone, but
		// editing a row changes the catalogue.
		return catalog.Accessories.ToList();
	}

	public int GetAccessorySlotCount()
	{
		return catalog.AccessorySlots;
	}
	#endregion

	#region owned
	public void GetMyWeaponList(out ArrayList ids, out ArrayList equipped)
	{
		ids = new ArrayList(Ints("MyWeapons").Select(i => i.ToString()).ToList());
		// equipped holds a single entry, the ID in hand.
		equipped = new ArrayList { GetWeaponInHand().ToString() };
	}

	public void GetMyGunList(out ArrayList ids, out ArrayList equipped)
	{
		ids = new ArrayList(Ints("MyGuns").Select(i => i.ToString()).ToList());
		equipped = new ArrayList { GetGunInHand().ToString() };
	}

	public void AddWeapon(int id)
	{
		AddInt("MyWeapons", id);
	}

	public void AddGun(int id)
	{
		AddInt("MyGuns", id);
	}

	public void AddSkin(int id)
	{
		AddInt("MySkins", id);
	}

	public int GetWeaponInHand()
	{
		return PlayerPrefs.GetInt("WeaponInHand");
	}

	public int GetGunInHand()
	{
		return PlayerPrefs.GetInt("GunInHand");
	}

	public void SetWeaponInHand(int id)
	{
		PlayerPrefs.SetInt("WeaponInHand", id);
	}

	public void SetGunInHand(int id)
	{
		PlayerPrefs.SetInt("GunInHand", id);
	}

	public int GetSkinOnBody()
	{
		return PlayerPrefs.GetInt("SkinOnBody");
	}

	public void SetSkinOnBody(int id)
	{
		PlayerPrefs.SetInt("SkinOnBody", id);
	}

	public int GetWeaponTypeInHand(out string nameKey)
	{
		// First throws when the saved ID is not in the catalogue.
		WeaponData w = catalog.Weapons.First(x => x.ID == GetWeaponInHand());
		nameKey = w.Name;
		return w.WeaponType;
	}

	public int GetGunTypeInHand(out string nameKey)
	{
		WeaponData g = catalog.Guns.First(x => x.ID == GetGunInHand());
		nameKey = g.Name;
		return g.WeaponType;
	}

	/// <summary>
	/// In the order they were bought, the equipped ones in the order they were equipped.
	/// </summary>
	public List<CrystalData> GetMyCrystalList()
	{
		return Pairs("MyCrystals").Select(p => new CrystalData { CrystalID = p[0], Equipped = p[1] }).ToList();
	}

	public void AddCrystal(int id)
	{
		List<int[]> pairs = Pairs("MyCrystals");
		if(!pairs.Any(p => p[0] == id))
		{
			pairs.Add(new[] { id, 0 });
			SetPairs("MyCrystals", pairs);
		}
	}

	/// <summary>
	/// With every slot taken, the crystal equipped first comes off.
	/// </summary>
	public void EquipCrystal(int id)
	{
		List<int[]> pairs = Pairs("MyCrystals");
		int[] crystal = pairs.First(p => p[0] == id);
		// With 2 slots, equipping 7 in [3:1, 5:1, 7:0] unequips 3 and moves 7 to the end, giving
		// [3:0, 5:1, 7:1]. Re-equipping a crystal that is already on when the slots are full just
		// moves it: equipping 3 in [3:1, 5:1] gives [5:1, 3:1]. The end of the list is therefore
		// the latest equip.
		if(pairs.Count(p => p[1] == 1) >= GetAccessorySlotCount())
		{
			pairs.First(p => p[1] == 1)[1] = 0;
		}
		pairs.Remove(crystal);
		crystal[1] = 1;
		pairs.Add(crystal);
		SetPairs("MyCrystals", pairs);
	}

	public List<SkinData> GetMySkinList()
	{
		return Ints("MySkins").Select(i => new SkinData { SkinID = i }).ToList();
	}

	public List<BoostData> GetMyBoostList()
	{
		return Pairs("MyBoosts").Select(p => new BoostData { ID = p[0], BuyCount = p[1] }).ToList();
	}

	public void AddBoost(int id)
	{
		List<int[]> pairs = Pairs("MyBoosts");
		// A second purchase raises the count, so [4:1] becomes [4:2].
		int[] boost = pairs.FirstOrDefault(p => p[0] == id);
		if(boost == null)
		{
			pairs.Add(new[] { id, 1 });
		}
		else
		{
			boost[1]++;
		}
		SetPairs("MyBoosts", pairs);
	}
	#endregion

	#region skills
	public int GetSkillLevel(int id)
	{
		// An unset level counts as 1.
		return PlayerPrefs.GetInt("Skill" + id, 1);
	}

	public void SetSkillLevel(int id, int level)
	{
		PlayerPrefs.SetInt("Skill" + id, level);
	}

	/// <summary>
	/// The skill at the player's level: each level above 1 adds a quarter of its damage.
	/// </summary>
	public SkillData GetSkill(int id)
	{
		// Reading a fresh catalogue means the scaling changes only the returned copy. Level 3
		// multiplies Damage by 1 + 0.25 × 2 = 1.5.
		SkillData s = Read<ShopCatalog>("ShopCatalog").Skills.First(x => x.ID == id);
		s.Damage *= 1f + 0.25f * (GetSkillLevel(id) - 1);
		return s;
	}
	#endregion

	#region tutorials
	public Dictionary<string, int> GetTutorialList()
	{
		// Reads every public field of TutorialName as a static string. A name maps to 0 once it is
		// done and to 1 while it has not yet been shown.
		return typeof(TutorialName).GetFields().Select(f => (string)f.GetValue(null))
			.ToDictionary(n => n, n => PlayerPrefs.GetInt("Tutorial" + n) == 1 ? 0 : 1);
	}

	/// <summary>
	/// True the first time only; the tutorial is then saved as done.
	/// </summary>
	public bool IsFirstOpen(string name)
	{
		if(PlayerPrefs.GetInt("Tutorial" + name) == 1)
		{
			return false;
		}
		PlayerPrefs.SetInt("Tutorial" + name, 1);
		return true;
	}
	#endregion

	#region achievements
	public void AddKills(int n)
	{
		PlayerPrefs.SetInt("KillCount", PlayerPrefs.GetInt("KillCount") + n);
	}

	public List<AchievementData> GetAchievementList()
	{
		List<AchievementData> list = new List<AchievementData>();
		foreach(AchievementData d in catalog.Achievements)
		{
			// Kind "KILL" compares the kill count and any other kind the highest open gate. The
			// values are written into the catalogue's own rows, so each call refreshes them.
			d.NowCount = d.Kind == "KILL" ? PlayerPrefs.GetInt("KillCount") : GetMaxGate();
			d.IsGotIt = d.NowCount >= d.TargetCount ? 1 : 0;
			list.Add(d);
		}
		return list;
	}
	#endregion

	#region levels
	public List<int> GetUnlockFloorByGateID(int map)
	{
		return Ints("Floors" + map);
	}

	public void OpenFirstFloor(int map)
	{
		AddInt("Floors" + map, 1);
	}

	/// <summary>
	/// The highest gate open, counted as (map - 1) * 10 + floor; 0 before any.
	/// </summary>
	public int GetMaxGate()
	{
		int max = 0;
		foreach(MapInfo m in levels.Maps)
		{
			foreach(int floor in GetUnlockFloorByGateID(m.ID))
			{
				// Map 2 floor 3 gives 13; only maps listed in the level data are counted.
				max = Math.Max(max, (m.ID - 1) * 10 + floor);
			}
		}
		return max;
	}

	/// <summary>
	/// Opens the gate after the one won: the next floor, or floor 1 of the next map.
	/// </summary>
	public void OpenNextGate(int map, int floor)
	{
		// Floor 10 of map 1 opens floor 1 of map 2 if the level data has map 2; after the last map
		// nothing opens.
		if(floor < 10)
		{
			AddInt("Floors" + map, floor + 1);
		}
		else if(levels.Maps.Any(m => m.ID == map + 1))
		{
			OpenFirstFloor(map + 1);
		}
	}

	/// <summary>
	/// The strongest weapon whose unlock level the gate has reached.
	/// </summary>
	public WeaponData GetRecommWeapon(int gate)
	{
		// With gate 13 this picks the highest Damage among weapons whose UnlockLevel is at most
		// 13, and First throws if none qualify. IsMine is set on the catalogue row itself.
		WeaponData w = catalog.Weapons.Where(x => x.UnlockLevel <= gate).OrderByDescending(x => x.Damage).First();
		w.IsMine = Ints("MyWeapons").Contains(w.ID);
		return w;
	}

	public FloorData GetFloorData(int map, int floor)
	{
		return levels.Maps.First(m => m.ID == map).Floors.First(f => f.ID == floor);
	}

	public MapInfo GetCurrentMapInfo()
	{
		// "Scene" holds the map ID of the fight and "Gate" its floor ID.
		return levels.Maps.First(m => m.ID == PlayerPrefs.GetInt("Scene"));
	}

	public int GetMonsterWaveTotal()
	{
		return GetFloorData(PlayerPrefs.GetInt("Scene"), PlayerPrefs.GetInt("Gate")).Waves.Count;
	}

	public List<Monster> GetMonsterListInWave(int wave)
	{
		// Waves are counted from 1, so wave 1 is Waves[0].
		return GetFloorData(PlayerPrefs.GetInt("Scene"), PlayerPrefs.GetInt("Gate")).Waves[wave - 1].Monsters;
	}
	#endregion

	/// <summary>
	/// Buys a pack with real money: the payment SDK answers ZCStoreEventHandler.
	/// </summary>
	public void MoneyPurchase(string productId)
	{
		// The analytics start is logged before the store call.
		AnalyticsEventHandler.Instance.PurchaseStart(productId);
		ZCStore.Purchase(productId);
	}
}
