/*
 * Runs a timed coin gift whose state is kept in ObscuredPrefs. "LastGiftDate" marks when the wait
 * began, "GiftsOpened" counts claimed gifts, and "NextGiftDate" marks when the next gift is due.
 * Start sets the first date if none is stored, works out the next date and picks the reward.
 * OpenGift adds the reward to "coins", counts the gift and restarts the wait. Update shows the
 * button once that date has passed.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class GiftController : MonoBehaviour
{
    public static GiftController instance;
    public GameObject giftButton;
    int coinReward;

    DateTime lastGiftDate;
    DateTime nextGiftDate;
    private void Awake()
    {
        instance = this;
    }
    public int GetCoinReward()
    {
        return coinReward;
    }


    // Start is called before the first frame update
    void Start()
    {
        // An empty stored date means no wait has begun yet, so the current time becomes the
        // starting point.
        if (ObscuredPrefs.GetString("LastGiftDate").Length < 1)
        {
            SetLastGiftDate();
        }
        SetNextGiftDate();
        
        if (ObscuredPrefs.GetInt("GiftsOpened")==0)
        {
            coinReward = 200;
        }
        else
        {
            // The integer Range excludes its maximum, giving 6 to 14 times 5, so 30 to 70 coins in
            // steps of 5.
            coinReward = UnityEngine.Random.Range(6, 15) * 5;
        }

    }

    // The gift's button shows only while a gift is due.
    void Update()
    {
        giftButton.SetActive(IsGiftAvailable());
    }

    public void OpenGift()
    {
        ObscuredPrefs.SetInt("coins", ObscuredPrefs.GetInt("coins") + coinReward);
        ObscuredPrefs.SetInt("GiftsOpened", ObscuredPrefs.GetInt("GiftsOpened") + 1);

        // The last date must be saved before SetNextGiftDate, which reads it back.
        SetLastGiftDate();
        SetNextGiftDate();
    }
    void SetLastGiftDate()
    {
        ObscuredPrefs.SetString("LastGiftDate", System.DateTime.Now.ToString());
    }
    void SetNextGiftDate()
    {
        // The wait grows with the gift count: 0, 30, 120 and 300 minutes, then 420. For example,
        // after the first gift the count is 1, so the next gift comes 30 minutes later.
        int addedMinutes = 0;
        if (ObscuredPrefs.GetInt("GiftsOpened") == 0)
        {
            addedMinutes = 0;

        }
        else if (ObscuredPrefs.GetInt("GiftsOpened") == 1)
        {
            addedMinutes = 30;
        }
        else if(ObscuredPrefs.GetInt("GiftsOpened") == 2)
        {
            addedMinutes = 120;
        }
        else if(ObscuredPrefs.GetInt("GiftsOpened") == 3)
        {
            addedMinutes = 300;
        }
        else
        {
            addedMinutes = 420;

        }
        // Dates are written with ToString and read with Parse, both in the current culture.
        nextGiftDate = System.DateTime.Parse(ObscuredPrefs.GetString("LastGiftDate")).AddMinutes(addedMinutes);
        ObscuredPrefs.SetString("NextGiftDate", nextGiftDate.ToString());
    }
    public bool IsGiftAvailable()
    {
        
        if (System.DateTime.Parse(ObscuredPrefs.GetString("NextGiftDate"))<System.DateTime.Now)
        {
            return true;
        }
        return false;
    }
    public static GiftController GetInstance()
    {
        return instance;
    }
}
