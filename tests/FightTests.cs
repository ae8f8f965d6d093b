/*
 * Drives the fight scene through the host's command lines and checks the player, enemies, potions,
 * skills, menus and defeat that follow. Each test starts from the new player that GameTest builds,
 * enters a fight with Fight(floor), then mixes "tap", "press", "send" and "frames" commands with
 * direct writes to player fields to reach a state quickly. A scene change shows only after frames
 * pass, because Application.LoadLevel defers the load to the end of the frame. No test here calls
 * AnswerPaid(true), so each store purchase is answered unpaid and pack offers leave coins and gems
 * as they were.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests : GameTest
{
	static PlayerLogicManager Player { get { return PlayerLogicManager.Instance(); } }
	static SceneManager Scene { get { return SceneManager.Instance(); } }
	/// <summary>
	/// Looked up anew on each read, so it reflects kills and reloads in the current scene.
	/// </summary>
	static EnemyController[] Enemies { get { return Object.FindObjectsOfType<EnemyController>(); } }

	/// <summary>
	/// The tutorial windows that can open mid-fight and halt play; Win taps each one's Close button
	/// by name.
	/// </summary>
	static readonly string[] windows = { "WhenPlayerUpgrade2Level", "WhenFirstBossFound", "WhenFirstBossShield", "WhenFirstPlayerDieBefore", "WhenFirstUseEnergyBar" };

	/// <summary>Attacks and closes the tutorial windows until the victory screen shows.</summary>
	static void Win()
	{
		// Stops after 400 rounds of 10 frames, so a stuck fight ends the loop; the callers'
		// asserts then fail instead of the run hanging.
		for (int i = 0; i < 400 && GameObject.Find("Victory(Clone)") == null; i++)
		{
			Do("tap AttackButton", "frames 10");
			foreach (string w in windows) Do("tap Close" + w);
		}
	}

	[Fact]
	public void FightStartsWithMapWaveCrystalsAndSavedCamera()
	{
		// Crystal 7, equipped before the fight, shows up as hasIncreaseDamagecrystal and a damage
		// of 24, and the saved fieldOfView of 15 reaches the scene camera.
		ShopData.Instance.AddCrystal(7);
		ShopData.Instance.EquipCrystal(7);
		PlayerPrefs.SetInt("fieldOfView", 15);
		Fight(2);
		Assert.NotNull(GameObject.Find("Map1(Clone)"));
		Assert.True(Player.HANDSWORD && Player.GUNISSHORT);
		Assert.True(Player.hasIncreaseDamagecrystal);
		Assert.False(Player.hasLowerSPcrystal);
		Assert.Equal(24f, Player.damage, 3);
		Assert.Equal(2, Enemies.Length);
		Assert.Equal(2, Scene._curentEnemyCount);
		// 2000 coins and 3 health potions are the new player's stock, unchanged on entering the
		// fight.
		Assert.Equal("2000", Text("moneyValue"));
		Assert.Equal("3", Text("bloodNum"));
		Assert.Equal(15f, Scene.sceneCamera.fieldOfView);
		Assert.Equal(new Vector3(3.6f, 2.8f, 5), Scene.cameraCub.localScale);
		Assert.Equal(12, Scene.playerattributeTex.currentHpBlockageNum);
		Assert.Contains("startLevel 2", Umeng.Analytics.Sent);
		Assert.Equal("HunterSpace", GameGlobal.currentSceneName);
	}

	[Fact]
	public void CrystalsAndBoostersShapeThePlayer()
	{
		// Crystals 6 and 8 together give a maximum of 1440 hit points.
		foreach (int id in new[] { 6, 8 })
		{
			ShopData.Instance.AddCrystal(id);
			ShopData.Instance.EquipCrystal(id);
		}
		// "no" marks booster 4 as bought but unused; starting the fight uses it up and saves
		// "yes".
		PlayerPrefs.SetString("hasused4", "no");
		Fight(2);
		Assert.Equal(1440f, PlayerLogicManager.Instance().HitPointMax, 2);
		Assert.Equal("yes", PlayerPrefs.GetString("hasused4"));
		// Without crystals skillpad31 takes 15 energy (100 to 85 in SkillsCostEnergyAndCoolDown);
		// with crystal 6 taking 20% off it costs 12, so 100 falls to 88.
		Do("press skillpad31", "release skillpad31");
		Assert.Equal(88f, PlayerLogicManager.Instance().EnergyPoint);
	}

	[Fact]
	public void WavesDoorsAndVictoryLeadBackWithTheNextFloorOpen()
	{
		// Floor 4 opens with two enemies, and four taps of attack kill both.
		Fight(4);
		Do("tap AttackButton", "tap AttackButton", "tap AttackButton", "tap AttackButton");
		Assert.Equal(2, SceneManager.EnemyKillCount);
		Assert.True(Player.exp > 0);
		Assert.Equal(Coin.ToString(), Text("moneyValue"));
		// Up to 200 rounds of attacking, closing the upgrade window each time, until door S1G4W34
		// reaches OPEN; at that point the camera follows the door.
		for (int i = 0; i < 200 && Go("S1G4W34").GetComponent<DoorInScene>().state != EnemyStatic.DoorState.OPEN; i++)
			Do("tap AttackButton", "frames 10", "tap CloseWhenPlayerUpgrade2Level");
		Assert.Equal(Go("S1G4W34").transform, Go("Camera").GetComponent<FollowTransform>().targetTransform);
		// After 120 frames the door has finished opening and the camera is back on the player.
		Do("frames 120");
		Assert.True(Go("S1G4W34").GetComponent<DoorInScene>().opened);
		Assert.Equal(Player.transform, Go("Camera").GetComponent<FollowTransform>().targetTransform);

		Win();
		Assert.True(GameGlobal.isVictory);
		Assert.Equal(4, GameGlobal.currentGate);
		Assert.Contains(5, ShopData.Instance.GetUnlockFloorByGateID(1));
		// 11 is the kill count of the whole floor, saved to KillCount once the victory is reached.
		Assert.Equal(11, PlayerPrefs.GetInt("KillCount"));
		Assert.Contains("finishLevel 4", Umeng.Analytics.Sent);
		// Winning floor 4 opens floor 5, so the shop's map tab shows NewWeaponTip and Floor5 is
		// enabled.
		Do("tap BtnContinue", "frames 2");
		Assert.Equal("Shop", Application.loadedLevelName);
		Assert.True(Active("Panel5"));
		Assert.True(Active("NewWeaponTip"));
		Assert.True(Get<UIButton>("Floor5").controlIsEnabled);
	}

	[Fact]
	public void StarterWeaponWinsTheFirstFloor()
	{
		Fight(1);
		Win();
		Assert.NotNull(GameObject.Find("Victory(Clone)"));
		Assert.True(Player.HitPoint > 0);
		// The first fight marks the WhenFirstGoFight tutorial done with 0.
		Assert.Equal(0, ControlManager.Instance().tutorial[TutorialName.WhenFirstGoFight]);
	}

	[Fact]
	public void SkillsCostEnergyAndCoolDown()
	{
		Fight(2);
		// Moving the first enemy onto the player puts it in reach of skillpad31, which takes 15
		// energy and 45 of the enemy's hit points.
		Enemies[0].transform.position = Player.transform.position;
		float hp = Enemies[0]._hitPoint;
		Do("press skillpad31", "release skillpad31");
		Assert.Equal(85f, Player.EnergyPoint);
		Assert.Equal(hp - 45f, Enemies[0]._hitPoint);
		Assert.False(Get<UIButton>("skillpad31").controlIsEnabled);
		Assert.False(Player.Skill4isCD);
		// 310 frames outlast the skill's cooldown, so its button is enabled again.
		Do("frames 310");
		Assert.True(Get<UIButton>("skillpad31").controlIsEnabled);
		Assert.True(Player.Skill4isCD);

		// The first release of skillpad11 starts a charge; 50 frames later a second press and
		// release fires it, and then every enemy is dead or inactive.
		Do("press skillpad11", "release skillpad11");
		Assert.True(ControlManager.Instance().isInCharge);
		Do("frames 50", "press skillpad11", "release skillpad11");
		Assert.False(ControlManager.Instance().isInCharge);
		Assert.False(Get<UIButton>("skillpad11").controlIsEnabled);
		Assert.True(Enemies.All(e => e.isDead || !e.gameObject.activeSelf));

		// With no energy, skillpad51 opens the energy-bar tutorial with the game paused at
		// timeScale 0; closing it sets 1 again.
		Player.EnergyPoint = 0f;
		Do("press skillpad51", "release skillpad51");
		Assert.True(Player.EnergyPoint < 5f);
		Assert.True(Active("WhenFirstUseEnergyBar"));
		Assert.Equal(0f, Time.timeScale);
		Do("tap CloseWhenFirstUseEnergyBar");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void GunShootsTheNearestEnemyUntilItOverheats()
	{
		Fight(2);
		// Holding the gun for 20 frames hurts at least one enemy; 150 frames more overheat it, and
		// 160 frames after release it can shoot again.
		Do("press skillPad_gun", "frames 20");
		Assert.Contains(Enemies, e => e._hitPoint < e._hitPointMax);
		Do("frames 150");
		Assert.False(Get<GunCD>("skillPad_gun").IsCanShoot);
		Assert.False(Player._canShoot);
		Do("release skillPad_gun", "frames 160");
		Assert.True(Get<GunCD>("skillPad_gun").IsCanShoot);
	}

	[Fact]
	public void JoystickMovesAndPauseStopsTheFight()
	{
		Fight(2);
		// Holding the joystick full right for 50 frames moves the player to about x = 4, checked
		// to one decimal place.
		Do("move 1 0", "frames 49");
		Assert.Equal(4f, Player.transform.position.x, 1);
		// Pausing sets timeScale to 0 and hides the joystick; resuming restores both.
		Do("move 0 0", "send ControlManager PauseGame");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Active("MoveJoystick"));
		Do("send ControlManager ResumeGame");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Active("MoveJoystick"));
	}

	[Fact]
	public void PotionsHealRestoreAndDoubleDamage()
	{
		Fight(2);
		// From 400, one health potion brings hit points to the maximum of 1000 within 150 frames
		// and takes the potions from 3 to 2, in the label and in ShopData.
		Player.HitPoint = 400f;
		Do("frames 1", "send SceneManager ClickBloodBar", "frames 150");
		Assert.Equal(1000f, Player.HitPoint);
		Assert.Equal("2", Text("bloodNum"));
		Assert.Equal(2, ShopData.Instance.GetHealthBarNum());
		Player.HitPoint = 340f;
		// Two potions 30 frames apart, starting from 340, still end at 1000 and not above it.
		Do("frames 1", "send SceneManager ClickBloodBar", "frames 30", "send SceneManager ClickBloodBar", "frames 300");
		Assert.Equal(1000f, Player.HitPoint);
		Player.EnergyPoint = 0f;
		// One energy potion takes energy from 0 to at least 100 within 250 frames.
		Do("frames 1", "send SceneManager ClickEnergyBar", "frames 250");
		Assert.True(Player.EnergyPoint >= 100f);
		Player.EnergyPoint = 0f;
		Do("frames 1", "send SceneManager ClickEnergyBar", "frames 30", "send SceneManager ClickEnergyBar", "frames 250");
		Player.EnergyPoint = 0f;
		Do("frames 100");
		Assert.True(Player.EnergyPoint >= 40f);
		// The attack potion sets _hasAttackBuff; the next tap takes 40 hit points, and 800 frames
		// later the buff is gone.
		Do("send SceneManager ClickAttackBar");
		Assert.True(Player._hasAttackBuff);
		EnemyController e = Enemies[0];
		float hp = e._hitPoint;
		Do("tap AttackButton");
		Assert.Equal(hp - 40f, e._hitPoint);
		Do("frames 800");
		Assert.False(Player._hasAttackBuff);
	}

	[Fact]
	public void PotionBuyPanelsTakeCoinsOrGemsOrOfferAPack()
	{
		Fight(2);
		// With 0 potions a click opens the buy panel and pauses; 2000 coins do not cover 10
		// potions, so purchaseTip shows and packcoin_one is offered, and the unpaid answer leaves
		// 0 potions and resumes play.
		PlayerPrefs.SetInt("HealthBar", 0);
		PlayerPrefs.SetInt("EnergyBar", 0);
		Scene.LoadIconInScene();
		Player.HitPoint = 500f;
		Player.EnergyPoint = 0f;
		Do("frames 1", "send SceneManager ClickBloodBar");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Scene.bloodPanelMgr.purchaseTip.activeSelf);
		Do("send SceneManager PurchaseBlood");
		Assert.Equal("packcoin_one", ZCStore.LastProduct);
		Assert.Equal("0", Text("bloodNum"));
		Assert.Equal(1f, Time.timeScale);

		// Energy potions are bought with gems: 5 of them for 40 gems, taking 50 down to 10.
		Do("send SceneManager ClickEnergyBar", "send SceneManager PurchaseEnergy");
		Assert.Equal("5", Text("energyNum"));
		Assert.Equal(10, Stone);
		Assert.Equal("10", Text("diamandValue"));

		// 4000 coins cover the 10 health potions, which take all 4000.
		ShopData.Instance.AddCoin(2000);
		Do("send SceneManager ClickBloodBar");
		Assert.False(Scene.bloodPanelMgr.purchaseTip.activeSelf);
		Do("send SceneManager PurchaseBlood");
		Assert.Equal("10", Text("bloodNum"));
		Assert.Equal(0, Coin);
	}

	[Fact]
	public void PauseMenuSettingsCameraPanelsAndLeaving()
	{
		Fight(2);
		// The settings panel pauses the game and moves into view at z 160.
		Do("send SceneManager ClickGameSet");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(new Vector3(0, 0, 160), Scene.GameSet.transform.localPosition);
		Do("send SceneManager ClickResume");
		Assert.Equal(1f, Time.timeScale);
		// ClickCamera leaves the field of view at 15 and saves it to fieldOfView.
		Do("send SceneManager ClickCamera");
		Assert.Equal(15f, Scene.sceneCamera.fieldOfView);
		Assert.Equal(15, PlayerPrefs.GetInt("fieldOfView"));
		Do("send SceneManager ClickCoinjiaBtn");
		Assert.Equal(new Vector3(0, 0, -140), Scene.buyCoinPanel.transform.localPosition);
		// The coin panel offers packcoin_two; unpaid, coins stay at 2000, and cancelling resumes
		// play.
		Do("send SceneManager PurchaseCoinsOne", "send SceneManager ClickCoinCancelBtn");
		Assert.Equal("packcoin_two", ZCStore.LastProduct);
		Assert.Equal(2000, Coin);
		Assert.Equal(1f, Time.timeScale);
		// In the exit dialog NO resumes play, and YES returns to the shop once a frame passes.
		Do("send SceneManager ClickGameSet", "send SceneManager ClickExit");
		Assert.True(Active("Exit"));
		Do("send SceneManager ClickNO");
		Assert.Equal(1f, Time.timeScale);
		Do("send SceneManager ClickYES", "frames 2");
		Assert.Equal("Shop", Application.loadedLevelName);
	}

	[Fact]
	public void DefeatRevivesWithGemsOrGivesUp()
	{
		Fight(2);
		// Zero hit points end the fight within 2 frames and log failLevel; the first revive costs
		// 2 gems (50 to 48), restores full hit points and counts 1 revive.
		Player.HitPoint = 0f;
		Do("frames 2");
		Assert.True(GameGlobal.isPlayerDied);
		Assert.Contains("failLevel 2", Umeng.Analytics.Sent);
		Assert.Equal("花费 2 宝石复活？", Text("description"));
		Do("tap BtnRevive");
		Assert.Null(GameObject.Find("Lose(Clone)"));
		Assert.Equal(48, Stone);
		Assert.Equal(Player.HitPointMax, Player.HitPoint);
		Assert.Equal(1, GameGlobal.REVIVE_NUM);
		Assert.Contains("event revive 2", Umeng.Analytics.Sent);

		int left;
		// Spending 46 more gems leaves 2, too few for the second revive, so BtnRevive offers
		// packgem_zero; unpaid, the lose screen stays and giving up returns to the shop's map tab.
		ShopData.Instance.ConsumeStone(46, out left, false);
		Player.HitPoint = 0f;
		Do("frames 2");
		Assert.Equal("宝石不足，花费 1 元购买 10 宝石", Text("purchaseTip"));
		Do("tap BtnRevive");
		Assert.Equal("packgem_zero", ZCStore.LastProduct);
		Assert.NotNull(GameObject.Find("Lose(Clone)"));
		Do("tap BtnGiveUp", "frames 2");
		Assert.Contains("event giveup 2", Umeng.Analytics.Sent);
		Assert.Equal("Shop", Application.loadedLevelName);
		Assert.True(Active("Panel5"));
	}
}
