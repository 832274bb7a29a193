// Stand-in for the TalkingData Game Analytics SDK (global class TalkingDataGA): records the
// session start; nothing is sent anywhere.
public static class TalkingDataGA
{
	// Host side: the app id and channel of the session started, null before OnStart.
	public static string AppId { get; private set; }
	public static string ChannelId { get; private set; }

	public static void OnStart(string appId, string channelId)
	{
		AppId = appId;
		ChannelId = channelId;
	}

	public static void Reset()
	{
		AppId = null;
		ChannelId = null;
	}
}
