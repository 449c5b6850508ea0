using UnityEngine;

public class SkinActionButton : MonoBehaviour {

	public GameObject buyButton;
	public GameObject selectButton;

	private static SkinActionButton instance;

	public void ChangeBuyToSelect() {
		buyButton.SetActive(false);
		selectButton.SetActive(true);
	}

	/// <summary>
	/// Also found while the skins screen is hidden and has not woken yet.
	/// </summary>
	public static SkinActionButton GetInstance() {
		if (instance == null) {
			instance = FindObjectOfType<SkinActionButton>(true);
		}
		return instance;
	}
}
