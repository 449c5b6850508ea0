/*
 * Pulls the player toward the magnet with a fixed-size force while the player stays in its
 * trigger. Each stay event re-arms a 0.25 s timer, so the pull ends if stay events stop or the
 * player exits. Start sets z to 0 and caches the player's rigidbody.
 */
using UnityEngine;

public class Magnet : MonoBehaviour {

	private bool sucking;
	private Transform playerTransform;
	public float power = 75;
	private Rigidbody2D playerRigidBody;

	void Start(){
		transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
		playerRigidBody = PlayerSpawner.player.GetComponent<Rigidbody2D>();
	}

	void FixedUpdate()
	{
		if(sucking){
			var offset = playerTransform.position - transform.position;
			var distance = offset.magnitude;
			var normal = offset/distance;
			// The offset points from the magnet to the player, so negating the unit vector aims
			// the force at the magnet. Power 75 gives a force of 75 at any distance.
			var force = new Vector2(normal.x*-power,normal.y*-power);
			playerRigidBody.AddForce(force);
		}
	}
	
	private void OnTriggerStay2D(Collider2D other){
		if(other.tag == "Player"){
			sucking = true;
			playerTransform = other.transform;
			// Cancelling before invoking keeps a single pending timer.
			CancelInvoke("CancelSucking");
			Invoke("CancelSucking", 0.25f);
		}
	}

	private void CancelSucking(){
		sucking = false;
	}

	private void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Player"){
			playerTransform = other.transform;
		}
	}

	private void OnTriggerExit2D(Collider2D other){
		if(other.tag == "Player"){
			sucking = false;
		}
	}


}
