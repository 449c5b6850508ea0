/*
 * Decides when ads appear and what a rewarded video pays out, keeping its counters in
 * ObscuredPrefs so they survive restarts. HandleInterstiails and ShouldShowVideo each count one
 * game and fire only when the count reaches a freshly rolled threshold and an ad is ready. The
 * ShowRewardedVideo methods store the payout in videoReward before showing an AppOnboard
 * presentation, or else an AdMob video. HandleVideoRewarded then spends that payout, or
 * HandleVideoClosed drops it.
 */
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System;

public class AdsController : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake; later copies destroy their GameObject.
	/// </summary>
	public static AdsController instance;

	const int COIN_REWARD_AMOUNT = 40;
	const int INTERSTITIAL_EVERY_GAMES_MIN = 5;
	const int INTERSTITIAL_EVERY_GAMES_MAX = 6;

	const int REWARDED_EVERY_GAMES_MIN = 4;
	const int REWARDED_EVERY_GAMES_MAX = 8;
	const float GAME_OVER_AD_DELAY = 1f;
	static bool isNextVideoMNectar = true;	//flips between requests to mnecter and admob video ads

	const string APP_ONBOARD_ZONE_ID = "27";

	Action videoReward;	// what the rewarded video being shown gives when it is watched to its end

	void Awake () {
		if (instance == null) {
			instance = this;
		} else {
			Destroy (gameObject);
		}
		DontDestroyOnLoad (this);
	}

	void Start(){
        string[] zoneIdArray = new string[]{ APP_ONBOARD_ZONE_ID };
		AppOnboard.Instance.InitWithZoneIds(zoneIdArray);
	}

	void RandomInterstitial(int index){
	}

	public int GetCoinReward(){
		return COIN_REWARD_AMOUNT;
	}

	/// <summary>
	/// The threshold is rolled again on every call, from 4 to 8 inclusive, since Range's int max is
	/// exclusive (hence the +1). A count of 3 never passes and 8 or more always does. The counter
	/// resets only on true, so it keeps growing while no video is ready.
	/// </summary>
	public bool ShouldShowVideo(){
		int nextVideoCounter = UnityEngine.Random.Range (REWARDED_EVERY_GAMES_MIN, REWARDED_EVERY_GAMES_MAX + 1);
		ObscuredPrefs.SetInt ("GamesSinceVideo", ObscuredPrefs.GetInt ("GamesSinceVideo") + 1);
		if (ObscuredPrefs.GetInt ("GamesSinceVideo") >= nextVideoCounter && IsRewardedVideoAvailable ()){	//is video ready?
			ObscuredPrefs.SetInt ("GamesSinceVideo", 0);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Skipped entirely, counter included, once AdsRemoved is set. The threshold is 5 or 6, so the
	/// first call (count 1) never shows an ad. Invoke calls DelayedInterstitial by name after
	/// GAME_OVER_AD_DELAY seconds.
	/// </summary>
	public void HandleInterstiails(){
		if (!ObscuredPrefs.GetBool ("AdsRemoved")) {
			int nextInsterstitialCounter = UnityEngine.Random.Range (INTERSTITIAL_EVERY_GAMES_MIN, INTERSTITIAL_EVERY_GAMES_MAX + 1);
			ObscuredPrefs.SetInt ("GamesSinceInterstitial", ObscuredPrefs.GetInt ("GamesSinceInterstitial") + 1);
			if (ObscuredPrefs.GetInt ("GamesSinceInterstitial") >= nextInsterstitialCounter && InterstitialIsReady()) {	//NO SHOW ON FIRST GAME
				ObscuredPrefs.SetInt ("GamesSinceInterstitial", 0);
				Invoke ("DelayedInterstitial", GAME_OVER_AD_DELAY);
			} else if (!InterstitialIsReady ()){
				Debug.Log ("wanted to show interstitial but wasn't ready yet");
			} else {
				Debug.Log ("no interstitial");
			}
		}
	}

	void DelayedInterstitial(){
		ShowInterstitialAd ();
	}

	public void RewardedVideoError(){
		Debug.Log ("error initiating rewarded video");
		ReviveCanvas.GetInstance ().ResumeTime ();
	}

	public bool IsRewardedVideoAvailable(){
		bool value = false;
		if(AppOnboard.Instance.ShouldShowPresentationForZoneId(APP_ONBOARD_ZONE_ID)){
			value = true;
		}else if(AdsAdmob.Instance.IsVideoAvalible()){
			value = true;
		}else{
			value = false;
		}

		return value;
	}

	public void ShowRewardedVideoRevive(){
		videoReward = RewardPlayer;
		ShowRewardedVideo();
	}

	public void ShowRewardedVideoCoins(){
		videoReward = () => ObscuredPrefs.SetInt ("coins", ObscuredPrefs.GetInt ("coins") + GetCoinReward ());
		ShowRewardedVideo ();
	}

	public void ShowRewardedVideoCheckpoint(){
		videoReward = CheckpointUI.GetInstance ().StartRun;
		ShowRewardedVideo ();
	}

	/// <summary>
	/// Clearing after the call means a repeated rewarded callback grants nothing more.
	/// </summary>
	public void HandleVideoRewarded(){
		if (videoReward != null) {
			videoReward ();
			videoReward = null;
		}
	}

	public void HandleVideoClosed(){
		// Closed before its reward, a revive's video was not watched: the revive countdown goes on.
		if (videoReward == (Action)RewardPlayer) {
			RewardedVideoError ();
		}
		videoReward = null;
	}

	void ShowRewardedVideo(){
		if (!ObscuredPrefs.GetBool ("AdsRemoved")) {
			if (AppOnboard.Instance.ShouldShowPresentationForZoneId (APP_ONBOARD_ZONE_ID)) {
				AppOnboard.Instance.ShowPresentationForZoneId (APP_ONBOARD_ZONE_ID);
			} else {
				AdsAdmob.Instance.ShowVideo ();
			}
		}
	}

	bool InterstitialIsReady(){
		return AdsAdmobInterstitials.Instance.IsInterstitialReady();
	}

	void ShowInterstitialAd(){
		AdsAdmob.Instance.ShowInterstitial ();
	}

	public void ShowBannerAd(){
		if (!ObscuredPrefs.GetBool ("AdsRemoved")) {
			AdsAdmob.Instance.RequestBanner ();
			AdsAdmob.Instance.ShowBanner ();
		}
	}

	public void HideBannerAd(){
		AdsAdmob.Instance.HideAdmob ();
	}

	public void RequestInterstitial(){
		AdsAdmob.Instance.RequestInterstitial ();
	}

	public void RequestRewardBasedVideo(){
		AdsAdmob.Instance.RequestRewardBasedVideo ();
	}

	public void RewardPlayer(){
		ObscuredPrefs.SetInt ("VideosWatched", ObscuredPrefs.GetInt ("VideosWatched") + 1);
		ReviveController.GetInstance ().Revive ();
	}

	/// <summary>
	/// isNextVideoMNectar is static and starts true. With flip true it toggles before returning, so
	/// successive calls give false, true, false. Pass false to read it unchanged.
	/// </summary>
	public bool IsNextAdIsMNectar(bool flip = true){
		if (flip) {	//flip value
			isNextVideoMNectar = !isNextVideoMNectar;
		}
		return isNextVideoMNectar;
	}

	public static AdsController GetInstance(){
		return instance;
        
	}
}
