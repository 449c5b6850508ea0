/*
 * Gives the camera's world y through GetCameraY and stores its starting y in oldPosition on Start.
 */
using UnityEngine;


public class ParallaxCamera : MonoBehaviour {

	public delegate void ParallaxCameraDelegate (float deltaMovement);

	public ParallaxCameraDelegate onCameraTranslate;

	private float oldPosition;

	void Start () {
		oldPosition = transform.position.y;	
	}
	

	void Update () {

	}


	public float GetCameraY(){
		return transform.position.y;
	}
}
