/*
 * Checks the shop's map tab: which maps and floors a player may pick, how gates open in turn
 * across maps, the weapon recommended before a fight and the paid skill upgrade. Progress is set
 * through ShopData or by taps, and "load Shop" redraws the tab after ShopData changes.
 */
using UnityEngine;
using Xunit;

public class LevelChoiceTests : GameTest
{
	[Fact]
	public void MapsAndFloorsAreBoundToWhatIsOpen()
	{
		Do("tap Tab5");
		ChallegeData[] maps = Go("ChallegeList").GetComponentsInChildren<ChallegeData>();
		Assert.Equal("幽暗森林", maps[0].CName.Text);
		// Map 2 is locked for a new player: tapping it shows LevelTip, and it has no open floors.
		Assert.True(maps[1].ImgLock.activeSelf);
		Do("tap Img2");
		Assert.True(Active("LevelTip"));
		Assert.Empty(ShopData.Instance.GetUnlockFloorByGateID(2));

		Do("tap Img1");
		// Choosing map 1 saves Scene 1, and only floor 1 is open; locked Gate2 shows LevelTip as
		// well.
		Assert.Equal(1, PlayerPrefs.GetInt("Scene"));
		Assert.Equal(new[] { 1 }, ShopData.Instance.GetUnlockFloorByGateID(1));
		Assert.True(Get<UIButton>("Floor1").controlIsEnabled);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, Get<UIButton>("Floor2").controlState);
		Assert.Equal("370", Get<ControllerFloor>("Controller").LblGoodItem.Text);
		Do("send ClickEvent CloseLevelTip", "tap Gate2");
		Assert.True(Active("LevelTip"));

		Do("tap Floor1");
		Assert.Equal(1, PlayerPrefs.GetInt("Gate"));
		Assert.True(Active("weaponPanel"));
	}

	[Fact]
	public void GatesOpenInTurnAcrossMaps()
	{
		ShopData.Instance.OpenFirstFloor(1);
		// Opens floors 2 to 10 of map 1; the gate after floor 10 opens floor 1 of map 2 and a max
		// gate of 11, while reopening floor 3 adds nothing.
		for (int floor = 1; floor < 10; floor++) ShopData.Instance.OpenNextGate(1, floor);
		Do("load Shop", "tap Tab5", "tap Img1");
		Assert.Equal(1, PlayerPrefs.GetInt("Scene"));
		Assert.True(Get<UIButton>("Floor10").controlIsEnabled);
		ShopData.Instance.OpenNextGate(1, 10);
		Assert.Equal(11, ShopData.Instance.GetMaxGate());
		ShopData.Instance.OpenNextGate(1, 3);
		Assert.Equal(10, ShopData.Instance.GetUnlockFloorByGateID(1).Count);
		Assert.Equal(new[] { 1 }, ShopData.Instance.GetUnlockFloorByGateID(2));
		Do("load Shop", "tap Tab5", "tap Img2");
		Assert.Equal(2, PlayerPrefs.GetInt("Scene"));
		Assert.True(Get<UIButton>("Floor1").controlIsEnabled);
		Assert.Equal("WEAPON_5", ShopData.Instance.GetRecommWeapon(8).Name);
		Do("tap Img1", "tap Gate2");
		Assert.False(Active("LevelTip"));
	}

	[Fact]
	public void RecommendedWeaponIsBoughtWithGemsAndTheFightStarts()
	{
		// Weapon 3 is recommended for floor 1; its 30 gems come out of 50, leaving 20, and it goes
		// in hand for the fight.
		Do("tap Tab5", "tap Img1", "tap Floor1");
		Assert.Equal("双刃", Text("weaponName"));
		Assert.Equal("", Text("des2"));
		Assert.True(Active("TryTip"));
		Do("tap BtnRecommendBuy", "frames 2");
		Assert.Equal(20, Stone);
		Assert.Equal(3, ShopData.Instance.GetWeaponInHand());
		Assert.Equal("HunterSpace", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Player_Double(Clone)"));
	}

	[Fact]
	public void RecommendationOffersThePackForTheShortfallOrIsClosed()
	{
		int left;
		// 5 gems fall short of 30, so packgem_one is offered; unpaid, the player stays in the shop
		// with 5 gems, and closing the offer fights with the sword.
		ShopData.Instance.ConsumeStone(45, out left, false);
		Do("tap Tab5", "tap Img1", "tap Floor1");
		Assert.Equal("由于宝石数量不足，需花费 3 元购买 40 宝石!", Text("des2"));
		Do("tap BtnRecommendBuy", "frames 2");
		Assert.Equal("packgem_one", ZCStore.LastProduct);
		Assert.Equal("Shop", Application.loadedLevelName);
		Assert.Equal(5, Stone);
		Do("tap BtnRecommendClose", "frames 2");
		Assert.Equal("HunterSpace", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Player_Sword(Clone)"));
	}

	[Fact]
	public void OwnedRecommendationGoesStraightToTheFight()
	{
		// Owning the recommended weapon skips the offer and leaves weapon 1 in hand.
		ShopData.Instance.AddWeapon(3);
		Do("tap Tab5", "tap Img1", "tap Floor1", "frames 2");
		Assert.Equal("HunterSpace", Application.loadedLevelName);
		Assert.Equal(1, ShopData.Instance.GetWeaponInHand());
	}

	[Fact]
	public void SkillUpgradeIsPaidAndSaved()
	{
		// Level 2 of skill 1 costs 1000 of the 2000 coins and raises its damage to 75; level 3
		// costs 2000, more than the 1000 left, so Tip shows and the level stays at 2.
		Do("tap Tab3", "tap Skill1");
		Assert.True(Active("TipUpgrade"));
		Assert.Equal("1000", Text("LblPrice"));
		Do("tap BtnUpgradeYes");
		Assert.Equal(1000, Coin);
		Assert.Equal(2, ShopData.Instance.GetSkillLevel(1));
		Assert.False(Active("TipUpgrade"));
		Assert.Equal(75f, ShopData.Instance.GetSkill(1).Damage);

		Do("tap Skill1");
		Assert.Equal("2000", Text("LblPrice"));
		Do("tap BtnUpgradeYes");
		Assert.True(Active("Tip"));
		Assert.Equal(2, ShopData.Instance.GetSkillLevel(1));
		Do("tap Skill5", "tap BtnUpgradeNo");
		Assert.False(Active("TipUpgrade"));
		Assert.Equal(1000, Coin);
	}
}
