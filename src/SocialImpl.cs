/*
 * Passes calls through to Unity's Social API: it opens the leaderboard and achievement screens and
 * reports a milestone's achievement as fully complete. Other code reaches it through the static
 * instance that Awake sets.
 */
using UnityEngine;

public class SocialImpl : MonoBehaviour {

	private static SocialImpl instance;

	void Awake() {
		instance = this;
	}

	public void ShowLeaderboard() {
		Social.ShowLeaderboardUI();
	}

	public void ShowAchievements() {
		Social.ShowAchievementsUI();
	}

	/// <summary>
	/// Reports the milestone's achievement ("Milestone" + id) as complete.
	/// </summary>
	public void UnlockMilestone(int id) {
		Social.ReportProgress("Milestone" + id, 100.0, success => Debug.Log("Achievement Milestone" + id + " reported: " + success));
	}

	public static SocialImpl GetInstance() {
		return instance;
	}
}
