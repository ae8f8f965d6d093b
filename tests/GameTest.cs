using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example afresh for each test, as a new player, and drives it with its commands.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		GameGlobal.isVictory = false;
		GameGlobal.currentGate = 0;
		SceneManager.EnemyKillCount = 0;
		ZCStore.AnswerPaid(false);
		ZCStoreEventHandler.purchaseType = string.Empty;
		Umeng.Analytics.Sent.Clear();
		Host.Start();
	}

	protected static string Do(params string[] lines) { return string.Join("\n", lines.Select(Host.Do)); }
	protected static GameObject Go(string name) { return Engine.FindAny(name); }
	protected static T Get<T>(string name) where T : class { return Go(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<SpriteText>(name).Text; }
	protected static bool Active(string name) { return Go(name) != null && Go(name).activeInHierarchy; }
	protected static int Coin { get { return ShopData.Instance.GetCoin(false); } }
	protected static int Stone { get { return ShopData.Instance.GetStone(false); } }

	/// <summary>The rows of a shop list, by the item id each is named after.</summary>
	protected static BuyItemEvent Row(string list, string id)
	{
		return Go(list).GetComponentsInChildren<BuyItemEvent>(true).First(r => r.name == id);
	}

	/// <summary>From the shop into a fight on map 1 at the given floor, with the weapon in hand.</summary>
	protected static void Fight(int floor)
	{
		ShopData.Instance.OpenFirstFloor(1);
		for (int f = 2; f <= floor; f++) ShopData.Instance.OpenNextGate(1, f - 1);
		Do("tap Tab5", "tap Img1", "tap Floor" + floor, "tap BtnRecommendClose", "frames 2");
	}
}
