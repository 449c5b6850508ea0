/*
 * Moves the comet horizontally at a constant speed and snaps it back to startX once it passes
 * endX, giving an endless sweep. Moving left mirrors its scale, and its sound starts when it comes
 * into view.
 */
using UnityEngine;

public class ObstacleComet : MonoBehaviour {
	Rigidbody2D rb2d;
	public float startX;
	public float endX;
	public float speed;
	public AudioSource audioSource;
	public bool right = true;

	void Awake(){
		rb2d = GetComponent<Rigidbody2D> ();
	}
	// Use this for initialization
	void Start () {
		transform.position = new Vector3 (startX, transform.position.y, 0);
		if (!right) {
			transform.localScale = new Vector3 (-1, 1, 1);
		}
	}
	
	// Update is called once per frame
	void Update () {
		Move ();
	}

	void Move(){
		if (right) {
			rb2d.velocity = new Vector2 (speed, 0);
			if (transform.position.x > endX) {
				transform.position = new Vector3 (startX, transform.position.y, 0);
			}
		} else {
			rb2d.velocity = new Vector2 (-speed, 0);
			if (transform.position.x < endX) {
				transform.position = new Vector3 (startX, transform.position.y, 0);
			}
		}
	}

	void OnBecameVisible(){
		audioSource.Play ();
	}
}
