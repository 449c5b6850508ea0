using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdsAdmob : MonoBehaviour {

	private static string outputMessage = string.Empty;
	private static AdsAdmob _instance;

	private BannerView bannerView;
	private RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;

	private float deltaTime;
	private bool isLoadingBanner;
	private bool isLoadingVideo;

	public static AdsAdmob Instance
	{
		get
		{
			// Lazy lookup: uses a scene instance if present, otherwise creates a new GameObject.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(AdsAdmob)) as AdsAdmob;
				
				if (_instance == null)
				{
					_instance = new GameObject("AdsAdmob").AddComponent<AdsAdmob>();
				}
			}
			return _instance;
		}
	}
	
	public static string OutputMessage
	{
		set { outputMessage = value; }
	}
	
	
	public void Start(){

		// The rewarded-video object is shared, so handlers are added here and removed in
		// OnDestroy, keeping one set per component.
		// RewardBasedVideoAd is a singleton, so handlers should only be registered once.
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

		if(!rewardBasedVideo.IsLoaded()){
			RequestRewardBasedVideo();
		}
	}

	void OnDestroy()
	{
		rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;

		if(bannerView != null){
			bannerView.Destroy();
		}

		// Clearing the reference lets the next Instance access find or create a fresh component.
		_instance = null;
	}

	public void Update () {
		// Exponential smoothing keeps 10% of each new frame time.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	private AdRequest CreateAdRequest(){
		return new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)
				.AddTestDevice("YOUR_TEST_DEVICE_ID")
				.Build();
	}

	public void DestroyBanner(){
		if(bannerView != null){
			bannerView.Destroy();
		}
		bannerView = null;
		isLoadingBanner = false;
	}

	public void RequestBanner(){
		// Any earlier banner is destroyed first so only one banner view exists at a time.
		DestroyBanner();
		string bannerId = "YOUR_ADMOB_BANNER_UNIT_ID";
		
		bannerView = new BannerView(bannerId, AdSize.SmartBanner, AdPosition.Bottom);
		
		// Called when an ad request has successfully loaded.
		bannerView.OnAdLoaded += HandleAdLoaded;
		// Called when an ad request failed to load.
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		// HandleAdOpened is attached to OnAdLoaded, so it runs when a banner loads.
		bannerView.OnAdLoaded += HandleAdOpened;
		// Called when the user returned from the app after an ad click.
		bannerView.OnAdClosed += HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
		
		// The earlier banner's load, if any, went with it, so the new banner loads.
		if(!isLoadingBanner){
			bannerView.LoadAd(CreateAdRequest());
			isLoadingBanner = true;
		}
	}

	public void RequestInterstitial(){
		AdsAdmobInterstitials.Instance.RequestInterstitial();
	}

	public void RequestRewardBasedVideo(){
		string adUnitId = "YOUR_ADMOB_REWARDED_VIDEO_UNIT_ID";
		// Requests are ignored while a load is pending or an ad is already loaded; the loaded and
		// failed handlers clear the flag.
		if(!isLoadingVideo && !rewardBasedVideo.IsLoaded()){
			rewardBasedVideo.LoadAd(CreateAdRequest(), adUnitId);
			isLoadingVideo = true;
		}
	}
	
	public void ShowBanner(){
		if(bannerView != null){
			bannerView.Show();
		}
	}

	public void HideAdmob(){
		if(bannerView != null){
			bannerView.Hide();
		}
	}

	public void ShowInterstitial(){
		AdsAdmobInterstitials.Instance.ShowInterstitial();
	}

	public bool IsVideoAvalible(){
		if(rewardBasedVideo != null && rewardBasedVideo.IsLoaded()){
			return true;
		}
		return false;
	}

	public void ShowVideo(){
		if (this.rewardBasedVideo != null && this.rewardBasedVideo.IsLoaded()) {
			this.rewardBasedVideo.Show();
		} else {
			MonoBehaviour.print("Reward based video ad is not ready yet");
		}
	}

	private void PauseGame(){
		// Audio is muted and game time frozen during the ad.
		AudioListener.volume = 0;
		Time.timeScale = 0f;
	}

	private void UnpauseGame(){
		// Restores the stored volume; if "volume" was never saved, GetFloat returns 0 and audio
		// stays muted.
		AudioListener.volume = PlayerPrefs.GetFloat ("volume");
		Time.timeScale = 1f;
	}

	// Called when an ad request has successfully loaded.
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		isLoadingBanner = false;
	}
	
	// Called when an ad request failed to load.
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
		isLoadingBanner = false;
	}
	
	public void HandleAdOpened(object sender, EventArgs args)
	{
		
	}
	
	// Called when the user returned from the app after an ad click.
	public void HandleAdClosed(object sender, EventArgs args)
	{
		
	}
	
	// Called when the ad click caused the user to leave the application.
	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		
	}

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		isLoadingVideo = false;
	}
	
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
		isLoadingVideo = false;
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{

	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		PauseGame();
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		UnpauseGame();
		AdsController.GetInstance ().HandleVideoClosed ();
		// A fresh video is requested after each close so another is ready for the next offer.
		RequestRewardBasedVideo();
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		AdsController.GetInstance ().HandleVideoRewarded ();
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{

	}
}
