/*
 * Every 5 seconds, starting 5 seconds after Start, it deactivates the module once the main camera
 * is more than moduleSize + 5 units above it.
 */
using UnityEngine;

public class LevelModule : MonoBehaviour {

	public int moduleDifficulty;
	public float moduleSize = 12f;
	private bool visible;


	private void Start () {
		InvokeRepeating("CheckDestroy",5,5);
	}

	private void CheckDestroy () {
		if(Camera.main.transform.position.y > transform.position.y + moduleSize + 5){
			gameObject.SetActive(false);
		}
	}
}
