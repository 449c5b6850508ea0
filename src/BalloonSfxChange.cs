/*
 * Polls the balloon's vertical velocity every 0.1 s, playing the inflate clip when it starts
 * rising and the deflate clip when it stops; sounds play only on those changes.
 */
using UnityEngine;

public class BalloonSfxChange : MonoBehaviour {
	Rigidbody2D rb2d;
	public AudioClip inflate;
	public AudioClip deflate;
	AudioSource source;
	bool movesUp;

	void Awake(){
		rb2d = GetComponent<Rigidbody2D> ();
		source = GetComponent<AudioSource> ();
	}

	void Start(){
		InvokeRepeating ("CheckPosition", 0, 0.1f);
	}

	void CheckPosition(){
		if (this.gameObject.activeSelf) {
			if (rb2d.velocity.y > 0) {//goes up
				if (!movesUp) {
					movesUp = true;
					SoundUp ();
				}
			} else {
				if (movesUp) {
					movesUp = false;
					SoundDown ();
				}
			}
		} else {//cancel if deactivated
			// Start runs once, so polling does not resume after reactivation.
			CancelInvoke ("CheckPosition");
		}
	}

	void SoundUp(){
		source.clip = inflate;
		source.Play ();
	}

	void SoundDown(){
		source.clip = deflate;
		source.Play ();
	}
}
