// The example: the game on the Unity stand-in, driven by commands on standard input.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		PlayerPrefs.FilePath = "game.prefs";
		Host.Start();
		Console.WriteLine("Shop open. Commands: load, tap, press, release, send, frames, key, move, mouse, mouseup, show, prefs, quit");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			try
			{
				string output = Host.Do(line);
				if (output != "") Console.WriteLine(output);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("cannot read: " + line);
			}
		}
		PlayerPrefs.Save();
	}
}
