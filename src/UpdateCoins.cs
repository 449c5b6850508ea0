/*
 * Mirrors the stored coin count on the attached Text, polling ObscuredPrefs each frame and
 * rewriting only when the value changes; counts above 9999, such as 10000, switch to a 36-point
 * font.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateCoins : MonoBehaviour
{
    private Text coinsText;
    /// <summary>
    /// Starting at -1 makes the first Update differ from any non-negative stored count, which
    /// forces an initial refresh.
    /// </summary>
    private int coinsAmount = -1;
    private int fontSize;

    private void Awake()
    {
        coinsText = GetComponent<Text>();
        fontSize = coinsText.fontSize;
    }

    private void Update()
    {
        if (coinsAmount != CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("coins"))
        {
            UpdateCoinsText();
        }
    }

    private void UpdateCoinsText()
    {
        coinsAmount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("coins");
        if (coinsAmount > 9999)
        {
            coinsText.fontSize = 36;
        }
        else
        {
            coinsText.fontSize = fontSize;
        }
        coinsText.text = coinsAmount.ToString();
    }
}
