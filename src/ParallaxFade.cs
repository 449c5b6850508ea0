/*
 * Fades the sprite's alpha according to the object's world y. Inside each configured y range the
 * alpha is blended linearly between minAlfa and maxAlfa, and outside the ranges it stays as it
 * was. A fade-in stops updating once it is nearly opaque, and a fade-out hides the renderer once
 * it is nearly transparent.
 */
using UnityEngine;

public class ParallaxFade : MonoBehaviour {

	public bool fadeIn;
	public bool fadeOut;

	public float minAlfa;
	public float maxAlfa;

	public float fadeInStart;
	public float fadeInStop;

	public float fadeOutStart;
	public float fadeOutStop;

	private SpriteRenderer sr;
	private float progress;
	private float alfa;

	void Awake(){
		sr = GetComponent<SpriteRenderer>();
	}

	void Update () {

		if (fadeIn) {
			if (transform.position.y >= fadeInStart) {
				if (transform.position.y <= fadeInStop) {
					// For example, with a range of 10 to 20, y 15 gives progress 0.5. With minAlfa
					// 0 and maxAlfa 1 that makes alpha 0.5. The RGB is reset to white on every
					// write.
					progress = (transform.position.y - fadeInStart) / (fadeInStop - fadeInStart);
					alfa = minAlfa + (maxAlfa - minAlfa) * progress;
					sr.color = new Color (1, 1, 1, alfa);
					if(alfa > 0.99){
						fadeIn = false;
					}
				}
			} 				
		}

		if (fadeOut) {
			if (transform.position.y >= fadeOutStart) {
				if (transform.position.y <= fadeOutStop) {
					// This simplifies to (y - start) / (stop - start), so alpha goes from maxAlfa
					// at fadeOutStart down to minAlfa at fadeOutStop.
					progress = 1.0f - ((fadeOutStop - transform.position.y) / (fadeOutStop - fadeOutStart));
					alfa = maxAlfa - (maxAlfa - minAlfa) * progress;
					sr.color = new Color (1, 1, 1, alfa);
					if(alfa < 0.01){
						sr.enabled = false;
						fadeOut = false;
					}
				}
			} 	
		}		
	}
}
