// Stand-in for Unity Ads (UnityEngine.Advertisements): initialise, ask readiness, show a
// placement. No ads are fetched: a placement is ready once initialised, a shown video plays until
// a test ends it with Finish, and the result reaches the caller's callback on a later frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static ShowOptions s_playing;

		// Host side: the game id given to Initialize and the placements shown, in order.
		public static string GameId { get; private set; }
		public static readonly List<string> Shown = new List<string>();

		public static bool isInitialized { get; private set; }
		public static bool isShowing { get { return s_playing != null; } }

		public static void Initialize(string gameId, bool testMode)
		{
			GameId = gameId;
			isInitialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return isInitialized && !isShowing;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Shown.Add(placementId);
			if (!IsReady(placementId))
			{
				Host.Later(() => { if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Failed); });
				return;
			}
			s_playing = showOptions ?? new ShowOptions();
		}

		// Host side, a test's own call: the playing video ends with this result.
		public static void Finish(ShowResult result)
		{
			ShowOptions options = s_playing;
			if (options == null)
			{
				return;
			}
			s_playing = null;
			Host.Later(() => { if (options.resultCallback != null) options.resultCallback(result); });
		}

		// Host side: not initialised, nothing playing or shown.
		public static void Reset()
		{
			s_playing = null;
			GameId = null;
			isInitialized = false;
			Shown.Clear();
		}
	}
}
