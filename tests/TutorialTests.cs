/*
 * Plays through the tutorial and checks that each tutorial window opens at its trigger and unlocks
 * skill pads in order, that the level-up window pauses time until it is closed, and that each
 * window shows only once. AttackUntil reaches each stage by tapping attack.
 */
using System;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
	static PlayerLogicManager Player { get { return PlayerLogicManager.Instance(); } }

	/// <summary>
	/// Taps attack up to 300 times, 25 frames apart, and fails the test if the condition still does
	/// not hold.
	/// </summary>
	static void AttackUntil(Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++) Do("tap AttackButton", "frames 25");
		Assert.True(done());
	}

	[Fact]
	public void FirstFightOpensThePadStepByStepAndEachWindowShowsOnce()
	{
		Fight(1);
		Assert.False(Active("skillpad11"));
		Assert.False(Active("skillPad_gun"));

		AttackUntil(() => Player.level == 2);
		Do("frames 100");
		Assert.True(Active("WhenPlayerUpgrade2Level"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active("skillpad11"));
		Assert.False(Active("skillpad31"));
		Do("tap CloseWhenPlayerUpgrade2Level");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialWhenPlayerUpgrade2Level"));

		AttackUntil(() => Active("WhenFirstBossFound"));
		Assert.True(Active("skillpad51"));
		Assert.False(Active("skillpad31"));
		Do("tap CloseWhenFirstBossFound");

		AttackUntil(() => Active("WhenFirstBossShield"));
		Assert.True(Active("skillpad31"));
		Assert.True(UnityEngine.Object.FindObjectOfType<EnemyController>().IsShielded);
		Do("tap CloseWhenFirstBossShield");

		Player.HitPoint = 300f;
		Assert.True(Active("WhenFirstPlayerDieBefore"));
		Do("tap CloseWhenFirstPlayerDieBefore");
		// Healing and then dropping again checks that the closed warning does not reopen.
		Player.HitPoint = 1000f;
		Player.HitPoint = 200f;
		Assert.False(Active("WhenFirstPlayerDieBefore"));

		// Unlocked pads and closed warnings persist across a reload.
		Do("load HunterSpace");
		Assert.True(Active("skillpad31"));
		Player.HitPoint = 300f;
		Assert.False(Active("WhenFirstPlayerDieBefore"));
	}

	[Fact]
	public void ShopHintsShowOnceEach()
	{
		Do("tap BtnGuns", "tap BtnCrystal");
		Assert.True(Active("FirstAccessory"));
		// Revisiting a tab must not reopen its hint.
		Do("tap BtnGuns");
		Assert.False(Active("FirstGun"));
		Do("tap Tab3");
		Assert.True(Active("FirstSkill"));
		Do("tap Tab3");
		Assert.False(Active("FirstSkill"));
	}
}
