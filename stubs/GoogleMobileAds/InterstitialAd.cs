// Stand-in for Google Mobile Ads' GoogleMobileAds.Api.InterstitialAd. Ads are not rebuilt: LoadAd loads at once
// (OnAdLoaded), Show prints the ad and closes it at once (OnAdClosed), so the game's reload cycle runs.
using System;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			Console.WriteLine("[ads] interstitial loaded");
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		// Releases the native ad: it can no longer be shown.
		public void Destroy()
		{
			loaded = false;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			loaded = false;
			Console.WriteLine("[ads] interstitial shown");
			Console.WriteLine("[ads] interstitial closed");
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
}
