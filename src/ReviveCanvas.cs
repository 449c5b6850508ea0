/*
 * Runs the revive popup's countdown. OnEnable restarts the timer and shows either the free revive
 * panel or the video revive panel, depending on the AdsRemoved pref. Update drains the fill bar
 * over waitTime seconds, and when time runs out GameOver ends the game. Choosing to revive pauses
 * the countdown through stopTime, and ResumeTime restarts it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviveCanvas : MonoBehaviour {

	public static ReviveCanvas instance;
	public GameObject defaultPopUp;
	public GameObject error;
	public float waitTime = 5f;
	private float waitTimer;

	public Image filledBar;

	public Button watchVideoButton;

	public GameObject reviveForVideo;
	public GameObject reviveForFree;

	public Image adIcon;
	public Sprite adVideoSprite;
	public Sprite adGameSprite;


	bool stopTime;

	void Awake(){
		instance = this;
	}

	void OnEnable(){
		stopTime = false;
		waitTimer = 0f;

		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool ("AdsRemoved", false)) {
			reviveForVideo.SetActive (false);
			reviveForFree.SetActive (true);
		} else {
			reviveForVideo.SetActive (true);
			reviveForFree.SetActive (false);
			UpdateAdIcon ();
		}

	}



	void Update () {

		if (!stopTime){
			UpdateFillBar();
		}
	}

	private void UpdateFillBar(){
		waitTimer += Time.deltaTime;
		// The bar shows the fraction of time left, so with waitTime 5 and 2 s elapsed it shows
		// 0.6.
		filledBar.fillAmount = (waitTime - waitTimer) / waitTime;
		if (waitTimer >= waitTime){
			// GameOver sets stopTime, which keeps this from firing again.
			GameOver();
		}
	}


	#region Main PopUp
	public void Revive(){
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool ("AdsRemoved", false)) {
			ReviveFree ();	
		} else {
			ReviveVideo ();
		}
	}

	private void UpdateAdIcon(){
		// The video sprite is set whatever the ad type.
		adIcon.sprite = adVideoSprite;
	}

	private void ReviveVideo(){
		if (AdsController.GetInstance ().IsRewardedVideoAvailable ()) {
			// The countdown waits for the video; its reward revives (AdsController.RewardPlayer).
			stopTime = true;
			AdsController.GetInstance ().ShowRewardedVideoRevive ();
		} else {
			// The error panel replaces the popup, and the countdown keeps running.
			ShowError();
		}



	}

	private void ReviveFree(){
		stopTime = true;
		ReviveController.GetInstance ().Revive ();
	}



	public void GameOver(){
		stopTime = true;
		UIController.GetInstance ().HideRevive ();
		GameController.GetInstance ().GameOver ();
	}

	public void ResumeTime(){
		stopTime = false;
	}

	#endregion


	void ShowError(){
		error.SetActive(true);
		defaultPopUp.SetActive(false);
	}


	public static ReviveCanvas GetInstance(){
		return instance;
	}
}
