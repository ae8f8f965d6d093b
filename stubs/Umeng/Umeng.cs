// A stand-in for the Umeng analytics SDK (not Umeng): it keeps every event it is sent, in order,
// and logs it; it reaches no server, so it has no online config parameters.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
	public static class Analytics
	{
		/// <summary>Every call received, as "name arg arg…".</summary>
		public static readonly List<string> Sent = new List<string>();

		internal static void Keep(string line)
		{
			Sent.Add(line);
			Debug.Log("Umeng: " + line);
		}

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Keep("start " + appKey + " " + channelId); }
		public static string GetConfigParamForKey(string key) { return string.Empty; }
		public static void Event(string eventId) { Keep("event " + eventId); }
		public static void Event(string eventId, string label) { Keep("event " + eventId + " " + label); }
	}

	public static class GA
	{
		public enum PaySource { AppStore }
		public static void StartLevel(string level) { Analytics.Keep("startLevel " + level); }
		public static void FinishLevel(string level) { Analytics.Keep("finishLevel " + level); }
		public static void FailLevel(string level) { Analytics.Keep("failLevel " + level); }
		public static void Pay(double money, PaySource source, string item, int amount, double price)
		{
			Analytics.Keep("pay " + money + " " + source + " " + item + " " + amount + " " + price);
		}
	}
}
