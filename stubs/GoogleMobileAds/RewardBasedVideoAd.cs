// Stand-in for the Google Mobile Ads SDK: no network, no ads shown; a load finishes a frame later (OnAdLoaded),
// Show prints, raises OnAdOpening and OnAdStarted at once, and the video ends a frame later (OnAdRewarded with
// one unit, then OnAdClosed). Loads never fail and nobody clicks, so OnAdFailedToLoad and OnAdLeavingApplication
// are never raised.
using System;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class RewardBasedVideoAd {
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

		string adUnitId;
		bool loaded;

		#pragma warning disable CS0067
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
		#pragma warning restore CS0067

		RewardBasedVideoAd() {}

		public void LoadAd(AdRequest request, string adUnitId) {
			this.adUnitId = adUnitId;
			AdFrameDriver.Later(() => {
				loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			});
		}

		public bool IsLoaded() { return loaded; }

		public void Show() {
			if (!loaded) { Debug.Log("Ad: rewarded video is not loaded, nothing shown"); return; }
			loaded = false;
			Debug.Log("Ad: showing rewarded video " + adUnitId);
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			AdFrameDriver.Later(() => {
				OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
				OnAdClosed?.Invoke(this, EventArgs.Empty);
			});
		}
	}
}
