/*
 * Revives the player once per run. Revive clears canRevive so that KillPlayer will not offer
 * another revive. It then brings the dead player back, snaps its x to 0, and tweens it to just
 * below levelSpawnerPosition, blocking input for 1 s. After 0.5 s it shows the tap prompt, it
 * spawns a sky or space cloud depending on the score, and it closes the popup.
 */
using UnityEngine;

public class ReviveController : MonoBehaviour {

	public static ReviveController instance;

	public bool canRevive = true;

	public int REVIVE_TRESHHOLD_SCORE = 10;

	public Transform levelSpawnerPosition;

	public GameObject reviveCloudSky;
	public GameObject reviveCloudSpace;

	public GameObject player;
	private PlayerController playerController;
	private Vector3 cloudPos;

	public static ReviveController GetInstance(){
		return instance;
	}

	void Awake () {
		instance = this;
	}

	public void Revive(){
		canRevive = false;
		GetPlayer();
		RevivePlayer();
		StopPlayer ();

		SpawnReviveCloud ();

		HideRevivePopUp ();
	}

	void GetPlayer(){
		player = PlayerSpawner.player;
		playerController = player.GetComponent<PlayerController> ();
	}

	void StopPlayer(){
		playerController.BlockMovement (1);
	}

	void RevivePlayer(){
		playerController.RevivePlayer ();
		player.transform.position = new Vector3 (0, player.transform.position.y, 0);
		// The target is 0.66 units below the spawner, and the cloud is placed 1 unit below it, so
		// the cloud sits 0.34 units under the player.
		playerController.MoveToRevivePosition (new Vector3 (0, levelSpawnerPosition.position.y - 0.66f, 0));
		Invoke ("ShowTapToPlay", 0.5f);

	}

	void ShowTapToPlay(){
		UIController.GetInstance ().ShowRevivedTap ();
	}

	private void SpawnReviveCloud(){
		// Scores below 100 get the sky cloud, and higher scores get the space cloud.
		if (GameController.GetInstance ().GetScore () < 100) {
			GameObject cloud = Instantiate (reviveCloudSky);
			cloudPos = new Vector3 (0, levelSpawnerPosition.position.y - 1f, 0);
			cloud.transform.position = cloudPos;
		} else {
			GameObject cloud = Instantiate (reviveCloudSpace);
			cloudPos = new Vector3 (0, levelSpawnerPosition.position.y - 1f, 0);
			cloud.transform.position = cloudPos;
		}
	}

	private void HideRevivePopUp(){
		UIController.GetInstance ().HideRevive ();
	}

}
