using UnityEngine;
using UnityEngine.UI;

public class OptionsController : MonoBehaviour {

	public Image recordIcon;
	public Sprite recordSprite;
	public Sprite stopSprite;

	public GameObject languageMenu;

	public GameObject[] iosOnlyButtons;

	void Awake() {
		#if UNITY_ANDROID
		for (int i = 0; i < iosOnlyButtons.Length; i++){
			iosOnlyButtons[i].SetActive(false);
		}
		#endif
	}

	public void Close(){
		UIController.GetInstance().HideOptions();
	}

	public void OptionSound(){
		SoundController.GetInstance().Mute();
	}

	public void OptionOtherGames(){
		Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.ixbedor.cosmo&showAll=1");
	}

	public void OptionCredits(){
		Application.OpenURL("http://www.ixbedor.com/");
	}

	public void OptionRestore(){
		Unibiller.restoreTransactions();
	}


	public void OpenLanguageMenu(){
		languageMenu.SetActive(true);
	}


	public void CloseLanguageMenu(){
		languageMenu.SetActive(false);
	}


}
