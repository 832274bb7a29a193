// Stand-in for the AppsFlyer Unity plugin (global class AppsFlyer): keeps the key and app id it
// is given and records every tracked event; nothing is sent anywhere.
using System.Collections.Generic;

public static class AppsFlyer
{
	public static string DevKey { get; private set; }
	public static string AppId { get; private set; }
	public static int Launches { get; private set; }

	// Host side: the events tracked, in order (name and values).
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void setAppsFlyerKey(string key)
	{
		DevKey = key;
	}

	public static void setAppID(string appId)
	{
		AppId = appId;
	}

	public static void trackAppLaunch()
	{
		Launches++;
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, new Dictionary<string, string>(eventValues)));
	}

	// Host side: nothing set or tracked.
	public static void Reset()
	{
		DevKey = null;
		AppId = null;
		Launches = 0;
		Events.Clear();
	}
}
