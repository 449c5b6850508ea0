// Stand-in for the Google Mobile Ads SDK: requests carry nothing, since no network is asked.
namespace GoogleMobileAds.Api {
	public class AdRequest {
		public const string TestDeviceSimulator = "SIMULATOR";

		AdRequest() {}

		public class Builder {
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();

		AdSize() {}
	}
}
