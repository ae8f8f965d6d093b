/*
 * Checks that store packs credit coins or gems only when the store answers paid, for shop, potion,
 * revive and weapon offers, along with the analytics log and the back key's exit dialog. The store
 * replies to its listener by SendMessage, so a host "send" of OnPurchaseSuccess is refused and
 * credits nothing.
 */
using UnityEngine;
using Xunit;

public class PurchaseTests : GameTest
{
	[Fact]
	public void ShopPacksAreCreditedOnlyWhenPaid()
	{
		Do("tap BtnGuns", "tap 2/btnBuy", "send ClickEvent TipBuyYes");
		Assert.Equal("packcoin_one", ZCStore.LastProduct);
		Assert.Equal(2000, Coin);
		Assert.Equal("only the payment SDK answers a purchase", Do("send ZCStoreEventHandler OnPurchaseSuccess packcoin_one"));
		Assert.Equal(2000, Coin);
		Assert.Equal(string.Empty, ZCStoreEventHandler.purchaseType);

		// Paid, packcoin_one adds 4000, taking 2000 to 6000 without buying gun 2; the first bank
		// pack then adds 1000.
		ZCStore.AnswerPaid(true);
		Do("tap 2/btnBuy", "send ClickEvent TipBuyYes");
		Assert.Equal(6000, Coin);
		Assert.Equal("6000", Text("LblCoin"));
		Do("send ClickEvent ShowBank", "tap MoneyItem(Clone)/btnBuy");
		Assert.Equal(7000, Coin);
	}

	[Fact]
	public void PaidMedicGrantsThePotions()
	{
		Fight(2);
		PlayerPrefs.SetInt("HealthBar", 0);
		SceneManager.Instance().LoadIconInScene();
		PlayerLogicManager.Instance().HitPoint = 500f;
		ZCStore.AnswerPaid(true);
		// 2000 coins plus the paid 4000 pay 4000 for 10 potions, leaving 2000.
		Do("frames 1", "send SceneManager ClickBloodBar", "send SceneManager PurchaseBlood");
		Assert.Equal("10", Text("bloodNum"));
		Assert.Equal(10, ShopData.Instance.GetHealthBarNum());
		Assert.Equal(2000, Coin);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PaidReviveBringsThePlayerBack()
	{
		Fight(2);
		int left;
		// 0 gems plus the 10 of a paid packgem_zero, less the revive's 2, leaves 8.
		ShopData.Instance.ConsumeStone(50, out left, false);
		PlayerLogicManager.Instance().HitPoint = 0f;
		ZCStore.AnswerPaid(true);
		Do("frames 2", "tap BtnRevive");
		Assert.Null(GameObject.Find("Lose(Clone)"));
		Assert.Equal(8, Stone);
		Assert.Equal("8", Text("diamandValue"));
		Assert.False(GameGlobal.isPlayerDied);
	}

	[Fact]
	public void PaidWeaponPackBuysTheWeaponAndStartsTheFight()
	{
		int left;
		// 5 gems plus the 40 of a paid packgem_one, less the weapon's 30, leaves 15.
		ShopData.Instance.ConsumeStone(45, out left, false);
		ZCStore.AnswerPaid(true);
		Do("tap Tab5", "tap Img1", "tap Floor1", "tap BtnRecommendBuy", "frames 2");
		Assert.Equal(15, Stone);
		Assert.Equal(3, ShopData.Instance.GetWeaponInHand());
		Assert.Equal("HunterSpace", Application.loadedLevelName);
	}

	[Fact]
	public void AnalyticsEventsReachTheSdk()
	{
		Assert.Contains("start YOUR_UMENG_APP_KEY Pelvomex_SanWang", Umeng.Analytics.Sent);
		ZCStore.AnswerPaid(true);
		Do("send ClickEvent ShowBank", "tap MoneyItem(Clone)/btnBuy");
		Assert.Contains("event packcoin_zero start", Umeng.Analytics.Sent);
		Assert.Contains("pay 1 AppStore packcoin_zero 1 1", Umeng.Analytics.Sent);
		Assert.Contains("event packcoin_zero complete", Umeng.Analytics.Sent);
	}

	[Fact]
	public void BackKeyOpensTheExitDialog()
	{
		// The second Escape must not open a second dialog.
		Do("key Escape", "key Escape");
		Assert.Single(Object.FindObjectsOfType<ExitGame>());
		Assert.Equal(0f, Time.timeScale);
		Do("tap BtnExitNo");
		Assert.Null(GameObject.Find("ExitDialog(Clone)"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(ApplicationManager.Instance.isTooltipShow);
		// Yes sets HeGameSDK.Exited and QuitRequested, which Application.Quit sets after saving
		// PlayerPrefs.
		Do("key Escape", "tap BtnExitYes");
		Assert.True(HeGameSDK.Exited);
		Assert.True(Engine.QuitRequested);
	}
}
