using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdsAdmobInterstitials : MonoBehaviour {

	private static AdsAdmobInterstitials _instance;

	private InterstitialAd interstitial;

	private bool isLoadingInterstitial;

	public static AdsAdmobInterstitials Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(AdsAdmobInterstitials)) as AdsAdmobInterstitials;
				
				if (_instance == null)
				{
					_instance = new GameObject("AdsAdmobInterstitials").AddComponent<AdsAdmobInterstitials>();
				}
			}
			return _instance;
		}
	}

	private void Start () {
		// Kept across scene loads so the loaded interstitial is not lost.
		DontDestroyOnLoad(gameObject);
	}

	private AdRequest CreateAdRequest(){
		return new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)
				.AddTestDevice("YOUR_TEST_DEVICE_ID")
				.Build();
	}

	public void RequestInterstitial(){

		// Only one interstitial exists at a time; a new one is created after close or failed load
		// clears this field.
		if(interstitial != null){
			return;
		}

		string interstitialId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
		interstitial = new InterstitialAd(interstitialId);
		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when an ad is shown.
		interstitial.OnAdOpening += HandleInterstitialOpened;
		// Called when the ad is closed.
		interstitial.OnAdClosed += HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
		
		if(!isLoadingInterstitial){
			interstitial.LoadAd(CreateAdRequest());
			isLoadingInterstitial = true;
		}
	}

	public void ShowInterstitial(){
		if(interstitial != null && interstitial.IsLoaded()){
			interstitial.Show();
		}
	}

	public bool IsInterstitialReady(){
		if(interstitial != null && interstitial.IsLoaded()){
			return true;
		}
		return false;
	}
	
	private void PauseGame(){
		AudioListener.volume = 0;
		Time.timeScale = 0f;
	}
	
	private void UnpauseGame(){
		AudioListener.volume = PlayerPrefs.GetFloat ("volume");
		Time.timeScale = 1f;
	}
	
	// Called when an ad request has successfully loaded.
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		isLoadingInterstitial = false;
	}
	
	// Called when an ad request failed to load.
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
		isLoadingInterstitial = false;

		// After a failed load the ad is removed and the field cleared, so RequestInterstitial can
		// build a new one.
		if(interstitial != null){
			interstitial.OnAdLoaded -= HandleInterstitialLoaded;
			interstitial.OnAdFailedToLoad -= HandleInterstitialFailedToLoad;
			interstitial.OnAdOpening -= HandleInterstitialOpened;
			interstitial.OnAdClosed -= HandleInterstitialClosed;
			interstitial.OnAdLeavingApplication -= HandleInterstitialLeftApplication;
			interstitial.Destroy();
			interstitial = null;
			Debug.Log("destroyed interstitial");
		}
	}
	
	// Called when an ad is shown.
	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		PauseGame();
	}
	
	// Called when the ad is closed.
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		// Interstitials show once; after closing, the ad is removed and the field cleared before
		// time and audio resume.
		if(interstitial != null){
			interstitial.OnAdLoaded -= HandleInterstitialLoaded;
			interstitial.OnAdFailedToLoad -= HandleInterstitialFailedToLoad;
			interstitial.OnAdOpening -= HandleInterstitialOpened;
			interstitial.OnAdClosed -= HandleInterstitialClosed;
			interstitial.OnAdLeavingApplication -= HandleInterstitialLeftApplication;
			interstitial.Destroy();
			interstitial = null;
			Debug.Log("destroyed interstitial");
		}
		UnpauseGame();
	}
	
	// Called when the ad click caused the user to leave the application.
	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		
	}
}
