// Stand-in for the Google Mobile Ads SDK: no network, no ads shown; a banner's load finishes a frame later
// (OnAdLoaded), Show and Hide only print. Nobody clicks it, so the other events are never raised.
using System;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class BannerView {
		readonly string adUnitId;
		bool showing, destroyed;

		#pragma warning disable CS0067
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
		#pragma warning restore CS0067

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request) {
			AdFrameDriver.Later(() => { if (!destroyed) OnAdLoaded?.Invoke(this, EventArgs.Empty); });
		}

		public void Show() {
			if (destroyed || showing) return;
			showing = true;
			Debug.Log("Ad: showing banner " + adUnitId);
		}

		public void Hide() {
			if (!showing) return;
			showing = false;
			Debug.Log("Ad: hiding banner " + adUnitId);
		}

		public void Destroy() { destroyed = true; showing = false; }
	}
}
