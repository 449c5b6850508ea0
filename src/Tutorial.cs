/*
 * Runs a four-step tutorial that shows a hint object for each step and slows time while the player
 * reads it. Each step start uses Invoke to show its hint and call SlowTime after a short delay.
 * The matching Completed call cancels any pending invokes, hides the hint and calls RestoreTime.
 * Steps one and two then start the next step themselves, and step three turns on step four. Update
 * eases Time.timeScale using the slowDown and speedUp flags, which share slowStartTime, and it
 * checks step four against its time and score limits.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

public class Tutorial : MonoBehaviour {

    // Values for the step 4 to achieve to win
    private const float TIME_FOR_STEP4 = 5;
    private const float SCORE_LIMIT_STEP4 = 8;


    // Type of tutorial steps and it's gameobjects
    public bool step1;
    public bool step2;
    public bool step3;
    public bool step4;

    // Gameobjects for de tutorial steps
    public GameObject jumpRightTutorial;
    public GameObject jumpLeftTutorial;
    public GameObject jumpMoreTutorial;
    public GameObject jumpFasterTutorial;

    // Internal variables
    GameController gameController;

    bool slowDown;
    bool speedUp;
    float slowStartTime;

    float jumpFasterTimer;

    /// <summary>
    /// Time.timeScale is a global setting that outlives scenes, so it is set back to normal speed
    /// here.
    /// </summary>
    void Awake() {
        gameController = FindObjectOfType<GameController>();
        Time.timeScale = 1f;
    }

    void Update () {
        // Control to finish the tutorial after step 4
        if (step4) {
            jumpFasterTimer += Time.deltaTime;
            // A score of exactly 8 matches neither check, so the hint stays in whatever state it
            // is in.
            if (jumpFasterTimer > TIME_FOR_STEP4 && gameController.score < SCORE_LIMIT_STEP4) {
                StepFourShow();
            }
            if (gameController.score > SCORE_LIMIT_STEP4) {
                StepFourCompleted();
            }
        }
	
        if (slowDown) {
            // Unscaled time keeps counting even when timeScale reaches 0. At 0.1 s, f is 0.4 and
            // timeScale is 0.6, and f reaches 1 after 0.25 s.
            float f = Mathf.Abs(slowStartTime - Time.unscaledTime) * 4f;
            Time.timeScale = Mathf.Lerp(1f, 0f, f);
            if (f >= 1f) slowDown = false;
        }

        if (speedUp) {
            // This lerps from the current scale toward 1, and f reaches 1 after 0.2 s.
            float f = Mathf.Abs(slowStartTime - Time.unscaledTime) * 5f;
            Time.timeScale = Mathf.Lerp(Time.timeScale, 1f, f);
            if (f >= 1f) speedUp = false;
        }
    }

    /// <summary>
    /// Clearing speedUp stops the two easings from fighting over timeScale.
    /// </summary>
    void SlowTime() {
        Debug.Log("slow time");
        slowStartTime = Time.unscaledTime;
        speedUp = false;
        slowDown = true;
    }

    void RestoreTime() {
        slowStartTime = Time.unscaledTime;
        slowDown = false;
        speedUp = true;
    }
    
    #region Tutorial Steps
    //***********************************
    // Step 1
    public void StepOneStart() {
        step1 = true;
        Invoke("StepOneShow", 0.5f); // show text to jump to the right
        Invoke("SlowTime", 0.5f);
    }

    void StepOneShow() {
        jumpRightTutorial.SetActive(true);
    }

    public void StepOneCompleted() {
        // If the step is completed within the delay, this stops StepOneShow and SlowTime from
        // firing afterwards.
        CancelInvoke();
        step1 = false;
        jumpRightTutorial.SetActive(false);
        RestoreTime();
        StepTwoStart();
    }


    //***********************************
    // Step 2
    void StepTwoStart() {
        step2 = true;
        Invoke("StepTwoShow", 0.4f); // show text to jump to the left
        Invoke("SlowTime", 0.4f);
    }

    void StepTwoShow() {
        jumpLeftTutorial.SetActive(true);
    }

    public void StepTwoCompleted() {
        CancelInvoke();
        step2 = false;
        jumpLeftTutorial.SetActive(false);
        RestoreTime();
        StepThreeStart();
    }


    //***********************************
    // Step 3
    void StepThreeStart() {
        step3 = true;
        Invoke("StepThreeShow", 0.4f); // show text of double jump
        Invoke("SlowTime", 0.4f);
    }

    void StepThreeShow() {
        jumpMoreTutorial.SetActive(true);
    }

    public void StepThreeCompleted() {
        CancelInvoke();
        step3 = false;
        jumpMoreTutorial.SetActive(false);
        RestoreTime();
        // The step-four timer is not reset here.
        step4 = true;
    }


    //***********************************
    // Step 4
    void StepFourShow() {
        jumpFasterTutorial.SetActive(true);
    }

    void StepFourCompleted() {
        step4 = false;
        jumpFasterTutorial.SetActive(false);
    }
    #endregion
}
