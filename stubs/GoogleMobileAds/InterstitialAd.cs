// Stand-in for the Google Mobile Ads SDK: no network, no ads shown; a load finishes a frame later (OnAdLoaded),
// Show prints, raises OnAdOpening at once and the ad closes a frame later (OnAdClosed). Loads never fail and
// nobody clicks, so OnAdFailedToLoad and OnAdLeavingApplication are never raised.
using System;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class InterstitialAd {
		readonly string adUnitId;
		bool loaded, destroyed;

		#pragma warning disable CS0067
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
		#pragma warning restore CS0067

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request) {
			AdFrameDriver.Later(() => {
				if (destroyed) return;
				loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			});
		}

		public bool IsLoaded() { return loaded && !destroyed; }

		public void Show() {
			if (!IsLoaded()) { Debug.Log("Ad: interstitial " + adUnitId + " is not loaded, nothing shown"); return; }
			loaded = false;
			Debug.Log("Ad: showing interstitial " + adUnitId);
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			AdFrameDriver.Later(() => { if (!destroyed) OnAdClosed?.Invoke(this, EventArgs.Empty); });
		}

		public void Destroy() { destroyed = true; loaded = false; }
	}
}
