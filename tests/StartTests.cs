/*
 * Checks that the game starts in the Shop with 2000 coins and the weapon list open, and that
 * loading HunterSpace is refused before a floor is chosen.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void ShopSceneLoadsAndRuns()
	{
		Do("frames 50");
		Assert.Equal("Shop", Application.loadedLevelName);
		Assert.Equal("2000", Text("LblCoin"));
		Assert.True(Active("ListWeapons"));
		Assert.Equal("choose a floor in the shop's level list first", Do("load HunterSpace"));
		Assert.Equal("Shop", Application.loadedLevelName);
	}
}
