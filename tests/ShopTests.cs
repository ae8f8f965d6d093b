/*
 * Checks the shop scene: saved settings on opening, the item lists, buying and equipping weapons,
 * guns, crystals, boosters, skins and bars, music switches across scenes, the daily calendar,
 * achievements, language and the turning figure. A new player starts with 2000 coins and 50 gems,
 * and the coin and gem counts below are traced from those.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	[Fact]
	public void ShopOpensWithSavedSettingsAndTheTabGoShopNames()
	{
		// A saved GoShop of 2 opens on Panel3 with the FirstSkill tutorial and is reset to 0; a
		// GoShop of 3 opens on the map tab without the new-weapon tip.
		PlayerPrefs.SetInt("Music", 0);
		PlayerPrefs.SetInt("HealthBar", 7);
		PlayerPrefs.SetInt("GoShop", 2);
		Do("load Shop");
		Assert.Equal("音乐：关", Text("LblMusic"));
		Assert.Equal("音效：开", Text("LblSound"));
		Assert.Equal("7", Text("LblHealthBar"));
		Assert.Equal(6, Go("ListWeapons").GetComponentsInChildren<BuyItemEvent>().Length);
		Assert.True(Active("Panel3"));
		Assert.True(Active("FirstSkill"));
		Assert.Equal(0, PlayerPrefs.GetInt("GoShop"));

		PlayerPrefs.SetInt("GoShop", 3);
		Do("load Shop");
		Assert.True(Active("Panel5"));
		Assert.True(Get<UIButton>("Floor1").controlIsEnabled);
		Assert.False(Active("NewWeaponTip"));
	}

	[Fact]
	public void NewWeaponTipFollowsOnlyTheWinOfTheLatestOddGateAboveThree()
	{
		// Opening the next gate after floors 1 to 4 opens up to floor 5; a win at gate 4 shows
		// NewWeaponTip, one at gate 5 with floor 6 open does not.
		for (int floor = 1; floor <= 4; floor++) ShopData.Instance.OpenNextGate(1, floor);
		GameGlobal.isVictory = true;
		GameGlobal.currentGate = 4;
		Do("load Shop");
		Assert.True(Active("NewWeaponTip"));
		ShopData.Instance.OpenNextGate(1, 5);
		GameGlobal.currentGate = 5;
		Do("load Shop");
		Assert.False(Active("NewWeaponTip"));
	}

	[Fact]
	public void ListsShowNamesPricesAndMarks()
	{
		// Starting sword 1 is equipped and has no buy button; weapon 2 costs 1500 coins and is
		// new, 3 is priced in gems and 4 is locked.
		BuyItemEvent sword = Row("ListWeapons", "1");
		Assert.Equal("铁剑", sword.ItemName.Text);
		Assert.True(sword.eq.activeSelf);
		Assert.False(sword.btnBuy.gameObject.activeSelf);
		Assert.Equal("1500", Row("ListWeapons", "2").ItemPrice.Text);
		Assert.True(Row("ListWeapons", "2").ImgNew.activeSelf);
		Assert.True(Row("ListWeapons", "3").ImgStone.activeSelf);
		Assert.True(Row("ListWeapons", "4").ImgLock.activeSelf);

		Do("tap BtnGuns");
		Assert.True(Active("ListGuns"));
		Assert.False(Active("ListWeapons"));
		Assert.True(Active("FirstGun"));
		Assert.Equal("3000", Row("ListGuns", "2").ItemPrice.Text);

		Do("tap BtnCrystal");
		Assert.Equal("Skills cost 20% less energy", Row("ListCrystal", "6").ItemDes.Text);
		Assert.Equal(4, Go("ListCrystal").transform.childCount);
		Do("tap BtnPowerUps");
		Assert.Equal(4, Go("ListPowerUps").transform.childCount);
		// The new player owns 3 health potions; skin 11 is worn and skin 13 is locked.
		Assert.Equal("Own:3", Row("ListPowerUps", "1").LblCount.Text);
		Assert.True(Row("ListPowerUps", "11").eq.activeSelf);
		Assert.True(Row("ListPowerUps", "13").ImgLock.activeSelf);

		Do("send ClickEvent ShowBank");
		Assert.True(Active("Panel6"));
		BuyItemEvent[] bank = Go("ListBank").GetComponentsInChildren<BuyItemEvent>();
		Assert.Equal(12, bank.Length);
		Assert.Equal("4000 金币", bank[1].ItemName.Text);
		Assert.Equal("￥3.00", bank[1].LblDamageNum.Text);

		Do("tap Tab2");
		Assert.True(Active("FirstShop"));
	}

	[Fact]
	public void BuyingEquippingAndTheShortageTip()
	{
		// Weapon 2 takes 1500 of the 2000 coins, leaving 500, and is equipped at once; tapping
		// owned sword 1 equips it again for nothing.
		Do("tap 2/btnBuy");
		Assert.Equal(500, Coin);
		Assert.Equal("500", Text("LblCoin"));
		Assert.Equal(2, ShopData.Instance.GetWeaponInHand());
		Assert.True(Row("ListWeapons", "2").eq.activeSelf);

		Do("tap 1/btnBuy");
		Assert.Equal(1, ShopData.Instance.GetWeaponInHand());
		Assert.Equal(500, Coin);

		// Locked weapon 4 shows LevelTip and costs nothing.
		Do("tap 4/btnBuy");
		Assert.True(Active("LevelTip"));
		Assert.Equal(500, Coin);

		// Gun 2 costs 3000, more than the 500 left, so Tip offers a coin pack and gun 1 stays in
		// hand.
		Do("tap BtnGuns", "tap 2/btnBuy");
		Assert.True(Active("Tip"));
		Assert.Equal("金币数量不足，花费 3 元购买 4000 金币!", Go("Tip").GetComponentInChildren<SpriteText>().Text);
		Assert.Equal(1, ShopData.Instance.GetGunInHand());
		Do("send ClickEvent TipBuyNo");
		Assert.False(Active("Tip"));
	}

	[Fact]
	public void CrystalsTakeTheSlotsInTurn()
	{
		// With 150 gems and 4000 coins, the three buys cost 50 gems and 3000 coins. Two slots hold
		// crystals: buying 8 after 6 and 7 pushes out 6, the first in, and re-equipping 6 then
		// pushes out 7, giving 8, 6.
		ShopData.Instance.AddStone(100);
		ShopData.Instance.AddCoin(2000);
		Do("tap BtnCrystal", "tap 6/btnBuy", "tap 7/btnBuy", "tap 8/btnBuy");
		Assert.Equal(100, Stone);
		Assert.Equal(new[] { 7, 8 }, ShopData.Instance.GetMyCrystalList().Where(c => c.Equipped == 1).Select(c => c.CrystalID));
		Assert.True(Row("ListCrystal", "6").own.activeSelf);
		Do("tap 6/btnBuy");
		Assert.Equal(new[] { 8, 6 }, ShopData.Instance.GetMyCrystalList().Where(c => c.Equipped == 1).Select(c => c.CrystalID));
		Assert.Equal(1000, Coin);
	}

	[Fact]
	public void BoostersAreBoughtUpToTheirLimitAndSkinsWorn()
	{
		// 12000 coins: the first buy of booster 4 takes 1000, the second tap does nothing while
		// hasused4 is "no", and the label turns to BTN_USE.
		ShopData.Instance.AddCoin(10000);
		Do("tap BtnPowerUps", "tap BtnCrystal", "tap 4/btnBuy", "tap 4/btnBuy");
		Assert.Equal(11000, Coin);
		Assert.Equal("no", PlayerPrefs.GetString("hasused4"));
		Do("tap BtnPowerUps");
		Assert.Equal("BTN_USE", Row("ListPowerUps", "4").LblBuy.textId);
		Do("tap 4/btnBuy");
		Assert.Equal(11000, Coin);
		// Each round marks the booster used and buys again: four more buys at 1000 reach the limit
		// of 5, taking 11000 to 7000, and the fifth tap finds it sold out.
		for (int fight = 0; fight < 5; fight++)
		{
			PlayerPrefs.SetString("hasused4", "yes");
			Do("tap 4/btnBuy");
		}
		Assert.Equal(5, ShopData.Instance.GetMyBoostList().Single().BuyCount);
		Assert.Equal(7000, Coin);
		Assert.Equal("BTN_SOLD_OUT", Row("ListPowerUps", "4").LblBuy.textId);

		// With floors open to 3, skin 12 is bought for all 50 gems; wearing owned skin 11 again is
		// free.
		ShopData.Instance.OpenFirstFloor(1);
		ShopData.Instance.OpenNextGate(1, 1);
		ShopData.Instance.OpenNextGate(1, 2);
		Do("tap 12/btnBuy");
		Assert.Equal(12, ShopData.Instance.GetSkinOnBody());
		Assert.Equal(0, Stone);
		Do("tap 11/btnBuy");
		Assert.Equal(11, ShopData.Instance.GetSkinOnBody());
		Assert.True(Row("ListPowerUps", "12").own.activeSelf);
	}

	[Fact]
	public void BarsAreBoughtUpTo99()
	{
		// One of each bar raises 3 to 4; together they cost 400 coins and 16 gems.
		Do("send ClickEvent BuyHealthBar", "send ClickEvent BuyEnergyBar", "send ClickEvent BuyPowerBar");
		Assert.Equal("4", Text("LblHealthBar"));
		Assert.Equal("4", Text("LblEnergyBar"));
		Assert.Equal("4", Text("LblPowerBar"));
		Assert.Equal(1600, Coin);
		Assert.Equal(34, Stone);
		// At 99 health bars a buy is refused and costs nothing.
		PlayerPrefs.SetInt("HealthBar", 99);
		Do("send ClickEvent BuyHealthBar");
		Assert.Equal(99, ShopData.Instance.GetHealthBarNum());
		Assert.Equal(1600, Coin);
		// Row 2 of the power-ups list buys an energy bar, taking 4 to 5.
		Do("tap BtnPowerUps", "tap 2/btnBuy");
		Assert.Equal(5, ShopData.Instance.GetEnergyBarNum());
		Assert.Equal("Own:5", Row("ListPowerUps", "2").LblCount.Text);
	}

	[Fact]
	public void MusicAndSoundSwitchesAreSavedInShopAndFight()
	{
		// Both switches are saved as off and the fight scene reads them; switching on in the fight
		// plays the music, and switching off again in the shop works where SoundManager.Instance
		// is null.
		Do("send ClickEvent Music", "send ClickEvent Sound");
		Assert.Equal("音乐：关", Text("LblMusic"));
		Assert.False(ShopData.Instance.IsMusicOn());
		Assert.False(ShopData.Instance.IsSoundOn());
		// Scene and Gate set by hand let "load HunterSpace" open a fight without the map tab.
		PlayerPrefs.SetInt("Scene", 1);
		PlayerPrefs.SetInt("Gate", 1);
		Do("load HunterSpace");
		Assert.Equal("SET_MUSIC_OFF", Get<SceneManager>("SceneManager").music.textId);
		Assert.False(Get<SceneManager>("SceneManager")._enableSFX);
		Do("send SceneManager ClickMusicMa", "send SceneManager ClickSoundMa");
		Assert.True(ShopData.Instance.IsMusicOn());
		Assert.True(ShopData.Instance.IsSoundOn());
		Assert.True(SoundManager.Instance.BGM.isPlaying);
		Do("load Shop", "send ClickEvent Music");
		Assert.Equal("音乐：关", Text("LblMusic"));
		Assert.True(SoundManager.Instance == null);
	}

	[Fact]
	public void DailyCalendarAndItsReward()
	{
		// The first visit of a day shows the 8-day calendar; closing it gives 500 coins (2000 to
		// 2500) and shows the figure.
		Assert.True(Active("DayGive"));
		Assert.Equal(8, Get<ControllerDayList>("DayList").list.transform.childCount);
		Assert.False(Active("Figure"));
		Do("send ClickEvent HideToday");
		Assert.Equal(2500, Coin);
		Assert.True(Active("Figure"));
		Assert.Contains("event daily_bonus 1", Umeng.Analytics.Sent);

		Do("load Shop");
		Assert.False(Active("DayGive"));
		// A login yesterday with 8 days counted moves on to day 9, whose reward is 30 gems (50 to
		// 80).
		PlayerPrefs.SetString("loginday", DateTime.Today.AddDays(-1).ToShortDateString());
		PlayerPrefs.SetInt("daycount", 8);
		Do("load Shop", "send ClickEvent HideToday");
		Assert.Equal(9, PlayerPrefs.GetInt("daycount"));
		Assert.Equal(80, Stone);

		// A gap of three days starts again at day 1, whose reward is 500 coins.
		PlayerPrefs.SetString("loginday", DateTime.Today.AddDays(-3).ToShortDateString());
		Do("load Shop");
		Assert.True(Active("DayGive"));
		Assert.Equal(1, Get<ControllerDayList>("DayList").today);
		Do("send ClickEvent HideToday");
		Assert.Equal(3000, Coin);
	}

	[Fact]
	public void AchievementsCountKillsAndGates()
	{
		// 60 kills mark the first achievement reached but not the second; the third counts 0.
		PlayerPrefs.SetInt("KillCount", 60);
		Do("tap Tab4");
		AchievementItem[] items = Go("AchievementList").GetComponentsInChildren<AchievementItem>();
		Assert.Equal(4, items.Length);
		Assert.Equal("60", items[0].NowCount.Text);
		Assert.True(items[0].IsGotIt.activeSelf);
		Assert.False(items[1].IsGotIt.activeSelf);
		Assert.Equal("0", items[2].NowCount.Text);
	}

	[Fact]
	public void LanguageChoiceRelabels()
	{
		// After weapon 2 is bought, sword 1's button reads Equip in English.
		Do("tap 2/btnBuy", "send ClickEvent SetLanguage");
		Assert.True(Active("LanguageList"));
		Do("tap LangEn");
		Assert.Equal("Equip", Row("ListWeapons", "1").LblBuy.Text);
		Assert.Equal("Music: On", Text("LblMusic"));
		Assert.Equal("Iron Sword", Row("ListWeapons", "1").ItemName.Text);
		Assert.Equal("en", PlayerPrefs.GetString("Language"));
		Assert.Contains("event language en", Umeng.Analytics.Sent);
		Assert.False(Active("LanguageList"));
	}

	[Fact]
	public void PreviewFigureTurnsWithTheMouseInsideItsArea()
	{
		// A press at 300,300 turns the figure; the turn stops at mouse up, and a press at 500,300,
		// outside the area, leaves it as it was.
		Do("send ClickEvent HideToday", "mouse 300 300");
		Quaternion right = Go("Figure").transform.localRotation;
		Assert.NotEqual(0f, right.y);
		Do("mouseup", "frames 5");
		Assert.Equal(right, Go("Figure").transform.localRotation);
		Do("mouse 500 300", "frames 5");
		Assert.Equal(right, Go("Figure").transform.localRotation);
	}
}
