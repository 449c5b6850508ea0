/*
 * Scales the object uniformly according to its world y. Inside the zoom-in range the scale grows
 * linearly from minScale to maxScale. Inside the zoom-out range it shrinks from maxScale to
 * minScale. Unlike ParallaxFade, neither flag is cleared, so the scale is recomputed whenever y
 * re-enters a range.
 */
using UnityEngine;

public class ParallaxZoom : MonoBehaviour {

	public bool zoomIn;
	public bool zoomOut;
	public float minScale;
	public float maxScale;

	public float zoomInStart;
	public float zoomInStop;
	
	public float zoomOutStart;
	public float zoomOutStop;

	private float progress;
	private float scale;

	void Update () {
		if (zoomIn) {
			if (transform.position.y >= zoomInStart) {
				if (transform.position.y <= zoomInStop) {
					// For example, with a range of 0 to 10 and scales of 1 to 2, y 5 gives
					// progress 0.5 and scale 1.5.
					progress = (transform.position.y - zoomInStart) / (zoomInStop - zoomInStart);
					scale = minScale + (maxScale - minScale) * progress;
					transform.localScale = new Vector3 (scale, scale, scale);
				}
			}
		}

		if (zoomOut) {
			if (transform.position.y >= zoomOutStart) {
				if (transform.position.y <= zoomOutStop) {
					progress = 1.0f - ((zoomOutStop - transform.position.y) / (zoomOutStop - zoomOutStart));
					scale = maxScale - (maxScale - minScale) * progress;
					transform.localScale = new Vector3 (scale, scale, scale);
				}
			}
		}
	}
}
