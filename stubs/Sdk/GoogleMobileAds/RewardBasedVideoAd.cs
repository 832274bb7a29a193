// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): the rewarded video ad only.
// No ads are fetched. Calls are recorded and the ad's events are raised on a later frame
// (Host.Later), never inside the call. A load succeeds unless the host set LoadError; a shown
// video grants a reward only when a test calls Reward itself, and closes when a test calls Close.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd s_instance;

		public static RewardBasedVideoAd Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new RewardBasedVideoAd();
				}
				return s_instance;
			}
		}

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		bool m_loaded;
		bool m_showing;

		// Host side: the ad unit ids asked for, in order; a load error to report instead of a fill.
		public readonly List<string> Requests = new List<string>();
		public string LoadError;

		// Host side: a fresh ad with no listeners (Host.Reset does not know the SDKs).
		public static void Reset()
		{
			s_instance = null;
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			Requests.Add(adUnitId);
			string error = LoadError;
			Host.Later(() =>
			{
				if (error != null)
				{
					if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = error });
					return;
				}
				m_loaded = true;
				if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
			});
		}

		public bool IsLoaded()
		{
			return m_loaded;
		}

		public void Show()
		{
			if (!m_loaded || m_showing)
			{
				return;
			}
			m_loaded = false;
			m_showing = true;
			Host.Later(() =>
			{
				if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
				if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
			});
		}

		// Host side, a test's own calls: the player watched the video to its end (the reward);
		// the player closed the video; the player left the app through the ad.
		public void Reward(string type, double amount)
		{
			if (!m_showing)
			{
				return;
			}
			Host.Later(() =>
			{
				if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = type, Amount = amount });
			});
		}

		public void Close()
		{
			if (!m_showing)
			{
				return;
			}
			m_showing = false;
			Host.Later(() =>
			{
				if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
			});
		}
	}
}
