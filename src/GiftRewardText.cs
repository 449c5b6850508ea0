/*
 * Shows the gift's coin reward as "+N" each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftRewardText : MonoBehaviour
{
    Text textToUpdate;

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
        int reward = GiftController.GetInstance().GetCoinReward();
        textToUpdate.text = "+" + reward.ToString();
        // The first gift of 200 gets the smaller 72 size, while later rewards of 30 to 70 get 96.
        if (reward >= 100)
        {
            textToUpdate.fontSize = 72;
        }
        else
        {
            textToUpdate.fontSize = 96;
        }
    }
}
