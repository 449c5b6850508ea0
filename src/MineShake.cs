/*
 * Shakes the mine by 0.05 units for 0.3 s, then again after a random 1 to 4 s, forever.
 */
using UnityEngine;

public class MineShake : MonoBehaviour {
	void Start(){
		Invoke ("Shake", Random.Range (1f, 4f));
	}

	void Shake(){
		iTween.ShakePosition(this.gameObject, iTween.Hash("x",0.05f, "y", 0.05f, "time",0.3f));
		Invoke ("Shake", Random.Range (1f, 4f));
	}
}
