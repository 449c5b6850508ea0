using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Stands the high-score mark at the best score's height, labelled in the current language.
/// </summary>
public class ScoreMarks : MonoBehaviour {

	public HighScoreMark highScoreMark;

	private static ScoreMarks instance;

	void Awake() {
		instance = this;
	}

	void Start() {
		SetMarks();
	}

	public void SetMarks() {
		int best = ObscuredPrefs.GetInt("HighScore");
		highScoreMark.gameObject.SetActive(best > 0);
		highScoreMark.transform.position = new Vector3(0, best, 0);
		highScoreMark.text.GetComponent<Text>().text = LocalizationManager.GetTermTranslation("HIGHSCORE");
	}

	public static ScoreMarks GetInstance() {
		return instance;
	}
}
