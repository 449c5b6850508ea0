// Stand-in for the AppOnboard ad SDK: no network, no presentation is ever ready, so AdsController falls back to AdMob.
using UnityEngine;

public class AppOnboard {
	public static AppOnboard Instance { get; } = new AppOnboard();

	AppOnboard() {}

	public void InitWithZoneIds(string[] zoneIds) {
		Debug.Log("AppOnboard: zones " + string.Join(", ", zoneIds) + " (stand-in: no presentations)");
	}

	public bool ShouldShowPresentationForZoneId(string zoneId) { return false; }

	public void ShowPresentationForZoneId(string zoneId) {
		Debug.Log("AppOnboard: no presentation available for zone " + zoneId);
	}
}
