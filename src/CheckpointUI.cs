using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The checkpoint screen: locked (buy, video) until "CheckpointSpacePurchased" is set. Its start
/// flies the player to the checkpoint at height 100.
/// </summary>
public class CheckpointUI : MonoBehaviour {

	public GameObject locked;
	public GameObject unlocked;

	private static CheckpointUI instance;

	void OnEnable() {
		CheckCheckpointUnlock();
	}

	public void CheckCheckpointUnlock() {
		bool purchased = ObscuredPrefs.GetBool("CheckpointSpacePurchased");
		locked.SetActive(!purchased);
		unlocked.SetActive(purchased);
	}

	/// <summary>
	/// Without the purchase, a rewarded video is shown first and the run starts with its reward,
	/// as the revive does.
	/// </summary>
	public void StartCheckpoint() {
		if (ObscuredPrefs.GetBool("CheckpointSpacePurchased")) {
			StartRun();
		} else if (AdsController.GetInstance().IsRewardedVideoAvailable()) {
			AdsController.GetInstance().ShowRewardedVideoCheckpoint();
		}
	}

	public void StartRun() {
		UIController.GetInstance().HideCheckpoint();
		GameController.GetInstance().StartGame();
		PlayerController.GetInstance().CheckpointStart();
		LevelSpawner.GetInstance().SpawnCheckpointModule();
	}

	public static CheckpointUI GetInstance() {
		if (instance == null) {
			instance = FindObjectOfType<CheckpointUI>(true);
		}
		return instance;
	}
}
