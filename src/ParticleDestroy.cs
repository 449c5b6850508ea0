/*
 * Destroys its own GameObject one second after Start, using the delayed form of Destroy.
 */
using UnityEngine;

public class ParticleDestroy : MonoBehaviour {

	float delay = 1f;

	void Start () {
		Object.Destroy(this.gameObject, delay);
	}
}
