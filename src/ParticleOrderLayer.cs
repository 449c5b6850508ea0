/*
 * On Start, puts the attached particle system's renderer on the Default sorting layer at sorting
 * order 120.
 */
using UnityEngine;

public class ParticleOrderLayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingLayerName = "Default";
		GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingOrder = 120;
	}

	
}
