using UnityEngine;

public class ThemeController : MonoBehaviour {

	// The level theme, set in the scene.
	public string theme;

	private static ThemeController instance;

	void Awake() {
		instance = this;
	}

	public string CurrentTheme() {
		return theme;
	}

	public static ThemeController GetInstance() {
		return instance;
	}
}
