using UnityEngine;

/// <summary>
/// Joins the game to the HeGame channel SDK: its music setting and the end of the game.
/// </summary>
public class HeGameHandler : MonoBehaviour
{
	public static HeGameHandler Instance;
	/// <summary>
	/// Set by the channel build only.
	/// </summary>
	public static bool isHeGameMode = false;

	public static bool isBackgroundMusicOn
	{
		get { return HeGameSDK.IsMusicEnabled(); }
	}

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void GameExit()
	{
		HeGameSDK.Exit();
	}
}
