/*
 * Sets the localization language if that name is known, then refreshes the score marks either way;
 * it can also close its own panel.
 */
using UnityEngine;
using I2.Loc;

public class LanguageMenu : MonoBehaviour {

	public void CloseLanguageMenu(){
		gameObject.SetActive(false);
	}

	public void SelectLanguage(string language){
		if (LocalizationManager.HasLanguage(language))
		{
			LocalizationManager.CurrentLanguage = language;
		}

		ScoreMarks.GetInstance().SetMarks();
	}
}
