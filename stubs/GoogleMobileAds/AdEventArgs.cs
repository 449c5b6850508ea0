// Stand-in for the Google Mobile Ads SDK: the arguments its events pass.
using System;

namespace GoogleMobileAds.Api {
	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message { get; set; }
	}

	public class Reward : EventArgs {
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	// Only named by GoogleMobileAds.Common.IAdLoaderClient; no native ads are loaded here.
	public class CustomNativeEventArgs : EventArgs {}
}
