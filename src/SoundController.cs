/*
 * Plays each game sound as a one-shot on the object's AudioSource and keeps a global mute in the
 * "volume" pref. SwitchCharacterSounds swaps the jump and death clips for the current skin's
 * entries, falling back to the defaults. Other code reaches it through the static instance that
 * Awake sets.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	public AudioClip jump;
	public AudioClip death;
	public AudioClip collect;
	public AudioClip hit;
	public AudioClip enemyCollision;
	public AudioClip bestBeaten;
	public AudioClip milestone;
	public AudioClip swapClick;
	public AudioClip reward;
	public AudioClip crowdClap;

	// Indexed by skin number; a missing entry keeps the default sound.
	public AudioClip defaultJump;
	public AudioClip defaultDeath;
	public AudioClip[] characterJumps;
	public AudioClip[] characterDeaths;

	public MuteIcon muteIcon;

	private static SoundController instance;
	private AudioSource source;

	void Awake() {
		instance = this;
		source = GetComponent<AudioSource>();
		// Only the first run writes the default of 1, so a saved mute survives later starts.
		if (!PlayerPrefs.HasKey("volume")) {
			PlayerPrefs.SetFloat("volume", 1f);
		}
		AudioListener.volume = PlayerPrefs.GetFloat("volume");
	}

	/// <summary>
	/// PlayOneShot layers clips on the one source, so quick repeats overlap instead of cutting each
	/// other off.
	/// </summary>
	public void PlayJump() { source.PlayOneShot(jump); }
	public void PlayDeath() { source.PlayOneShot(death); }
	public void PlayCollect() { source.PlayOneShot(collect); }
	public void PlayHit() { source.PlayOneShot(hit); }
	public void PlayEnemyCollision() { source.PlayOneShot(enemyCollision); }
	public void PlayBestBeaten() { source.PlayOneShot(bestBeaten); }
	public void PlayMilestone() { source.PlayOneShot(milestone); }
	public void PlaySwapClick() { source.PlayOneShot(swapClick); }
	public void PlayReward() { source.PlayOneShot(reward); }
	public void PlayCrowdClap() { source.PlayOneShot(crowdClap); }

	public void Mute() {
		// Toggles between 1 and 0. Any stored value other than exactly 1 becomes 1.
		PlayerPrefs.SetFloat("volume", PlayerPrefs.GetFloat("volume") == 1f ? 0f : 1f);
		AudioListener.volume = PlayerPrefs.GetFloat("volume");
		muteIcon.SwitchSoundIcon();
	}

	/// <summary>
	/// Overwrites jump and death, so PlayJump and PlayDeath use the chosen skin's clips until this
	/// runs again.
	/// </summary>
	public void SwitchCharacterSounds() {
		jump = CharacterClip(characterJumps, defaultJump);
		death = CharacterClip(characterDeaths, defaultDeath);
	}

	private AudioClip CharacterClip(AudioClip[] clips, AudioClip fallback) {
		int id = PlayerSpawner.current;
		// A skin number past the array's end, or an empty slot, falls back. With 31 slots, skin 40
		// gets the default clip.
		if (clips != null && id < clips.Length && clips[id] != null) {
			return clips[id];
		}
		return fallback;
	}

	public static SoundController GetInstance() {
		return instance;
	}
}
