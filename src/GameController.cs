using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Starts the run on the first tap or arrow key in the menu, keeps the score (the highest height
/// the player reached) and ends the run once.
/// </summary>
public class GameController : MonoBehaviour {

	// Read by the player's Start, so it is set in Awake, before any player starts.
	public static bool TutorialGame = true;

	public float score;
	public bool isGameOver;
	public bool milestoneUnlockedThisGame;

	// Screens over the start canvas that take taps for themselves.
	public GameObject[] overlays;
	public GameObject videoRewardOffer;
	public GameObject rewardMilestone;

	private static GameController instance;
	private PlayerController player;
	private bool gameStarted;

	void Awake() {
		instance = this;
		TutorialGame = !ObscuredPrefs.GetBool("TutorialDone");
	}

	void Update() {
		if (IsGameStarted()) {
			score = Mathf.Max(score, player.transform.position.y);
		}
	}

	// After every Update, so the tap that starts the run is not also read as a jump.
	void LateUpdate() {
		if (gameStarted || !UIController.GetInstance().startCanvas.activeSelf) {
			return;
		}
		foreach (GameObject screen in overlays) {
			if (screen.activeSelf) {
				return;
			}
		}
		if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow) || (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)) {
			StartGame();
		}
	}

	public void StartGame() {
		gameStarted = true;
		player.JumpUp();
		UIController.GetInstance().ShowInGameUI();
		if (TutorialGame) {
			UIController.GetInstance().ShowTutorial();
		}
		if (UIController.GetInstance().reach100.activeSelf) {
			UIController.GetInstance().HideReach100();
		}
	}

	public bool IsGameStarted() {
		return gameStarted && !isGameOver;
	}

	public ObscuredInt GetScore() {
		return (int)score;
	}

	/// <summary>
	/// PlayerSpawner calls this after each spawn, which may come before this Awake.
	/// </summary>
	public void ReassignPlayer() {
		player = PlayerSpawner.player.GetComponent<PlayerController>();
	}

	public void GameOver() {
		if (isGameOver) {
			return;
		}
		isGameOver = true;
		if (GetScore() > ObscuredPrefs.GetInt("HighScore")) {
			ObscuredPrefs.SetInt("HighScore", GetScore());
		}
		ObscuredPrefs.SetBool("TutorialDone", true);
		TutorialGame = false;

		UIController.GetInstance().ShowGameOver();
		AdsController.GetInstance().HandleInterstiails();
		videoRewardOffer.SetActive(AdsController.GetInstance().ShouldShowVideo());
		rewardMilestone.SetActive(milestoneUnlockedThisGame);
	}

	public static GameController GetInstance() {
		return instance;
	}
}
