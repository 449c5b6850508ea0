/*
 * Shows unlocked skins over the total as "n/total" on the attached Text, recomputed each time the
 * object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockedSkinsInfo : MonoBehaviour
{
    private Text infoText;

    private void Awake()
    {
        infoText = GetComponent<Text>();
    }

    private void OnEnable()
    {
        UpdateUnlockedInfo();
    }

    private void UpdateUnlockedInfo()
    {
        infoText.text = SkinsController.GetInstance().GetUnlockedSkinsAmount().ToString() + "/" + SkinsController.SKINS_AMOUNT;
    }
}
