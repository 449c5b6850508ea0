/*
 * Shows the video reward as "+amount" from AdsController, refreshed on enable or whenever
 * SetRewardText is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoRewardText : MonoBehaviour
{
    private Text textToUpdate;

    private void Awake()
    {
        textToUpdate = GetComponent<Text>();
    }

    private void OnEnable()
    {
        SetRewardText();
    }

    public void SetRewardText()
    {
        textToUpdate.text = "+" + AdsController.GetInstance().GetCoinReward();
    }
}
