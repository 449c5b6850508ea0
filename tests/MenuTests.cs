/*
 * Drives the game's menus end to end through the Play harness. Each test boots the game, mostly
 * with StartAfterTutorial, and feeds it Do commands: clicks on named objects and methods, taps,
 * keys and waits. It then checks what is shown, what was saved in PlayerPrefs or ObscuredPrefs and
 * what was printed, and that Engine.Exceptions stayed empty. Saved values such as skin flags, gift
 * dates or purchase flags are written before the boot, so the menu starts in the state under test.
 * The three helpers at the top read the sound icon, the high-score label and the saved next-gift
 * time.
 */
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play {

	static Sprite SoundIcon => Find("SoundButton").GetComponent<Image>().sprite;
	static string MarkText => Find("HighScoreMark").GetComponent<HighScoreMark>().text.GetComponent<Text>().text;
	/// <summary>
	/// DateTime.Parse reads the stored string with the current culture, which matches the plain
	/// ToString used by LaterGifts to write LastGiftDate.
	/// </summary>
	static DateTime NextGift => DateTime.Parse(ObscuredPrefs.GetString("NextGiftDate"));

	[Fact]
	public void OptionsMuteOpenAddressesRestoreAndClose() {
		StartAfterTutorial();
		Do("click MainMenuCanvas ButtonOptions");
		Assert.True(Shows("OptionsCanvas"));
		Assert.Equal("soundOn", SoundIcon.name);
		Do("click OptionsCanvas OptionSound");
		Assert.Equal(0f, PlayerPrefs.GetFloat("volume"));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("soundOff", SoundIcon.name);
		Do("click OptionsCanvas OptionSound");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("soundOn", SoundIcon.name);
		// Both link buttons run inside one Printed capture, so both OpenURL lines must appear in
		// the same output.
		string printed = Printed(() => Do("click OptionsCanvas OptionOtherGames", "click OptionsCanvas OptionCredits"));
		Assert.Contains("OpenURL: http://www.amazon.com/gp/mas/dl/android?p=com.ixbedor.cosmo&showAll=1", printed);
		Assert.Contains("OpenURL: http://www.ixbedor.com/", printed);
		// The loading canvas is switched on first, so that its being hidden after the restore
		// shows that restoring closes it.
		Do("click LoadingIAPCanvas SetActive True");
		Assert.Contains("Transactions restored.", Printed(() => Do("click OptionsCanvas OptionRestore")));
		Assert.False(Shows("LoadingIAPCanvas"));
		// Closing takes between 0.4 and 0.6 s: the canvas is still shown after 0.4 s and gone
		// after a further 0.2 s.
		Do("click OptionsCanvas Close", "wait 0.4");
		Assert.True(Shows("OptionsCanvas"));
		Do("wait 0.2");
		Assert.False(Shows("OptionsCanvas"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LanguageRelabelsTheHighScoreMarkAndIsKept() {
		// A throwaway prefs file in the temp folder, deleted first so the run starts with no saved
		// language. The engine is pointed at it before the values are set, and then it is reused
		// across the simulated restart below.
		string prefs = Path.Combine(Path.GetTempPath(), "language-test-prefs.txt");
		File.Delete(prefs);
		Engine.UsePrefsFile(prefs);
		ObscuredPrefs.SetInt("HighScore", 30);
		ObscuredPrefs.SetBool("TutorialDone", true);
		Program.Boot(prefs);
		Assert.True(Shows("HighScoreMark"));
		// The mark is placed at the height of the best score: a HighScore of 30 puts it at y 30.
		Assert.Equal(30f, Find("HighScoreMark").transform.position.y);
		Assert.Equal("BEST", MarkText);
		Do("click MainMenuCanvas ButtonOptions", "click OptionsCanvas OpenLanguageMenu", "click LanguageMenu SelectLanguage Spanish");
		Assert.Equal("Spanish", LocalizationManager.CurrentLanguage);
		Assert.Equal("MEJOR", MarkText);
		// An unknown language name leaves both the current language and the label unchanged.
		Do("click LanguageMenu SelectLanguage Klingon");
		Assert.Equal("Spanish", LocalizationManager.CurrentLanguage);
		Assert.Equal("MEJOR", MarkText);
		Assert.Empty(Engine.Exceptions);
		// A fresh process booted from the same prefs file still shows the Spanish label, so the
		// choice was saved.
		NewProcess();
		Program.Boot(prefs);
		Assert.Equal("MEJOR", MarkText);
		File.Delete(prefs);
	}

	[Fact]
	public void NoBestScoreHidesTheMark() {
		StartAfterTutorial();
		Assert.False(Shows("HighScoreMark"));
	}

	[Fact]
	public void SkinsScreenAndChosenSkinKeptForTheNextStart() {
		// Two skin flags are set, so the unlocked count reads 2 out of 59.
		ObscuredPrefs.SetBool("1", true);
		ObscuredPrefs.SetBool("2", true);
		StartAfterTutorial();
		Do("click MainMenuCanvas ButtonSkins");
		Assert.True(Shows("SkinCanvas"));
		Assert.False(Shows("MainMenuCanvas"));
		Assert.Equal("2/59", Find("UnlockedInfo").GetComponent<Text>().text);
		// Escape leaves the skins screen, and the 0.6 s wait lets the switch back to the main menu
		// finish.
		Do("key Escape", "wait 0.6");
		Assert.False(Shows("SkinCanvas"));
		Assert.True(Shows("MainMenuCanvas"));
		Do("click PlayerSpawner SelectPlayer 2");
		Assert.Equal("skin2(Clone)", PlayerObject.name);
		// After the switch only one Player-tagged object remains, so the earlier player was
		// replaced rather than joined.
		Assert.Single(Engine.SceneObjects, o => o.tag == "Player");
		// Going back to the home page respawns the player with the same chosen skin.
		Do("click UIController HomePage", "wait 0.3");
		Assert.Equal("skin2(Clone)", PlayerObject.name);
		Assert.Empty(Engine.Exceptions);
	}

	[Theory]
	[InlineData(0, "skin1(Clone)", 1)]
	[InlineData(59, "kosmo1(Clone)", 59)]
	public void SkinZeroAndSkinsWithoutPrefab(int skin, string spawned, int saved) {
		StartAfterTutorial();
		Do("click PlayerSpawner SelectPlayer " + skin);
		Assert.Equal(spawned, PlayerObject.name);
		Assert.Equal(saved, ObscuredPrefs.GetInt("CurrentSkin"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RandomGivesAnUnlockedSkin() {
		// With the Random flag set, the spawned skin must be one of the two unlocked ones, 2 or
		// 30.
		ObscuredPrefs.SetBool("Random", true);
		ObscuredPrefs.SetBool("2", true);
		ObscuredPrefs.SetBool("30", true);
		StartAfterTutorial();
		Assert.Contains(PlayerObject.name, new[] { "skin2(Clone)", "skin30(Clone)" });
	}

	[Fact]
	public void MilestonesCarouselSnapsShowsAndClicks() {
		StartAfterTutorial();
		// After a second the carousel settles at x -300 on milestone 2. Each milestone is 300
		// units further left, so milestone n sits at -300·(n-1).
		Do("click UIController ShowMilestones", "wait 1");
		RectTransform holder = (RectTransform)Find("MilestoneHolder").transform;
		Assert.Equal(-300f, holder.anchoredPosition.x, 0);
		Assert.Equal("Milestone 2 - reach 50", Find("MilestoneName").GetComponent<Text>().text);
		Assert.Equal("Cute angel", Find("MilestonePerk").GetComponent<Text>().text);
		// The last sound is cleared, so swapClick can only come from the drag below.
		SoundController.GetInstance().GetComponent<AudioSource>().lastPlayed = null;
		Do("click MilestonesCanvas BeginDrag");
		// A drag released at -880 snaps to the nearest slot, -900, which is milestone 4 by the
		// -300·(n-1) rule.
		holder.anchoredPosition = new Vector2(-880, 0);
		Do("click MilestonesCanvas EndDrag");
		Assert.Equal("swapClick", LastSound.name);
		Do("wait 1");
		Assert.Equal(-900f, holder.anchoredPosition.x, 0);
		Assert.Equal("Milestone 4 - reach 200", Find("MilestoneName").GetComponent<Text>().text);
		Assert.Equal("Cosmic shadow", Find("MilestonePerk").GetComponent<Text>().text);
		// The centred milestone is drawn at scale 1.2 and the one it left returns to 1.
		Assert.Equal(1.2f, Find("Milestone 4 - reach 200").transform.localScale.x, 3);
		Assert.Equal(1f, Find("Milestone 2 - reach 50").transform.localScale.x, 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void FirstGiftGives200ThenWaits30Minutes() {
		StartAfterTutorial();
		Assert.True(Shows("GiftButton"));
		// The popup is opened before OpenGift, so its reward text can be read; the first gift is
		// always 200.
		Do("click GiftPopup SetActive True");
		Assert.Equal("+200", Find("GiftRewardText").GetComponent<Text>().text);
		Do("click MainMenuCanvas OpenGift", "click GiftPopup SetActive False");
		Assert.Equal(200, Coins);
		Assert.False(Shows("GiftButton"));
		// The next gift is due about 30 minutes from now, checked as 29 to 30 to allow for time
		// spent in the test.
		Assert.InRange((NextGift - DateTime.Now).TotalMinutes, 29, 30);
		Assert.Empty(Engine.Exceptions);
	}

	// A gift is due once the wait of the gifts opened so far has passed; it gives 30 to 70.
	[Theory]
	[InlineData(1, 29, false, 0)]
	[InlineData(1, 31, true, 120)]
	[InlineData(2, 121, true, 300)]
	[InlineData(3, 301, true, 420)]
	[InlineData(6, 421, true, 420)]
	public void LaterGifts(int opened, int minutesAgo, bool due, int nextWait) {
		// Rows trace the waits: with 1 gift opened the wait is 30 minutes (29 is too early, 31 is
		// due), opening the next sets 120, then 300, then 420. With 6 opened it stays 420.
		ObscuredPrefs.SetInt("GiftsOpened", opened);
		ObscuredPrefs.SetString("LastGiftDate", DateTime.Now.AddMinutes(-minutesAgo).ToString());
		StartAfterTutorial();
		// One short wait lets the menu decide whether the gift button shows.
		Do("wait 0.1");
		Assert.Equal(due, Shows("GiftButton"));
		if (!due) {
			return;
		}
		Do("click GiftPopup SetActive True", "click MainMenuCanvas OpenGift");
		Assert.InRange(Coins, 30, 70);
		// Later gift rewards are multiples of 5 within 30..70.
		Assert.Equal(0, Coins % 5);
		Assert.Equal("+" + Coins, Find("GiftRewardText").GetComponent<Text>().text);
		// The gift just opened sets the next wait, read back from NextGift, with a one-minute
		// allowance below the expected value.
		Assert.InRange((NextGift - DateTime.Now).TotalMinutes, nextWait - 1, nextWait);
	}

	[Fact]
	public void PurchasedCheckpointFliesTo100ThenPlays() {
		// With the purchase flag saved, the checkpoint screen shows the Unlocked panel.
		ObscuredPrefs.SetBool("CheckpointSpacePurchased", true);
		StartAfterTutorial();
		Do("click MainMenuCanvas ButtonCheckpoint");
		Assert.True(Shows("Unlocked"));
		Assert.False(Shows("Locked"));
		Do("click CheckpointCanvas StartCheckpoint", "wait 0.3");
		Assert.True(Game.IsGameStarted());
		// During the flight to 100 the player's collider is off, and the camera follows within 10
		// units.
		Assert.False(PlayerObject.GetComponent<Collider2D>().enabled);
		Assert.InRange(Camera.main.transform.position.y - PlayerObject.transform.position.y, -10f, 10f);
		Assert.True(WaitFor(() => PlayerObject.transform.position.y >= 100f, 2));
		Do("wait 0.1");
		// A tenth of a second after reaching y 100 the collider is back on.
		Assert.True(PlayerObject.GetComponent<Collider2D>().enabled);
		// Space0- modules are spawned at or above the checkpoint height, and the stored checkpoint
		// position is beyond 100.
		Assert.Contains(Engine.SceneObjects, o => o.name.StartsWith("Space0-") && o.name.EndsWith("(Clone)") && o.transform.position.y >= 100f);
		Assert.True(LevelSpawner.GetInstance().GetCheckpointPosition() > 100f);
		// Six rounds of alternating taps at x 480 and x 160, 0.3 s apart, keep the run going for
		// 3.6 s without a game over.
		for (int i = 0; i < 6; i++) {
			Do("tap 480 500", "wait 0.3", "tap 160 500", "wait 0.3");
		}
		Assert.False(Game.isGameOver);
		Assert.True(Game.GetScore() >= 100);
		Assert.False(Shows("CheckpointCanvas"));
		Assert.Empty(Engine.Exceptions);
	}

	// Unpurchased: locked; the start needs a loaded video, shows it and starts with its reward.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void LockedCheckpointNeedsAVideo(bool videoLoaded) {
		StartAfterTutorial();
		if (videoLoaded) {
			// One frame's wait is what lets the rewarded video finish loading.
			Do("wait 0.1");
		}
		// Opened without a frame passing: the video started loading at start and is ready a frame later.
		UIController.GetInstance().ShowCheckpoint();
		Assert.Equal(videoLoaded, AdsController.GetInstance().IsRewardedVideoAvailable());
		Assert.True(Shows("Locked"));
		Assert.False(Shows("Unlocked"));
		string printed = Printed(() => CheckpointUI.GetInstance().StartCheckpoint());
		Assert.Equal(videoLoaded, printed.Contains("Ad: showing rewarded video"));
		Assert.False(Game.IsGameStarted()); // the run starts with the video's reward
		Do("wait 0.3");
		// Only with a loaded video does the run start and the player fly past y 10 after 0.3 s.
		Assert.Equal(videoLoaded, Game.IsGameStarted());
		Assert.Equal(videoLoaded, PlayerObject.transform.position.y > 10f);
		Assert.Empty(Engine.Exceptions);
	}

	// Purchases reach the skins and checkpoint screens before they were ever opened.
	[Fact]
	public void PurchasesReachScreensNotYetShown() {
		StartAfterTutorial();
		// Both purchases complete while only the main menu has been shown. The golden one switches
		// the current player to skin30 at once.
		Unibiller.CompletePurchaseForTest("com.ixbedor.cosmo.golden");
		Unibiller.CompletePurchaseForTest("com.ixbedor.cosmo.checkpoint");
		Assert.Empty(Engine.Exceptions);
		// activeSelf is read because the checkpoint screen itself is not open, so its Locked panel
		// is inactive only through its own flag.
		Assert.False(Find("Locked").activeSelf);
		Assert.Equal("skin30(Clone)", PlayerObject.name);
		Do("click MainMenuCanvas ButtonSkins");
		Assert.True(Shows("SelectGolden"));
		Assert.False(Shows("BuyGolden"));
		Do("key Escape", "wait 0.6", "click MainMenuCanvas ButtonCheckpoint");
		Assert.True(Shows("Unlocked"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CoinsVideoAdds40() {
		StartAfterTutorial();
		Do("wait 0.1");
		AdsController.GetInstance().ShowRewardedVideoCoins();
		Assert.Equal(0, Coins); // paid by the video's reward
		// Coins are checked only after the 0.1 s wait, when the video's reward of 40 has been
		// paid.
		Do("click AdsController ShowRewardedVideoCoins", "wait 0.1");
		Assert.Equal(40, Coins);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LeaderboardsAndAchievementsOpen() {
		StartAfterTutorial();
		// Both buttons run inside one Printed capture, so each Social call must print its own
		// line.
		string printed = Printed(() => Do("click MainMenuCanvas ButtonLeaderboards", "click MainMenuCanvas ButtonAchievements"));
		Assert.Contains("Social: ShowLeaderboardUI", printed);
		Assert.Contains("Social: ShowAchievementsUI", printed);
		Assert.Empty(Engine.Exceptions);
	}

	[Theory]
	[InlineData("winter", true)]
	[InlineData("desert", true)]
	[InlineData("sky", false)]
	public void RocketFailIdlesInWinterAndDesert(string theme, bool idle) {
		StartAfterTutorial();
		// The theme is set directly on the ThemeController before the run starts.
		Find("ThemeController").GetComponent<ThemeController>().theme = theme;
		Do("tap 480 500");
		// Placing the player at y 5 right after the starting tap ends the run, which the wait for
		// GameOverCanvas relies on.
		PlayerObject.transform.position = new Vector3(0, 5, 0);
		Assert.True(WaitFor(() => Shows("GameOverCanvas")));
		Do("wait 0.1");
		// The Idle trigger is expected only in the winter and desert themes, not in sky.
		Assert.Equal(idle, Find("RocketFail").GetComponent<Animator>().IsTriggerSet("Idle"));
		Assert.Empty(Engine.Exceptions);
	}
}
