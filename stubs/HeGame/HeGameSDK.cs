// A stand-in for the HeGame channel SDK (not the SDK): it holds the channel's background-music
// setting and is told when the game ends.
using UnityEngine;

public static class HeGameSDK
{
	public static bool MusicEnabled = true;
	public static bool Exited { get; private set; }

	public static bool IsMusicEnabled() { return MusicEnabled; }

	public static void Exit()
	{
		Exited = true;
		Debug.Log("HeGame: exit");
	}
}
