/*
 * Shows the sound-on sprite only when the saved volume is exactly 1, and refreshes each time the
 * icon is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteIcon : MonoBehaviour {
	public Sprite soundOnSprite;
	public Sprite soundOffSprite;
	public Image icon;

	void OnEnable () {
		SwitchSoundIcon ();
	}

	public void SwitchSoundIcon(){
		if (PlayerPrefs.GetFloat ("volume") == 1f) {
			icon.sprite = soundOnSprite;
		} else {
			icon.sprite = soundOffSprite;
		}
	}

}
