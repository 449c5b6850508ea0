using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SkinsController : MonoBehaviour {

	public const int SKINS_AMOUNT = 59;

	private static SkinsController instance;

	/// <summary>
	/// Skins 0 to 58 whose flag is set under the skin's number, as PlayerSpawner reads them.
	/// </summary>
	public int GetUnlockedSkinsAmount() {
		int unlocked = 0;
		for (int i = 0; i < SKINS_AMOUNT; i++) {
			if (ObscuredPrefs.GetBool(i.ToString())) {
				unlocked++;
			}
		}
		return unlocked;
	}

	public static SkinsController GetInstance() {
		if (instance == null) {
			instance = FindObjectOfType<SkinsController>(true);
		}
		return instance;
	}
}
