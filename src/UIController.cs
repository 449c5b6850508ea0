/*
 * Runs the game's screen flow over a set of canvases. Most panels fade through Animator triggers
 * named FadeIn and FadeOut, and each Hide method schedules a Disable method 0.5 seconds later so
 * the canvas is deactivated only after its fade ends. Static flags survive the scene reload that
 * TryAgain and HomePage start, and they tell the next Awake which layout to build. Update
 * accumulates play time, which is saved before each reload, and routes the Escape key, which
 * Android's back button raises, to the topmost open panel. Pausing stops scaled time and silences
 * audio.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    /// <summary>
    /// Seconds ShowGameOver waits before GameOverDelayed shows the panel.
    /// </summary>
    private const float GAME_OVER_DELAY = 0.4f;

    public GameController gameController;
    
    public GameObject pauseButton;

    public GameObject startCanvas;

    public GameObject mainMenuCanvas;
    public GameObject inGameCanvas;
    public GameObject gameOverCanvas;
    public GameObject tutorialCanvas;
    public GameObject skinCanvas;
    public GameObject milestonesCanvas;
    public GameObject optionsCanvas;
    public GameObject reviveCanvas;
    public GameObject howToPlayCanvas;
    public GameObject pauseCanvas;
    public GameObject revivedTapToPlayCanvas;
	public GameObject loadingIAPCanvas;
    public GameObject gameReloadCanvas;
    public GameObject checkpointCanvas;
    public GameObject kosmoTeaserCanvas;
    public GameObject languageMenu;
    public GameObject buttonMenu;
    public GameObject reach100;
    public GameObject goldCharacter;

    /// <summary>
    /// Cached in Awake from the canvas of matching name; panels without an animator here, such as
    /// pause and the tutorial, are simply toggled.
    /// </summary>
    private Animator menuAnimator;
    private Animator optionsAnimator;
    private Animator skinAnimator;
    private Animator milestonesAnimator;
    private Animator gameOverAnimator;
    private Animator inGameAnimator;
    private Animator reviveAnimator;
    private Animator howToPlayAnimator;
    private Animator revivedTapAnimator;
    private Animator gameReloadAnimator;
    private Animator checkpointAnimator;
    private Animator reach100Animator;
    
    /// <summary>
    /// Scaled seconds since this component's first frame in the loaded scene, so time spent paused
    /// at timeScale 0 adds nothing; TryAgain and HomePage add it to the stored TotalPlayTime.
    /// </summary>
    private float totalTime;
    
    /// <summary>
    /// Set by each Awake, so after a reload it points at the new scene's controller.
    /// </summary>
    public static UIController instance;

	public static UIController GetInstance() {
		return instance;
	}

	/// <summary>
	/// Statics keep their values across Application.LoadLevel while this object is rebuilt. True
	/// shows the button menu on Awake; false hides it and fades in the reach100 panel instead.
	/// TryAgain sets it false and HomePage sets it true.
	/// </summary>
	public static bool IsShowButton = true;
    /// <summary>
    /// True only until the first TryAgain or HomePage, and nothing in this class sets it back, so
    /// the launch counting in Awake runs once per process, not on every reload.
    /// </summary>
    public static bool IsCreate = true;

	private void Awake()
	{
		instance = this;
        if (IsCreate)
        {
            // Counts launches in StartGame; the gold character shows on every fifth launch, for
            // example counts 5, 10 and 15, unless AdsRemoved is set, and is hidden otherwise.
            int time = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("StartGame");
            time++;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("StartGame", time);
            if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("AdsRemoved")&&time%5==0)
            {
                goldCharacter.SetActive(true);
            }
            else
            {
                goldCharacter.SetActive(false);
            }
        }

        // Every canvas field used here must be assigned in the inspector, since each GetComponent
        // call runs on it directly.
        menuAnimator = mainMenuCanvas.GetComponent<Animator>();
		optionsAnimator = optionsCanvas.GetComponent<Animator>();
		skinAnimator = skinCanvas.GetComponent<Animator>();
		milestonesAnimator = milestonesCanvas.GetComponent<Animator>();
		gameOverAnimator = gameOverCanvas.GetComponent<Animator>();
		inGameAnimator = inGameCanvas.GetComponent<Animator>();
		reviveAnimator = reviveCanvas.GetComponent<Animator>();
        reach100Animator = reach100.GetComponent<Animator>();
        howToPlayAnimator = howToPlayCanvas.GetComponent<Animator>();
        revivedTapAnimator = revivedTapToPlayCanvas.GetComponent<Animator>();
        gameReloadAnimator = gameReloadCanvas.GetComponent<Animator>();
        checkpointAnimator = checkpointCanvas.GetComponent<Animator>();

        // Picks the layout from IsShowButton: either the button menu or the reach100 panel.
        if (IsShowButton)
        {
            buttonMenu.SetActive(true);
            reach100.SetActive(false);
        }
        else
        {
            buttonMenu.SetActive(false);
            ShowReach();
        }
	}

    private void Update()
    {
        totalTime += Time.deltaTime;
        HandleBackButton();
    }

    private void HandleBackButton()
    {
        // Conditions run from the topmost overlay down, because several canvases are active at
        // once: pause sits over the in-game canvas, so checking inGameCanvas first would reopen
        // pause instead of closing it. The main menu quits the app only when no panel above it is
        // open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Back button pressed");

            if (checkpointCanvas.activeSelf)
                HideCheckpoint();
            else if (loadingIAPCanvas.activeSelf) {
                HideLoadingIAPCanvas ();
            }
            else if (pauseCanvas.activeSelf)
            	HidePause();
			else if (howToPlayCanvas.activeSelf)
            	HideHowToPlay();
			else if (languageMenu.activeSelf) {
				languageMenu.SetActive (false);
			}
			else if (optionsCanvas.activeSelf)
	            HideOptions();
            else if (milestonesCanvas.activeSelf)
                HideMilestones();
            else if (skinCanvas.activeSelf)
            {
                // ShowSkins switched the start and main menu canvases off, so leaving skins must
                // bring them back.
                HideSkins();
                ShowMainMenu();
            }
            else if (gameOverCanvas.activeSelf)
                TryAgain();
            else if (tutorialCanvas.activeSelf)
                BackButtonNotAvailable();
            else if (reviveCanvas.activeSelf)
                BackButtonNotAvailable();
            else if (inGameCanvas.activeSelf)
                ShowPause();
            else if (mainMenuCanvas.activeSelf)
                Application.Quit();
            else
                BackButtonNotAvailable();
        }
    }

    private void BackButtonNotAvailable()
    {
        // Tells the player through an Android toast from UnityAndroidExtras.
        UnityAndroidExtras.instance.makeToast("Back Button is unavailable on this screen", 1);
    }

    private void DeactivateLoader()
    {
        gameReloadCanvas.SetActive(false);
    }

    public void ShowMainMenu()
    {
        startCanvas.SetActive(true);
        
        mainMenuCanvas.SetActive(true);
        // Clearing the opposite trigger stops a still-pending FadeOut from firing right after
        // FadeIn; every Show and Hide pair does the same.
        menuAnimator.ResetTrigger("FadeOut");
        menuAnimator.SetTrigger("FadeIn");
    }

    public void HideMainMenu()
    {
        menuAnimator.ResetTrigger("FadeIn");
        menuAnimator.SetTrigger("FadeOut");
        // DisableMainMenu also hides the button menu once the 0.5-second fade ends.
        Invoke("DisableMainMenu", .5f);
    }

    public void ShowSkins()
    {
        // Cancelling the pending disable keeps a quick Hide-then-Show from switching the canvas
        // off mid fade-in; the other reopenable panels do the same.
        CancelInvoke("DisableSkin");
        skinCanvas.SetActive(true);
        // The start and main menu canvases are turned off at once, not faded.
        startCanvas.SetActive(false);
        mainMenuCanvas.SetActive(false);
        skinAnimator.ResetTrigger("FadeOut");
        skinAnimator.SetTrigger("FadeIn");
    }

    public void HideSkins()
    {
        skinAnimator.ResetTrigger("FadeIn");
        skinAnimator.SetTrigger("FadeOut");
        Invoke("DisableSkin", .5f);
    }

    public void ShowMilestones()
    {
        CancelInvoke("DisableMilestones");
        milestonesCanvas.SetActive(true);
        milestonesAnimator.ResetTrigger("FadeOut");
        milestonesAnimator.SetTrigger("FadeIn");
    }

    public void HideMilestones()
    {
        milestonesAnimator.ResetTrigger("FadeIn");
        milestonesAnimator.SetTrigger("FadeOut");
        Invoke("DisableMilestones", .5f);
    }

    public void ShowOptions()
    {
        CancelInvoke("DisableOptions");
        optionsCanvas.SetActive(true);
        optionsAnimator.ResetTrigger("FadeOut");
        optionsAnimator.SetTrigger("FadeIn");
    }

    public void HideOptions()
    {
        optionsAnimator.ResetTrigger("FadeIn");
        optionsAnimator.SetTrigger("FadeOut");
        Invoke("DisableOptions", .5f);
    }

    public void ShowInGameUI()
    {
        // The start canvas goes at once and the main menu fades out, while the in-game canvas
        // appears immediately.
        startCanvas.SetActive(false);
        HideMainMenu();
        inGameCanvas.SetActive(true);
    }

    public void ShowGameOver()
    {
        // The panel appears 0.4 seconds later, through GameOverDelayed.
        Invoke("GameOverDelayed", GAME_OVER_DELAY);
    }

    private void GameOverDelayed()
    {
        // The tutorial overlay is cleared before game over fades in.
        HideTutorial();
        gameOverCanvas.SetActive(true);
        gameOverAnimator.ResetTrigger("FadeOut");
        gameOverAnimator.SetTrigger("FadeIn");
    }

    public void ShowRevive()
    {
        reviveCanvas.SetActive(true);
        reviveAnimator.ResetTrigger("FadeOut");
        reviveAnimator.SetTrigger("FadeIn");
    }

    public void ShowReach()
    {
        reach100.SetActive(true);
        reach100Animator.ResetTrigger("FadeOut");
        reach100Animator.SetTrigger("FadeIn");
    }

    public void HideRevive()
    {
        reviveAnimator.ResetTrigger("FadeIn");
        reviveAnimator.SetTrigger("FadeOut");
        Invoke("DisableRevive", .5f);
    }

    public void HideReach100()
    {
        reach100Animator.ResetTrigger("FadeIn");
        reach100Animator.SetTrigger("FadeOut");
        Invoke("DisableReach", .5f);
    }

    public void ShowHowToPlay()
    {
        CancelInvoke("DisableHowToPlay");
        howToPlayCanvas.SetActive(true);
        howToPlayAnimator.ResetTrigger("FadeOut");
        howToPlayAnimator.SetTrigger("FadeIn");
    }

    public void HideHowToPlay()
    {
        howToPlayAnimator.ResetTrigger("FadeIn");
        howToPlayAnimator.SetTrigger("FadeOut");
        Invoke("DisableHowToPlay", .5f);
    }

    public void ShowCheckpoint()
    {
        CancelInvoke("DisableCheckpoint");
        checkpointCanvas.SetActive(true);
        checkpointAnimator.ResetTrigger("FadeOut");
        checkpointAnimator.SetTrigger("FadeIn");
    }

    public void HideCheckpoint()
    {
        checkpointAnimator.ResetTrigger("FadeIn");
        checkpointAnimator.SetTrigger("FadeOut");
        Invoke("DisableCheckpoint", .5f);
    }

    private void DisableCheckpoint()
    {
        checkpointCanvas.SetActive(false);
    }

    public void ShowPause()
    {
        // Mutes all audio, briefly blocks the player through its PlayerController, and freezes
        // scaled time; PlayerSpawner.player must exist by this point.
        AudioListener.volume = 0.0f;
        pauseCanvas.SetActive(true);
        PlayerSpawner.player.GetComponent<PlayerController>().BlockMovement(.1f);
        Time.timeScale = 0.0f;
    }

    public void HidePause()
    {
        // Restores volume from the plain PlayerPrefs key volume; if that key was never saved,
        // GetFloat returns 0 and audio stays silent.
        AudioListener.volume = PlayerPrefs.GetFloat("volume");
        pauseCanvas.SetActive(false);
        Time.timeScale = 1;
    }

	public void ShowLoadingIAPCanvas() {
		loadingIAPCanvas.SetActive (true);
	}

	public void HideLoadingIAPCanvas() {
		loadingIAPCanvas.SetActive (false);
	}

    private void DisableHowToPlay()
    {
        howToPlayCanvas.SetActive(false);
    }

    private void DisableRevive()
    {
        reviveCanvas.SetActive(false);
    }

    private void DisableReach()
    {
        reach100.SetActive(false);
    }

    public void TryAgain()
    {
        // Prepares the next scene: the retry layout without the button menu, play time saved, a
        // fresh interstitial and rewarded video requested, then the scene reloads after 0.1
        // seconds.
        IsShowButton = false;
        IsCreate = false;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("TotalPlayTime", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("TotalPlayTime") + totalTime);
        AdsController.GetInstance().HideBannerAd();
        // The reload destroys this object and its Invokes, so the kept AdsController waits instead.
        AdsController.GetInstance().Invoke("ShowBannerAd", 1f);
        AdsController.GetInstance().RequestInterstitial();
        AdsController.GetInstance().RequestRewardBasedVideo();
        Invoke("Reload", .1f);
    }

    void DelayedBanner()
    {
        AdsController.GetInstance().ShowBannerAd();
    }

    public void HomePage()
    {
        // Same sequence as TryAgain, except that the reloaded scene shows the button menu instead
        // of the reach100 panel.
        IsShowButton = true;
        IsCreate = false;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("TotalPlayTime", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("TotalPlayTime") + totalTime);
        AdsController.GetInstance().HideBannerAd();
        // The reload destroys this object and its Invokes, so the kept AdsController waits instead.
        AdsController.GetInstance().Invoke("ShowBannerAd", 1f);
        AdsController.GetInstance().RequestInterstitial();
        AdsController.GetInstance().RequestRewardBasedVideo();
        Invoke("Reload", .1f);
    }

    private void Reload()
    {
        // Reloading the current scene by index rebuilds every scene object; only static fields
        // carry state across.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void ShowTutorial()
    {
        tutorialCanvas.SetActive(true);
    }

    public void HideTutorial()
    {
        tutorialCanvas.SetActive(false);
    }

    public void ShowRevivedTap()
    {
        revivedTapToPlayCanvas.SetActive(true);
        revivedTapAnimator.ResetTrigger("FadeOut");
        revivedTapAnimator.SetTrigger("FadeIn");
    }

    public void HideRevivedTap()
    {
        revivedTapAnimator.ResetTrigger("FadeIn");
        revivedTapAnimator.SetTrigger("FadeOut");
        Invoke("DisableRevivedTap", .5f);
    }

    private void DisableRevivedTap()
    {
        revivedTapToPlayCanvas.SetActive(false);
    }

    private void DisableMainMenu()
    {
        mainMenuCanvas.SetActive(false);
        buttonMenu.SetActive(false);
    }

    private void DisableOptions()
    {
        optionsCanvas.SetActive(false);
    }

    private void DisableMilestones()
    {
        milestonesCanvas.SetActive(false);
    }

    private void DisableSkin()
    {
        skinCanvas.SetActive(false);
    }

    public void ShowKosmoTeaser()
    {
        kosmoTeaserCanvas.SetActive(true);
    }

    public void HideKosmoTeaser()
    {
        kosmoTeaserCanvas.SetActive(false);
    }

    public void HideGoldCharacter()
    {
        goldCharacter.SetActive(false);
    }

    void OnApplicationPause(bool isPaused)
    {
        // Pauses on its own when the app goes to the background mid-run, but not over the revive
        // or game over panels, and not within 2 seconds of a scene load, such as right after a
        // reload.
        if (isPaused && gameController.IsGameStarted() && !reviveCanvas.activeSelf && !gameOverCanvas.activeSelf && Time.timeSinceLevelLoad > 2f)
        {
            ShowPause();
        }
    }
}
