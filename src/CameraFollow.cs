/*
 * Moves the camera up toward the player's height plus offsetY, never down. Other code switches its
 * easing speed between the normal and checkpoint values through the static instance set in Awake.
 */
using UnityEngine;

/// <summary>
/// On the main camera: eases up toward the player's height and never comes back down.
/// </summary>
public class CameraFollow : MonoBehaviour {

	public float normalSpeed = 5f;
	public float checkpointSpeed = 20f;
	public float offsetY = 2f;

	private static CameraFollow instance;
	private float speed;

	void Awake() {
		instance = this;
		speed = normalSpeed;
	}

	void LateUpdate() {
		if (PlayerSpawner.player == null) {
			return;
		}
		float targetY = PlayerSpawner.player.transform.position.y + offsetY;
		if (targetY > transform.position.y) {
			// Lerp clamps its factor to 1. At speed 5 and a 0.02 s frame, each frame closes 10% of
			// the gap, so the camera eases in rather than snapping.
			float y = Mathf.Lerp(transform.position.y, targetY, speed * Time.deltaTime);
			transform.position = new Vector3(transform.position.x, y, transform.position.z);
		}
	}

	public void ChangeFollowSpeedCheckpoint() {
		speed = checkpointSpeed;
	}

	public void ChangeFollowSpeedNormal() {
		speed = normalSpeed;
	}

	public static CameraFollow GetInstance() {
		return instance;
	}
}
