/*
 * Moves the object left at moveSpeed units per second in local space, and wraps it from x below -4
 * back to x 4.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour {

	public float moveSpeed;

	void Update () {
		transform.localPosition = new Vector3 (transform.localPosition.x - (moveSpeed * Time.deltaTime), transform.localPosition.y, transform.localPosition.z);
		if (transform.localPosition.x < -4f) {
			transform.localPosition = new Vector3 (4f, transform.localPosition.y, transform.localPosition.z);
		}
	}
}
