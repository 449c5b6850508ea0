/*
 * Menu button handlers that forward to UI, social and purchase code. In Start, a stored AdsRemoved
 * flag hides the remove-ads button and shows leaderboards; otherwise both keep their scene state.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MainMenuButtons : MonoBehaviour {

	public GameObject removeAds;
	public GameObject leaderboards;

	private void Start () {
		if(ObscuredPrefs.GetBool("AdsRemoved")){
			removeAds.SetActive(false);
			leaderboards.SetActive(true);
		}
	}

	public void ButtonCheckpoint(){
		UIController.GetInstance().ShowCheckpoint();
	}

	public void ButtonOptions(){
		UIController.GetInstance().ShowOptions();
	}

	public void ButtonLeaderboards(){
		SocialImpl.GetInstance().ShowLeaderboard();
	}

	public void ButtonAchievements(){
		SocialImpl.GetInstance().ShowAchievements();
	}

	/// <summary>
	/// The loading canvas is shown before the purchase starts, and an empty string is passed as the
	/// second argument.
	/// </summary>
	public void ButtonRemoveAds(){
		UIController.GetInstance().ShowLoadingIAPCanvas();
		Unibiller.initiatePurchase("com.ixbedor.cosmo.removeads",string.Empty);
	}

	public void ButtonSkins(){
		UIController.GetInstance().ShowSkins();
	}
}
