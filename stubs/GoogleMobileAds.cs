// Ad service stand-in (GoogleMobileAds.Api): the ad types the game uses that src/GoogleMobileAds
// lacks. No ad is fetched or shown: a load succeeds at once, and showing an interstitial is logged
// and closes it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }

	public class InterstitialAd
	{
		private readonly string adUnitId;
		private bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		/// <summary>Releases the ad: it is no longer loaded and raises no more events.</summary>
		public void Destroy()
		{
			loaded = false;
			OnAdLoaded = null;
			OnAdFailedToLoad = null;
			OnAdClosed = null;
		}

		public void Show()
		{
			Debug.Log("Interstitial shown: " + adUnitId);
			loaded = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class RewardBasedVideoAd
	{
		public void LoadAd(AdRequest request, string adUnitId) { }
	}

	public class NativeExpressAdView { }
	public class BannerView { }
}
