/*
 * Silences all game audio on Awake by zeroing the global listener volume.
 */
using UnityEngine;

public class MuteListenerQuick : MonoBehaviour {
	void Awake(){
		AudioListener.volume = 0f;
	}
}
