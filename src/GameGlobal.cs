using UnityEngine;

/// <summary>
/// State shared between the shop and the fight, and the moves between the two scenes.
/// </summary>
public static class GameGlobal
{
	public static int REVIVE_NUM = 0;
	public static bool isPlayerDied = false;
	public static string currentSceneName = string.Empty;
	public static bool isVictory = false;
	public static int currentGate = 0;

	/// <summary>
	/// True until the shop has been opened once (ClickOnMe.Start saves "FirstOpen").
	/// </summary>
	public static bool IsFirstOpen()
	{
		return !PlayerPrefs.HasKey("FirstOpen");
	}

	public static void GoFight()
	{
		Application.LoadLevel("HunterSpace");
	}

	public static void ReturnShop()
	{
		Application.LoadLevel("Shop");
	}

	/// <summary>
	/// Back to the shop's level list.
	/// </summary>
	public static void ReturnGate()
	{
		PlayerPrefs.SetInt("GoShop", 3);
		Application.LoadLevel("Shop");
	}
}
