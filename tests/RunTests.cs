/*
 * Drives whole runs of the game through Play's typed commands and checks what the scene, prefs and
 * sounds show afterwards. Each test begins from the fresh process the base constructor sets up. It
 * seeds any prefs a previous session would have saved, then boots with Start or StartAfterTutorial
 * before sending any command. Place, Climb and HitEnemy move the player by hand instead of
 * playing: Place sets a resting position and steps one frame, Climb repeats it in half-unit steps,
 * and HitEnemy lands on the nearest enemy. Timed checks count on each wait advancing frames, so
 * the waits bracket when a screen must or must not be up.
 */
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : Play {

	/// <summary>
	/// Each read goes through PlayerSpawner.player again, so these follow whatever player object
	/// exists after a reload or a skin swap.
	/// </summary>
	static Vector3 Pos => PlayerObject.transform.position;
	static Rigidbody2D Body => PlayerObject.GetComponent<Rigidbody2D>();
	static string Sound => LastSound.name;
	static string TextOf(string name) => Find(name).GetComponent<Text>().text;

	// Places the player, at rest, for one frame.
	static void Place(float x, float y) {
		PlayerObject.transform.position = new Vector3(x, y, 0);
		// Velocity is zeroed so physics does not carry the player off the set spot during the
		// single step.
		Body.velocity = Vector2.zero;
		Engine.Step();
	}

	// Straight up the middle in half units, through the spawner's trigger and the marks.
	static void Climb(float y) {
		// Each height is set directly, so no fall builds up between steps. Starting from 0 with y
		// 9, it places the player at 0, 0.5, up to 8.5: eighteen frames, ending just under the
		// target.
		for (float h = Pos.y; h < y; h += .5f) {
			Place(0, h);
		}
	}

	static void HitEnemy() {
		// Only the height difference decides which enemy is chosen; x is ignored. First throws if
		// no object named Enemy exists.
		Vector3 e = Engine.SceneObjects.Where(o => o.name == "Enemy").Select(o => o.transform.position).OrderBy(p => Mathf.Abs(p.y - Pos.y)).First();
		Place(e.x, e.y);
	}

	[Fact]
	public void TapInTheMenuStartsTheRun() {
		StartAfterTutorial();
		Assert.True(Shows("MainMenuCanvas"));
		// A tap at x 480 jumps right and one at x 160 jumps left, so this tap both starts the run
		// and makes the first jump.
		Do("tap 480 500", "wait 1");
		Assert.True(Game.IsGameStarted());
		Assert.True(Shows("InGameCanvas"));
		Assert.False(Shows("MainMenuCanvas"));
		Assert.True(PlayerObject.transform.position.y > 1f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void FirstGameTeachesRightLeftThenEither() {
		Start();
		Do("tap 480 500", "wait 0.8");
		// A timescale below 1 means play is slowed while the hint is up.
		Assert.True(Shows("JumpRight") && Time.timeScale < 1);
		// A tap on the wrong side is expected to leave the JumpRight hint in place.
		Do("tap 160 500", "wait 0.1");
		Assert.True(Shows("JumpRight"));
		Do("tap 480 500", "wait 0.8");
		Assert.False(Shows("JumpRight"));
		Assert.True(Shows("JumpLeft") && Time.timeScale < 1);
		// The arrow key is expected to count as a left jump, just like a left tap.
		Do("key LeftArrow", "wait 0.8");
		Assert.True(Shows("JumpMore") && Time.timeScale < 1);
		Do("tap 160 500", "wait 0.3");
		Assert.False(Shows("JumpMore"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SlowTutorialClimberIsToldToJumpFaster() {
		Start();
		// The four taps clear the first hints. The waits then bracket the JumpFaster hint: not
		// shown at 4.5 seconds, shown by 5.5 seconds.
		Do("tap 480 500", "tap 480 500", "tap 160 500", "tap 160 500", "wait 4.5");
		Assert.False(Shows("JumpFaster"));
		Do("wait 1");
		Assert.True(Shows("JumpFaster"));
		// Reaching 9 hides the hint. The run must then end within WaitFor's 10 game seconds, and
		// that first game marks the tutorial as done.
		Climb(9);
		Assert.False(Shows("JumpFaster"));
		Assert.True(WaitFor(() => Game.isGameOver));
		Assert.False(GameController.TutorialGame);
		Assert.True(ObscuredPrefs.GetBool("TutorialDone"));
	}

	[Fact]
	public void TapsAndArrowsJumpThatWay() {
		StartAfterTutorial();
		Do("tap 480 500", "wait 0.5", "tap 160 500", "wait 0.1");
		Assert.True(Body.velocity.x < 0);
		Do("key RightArrow", "wait 0.1");
		Assert.True(Body.velocity.x > 0);
		// A tap high on the screen, at y 1000, is expected not to change direction: velocity stays
		// positive from the last right jump.
		Do("tap 160 1000", "wait 0.1");
		Assert.True(Body.velocity.x > 0);
		Do("key LeftArrow", "wait 0.1");
		Assert.True(Body.velocity.x < 0);
		Do("tap 480 500", "wait 0.1");
		Assert.True(Body.velocity.x > 0);
		Assert.True(Find("Main Camera").transform.position.y > 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ScoreIsHeightAndTheLevelBuildsAhead() {
		StartAfterTutorial();
		Do("tap 480 500");
		Climb(80);
		// The last placed height is just under 80, so the score falls between 79 and 80, and the
		// label shows its whole part.
		Assert.InRange(Game.score, 79f, 80f);
		Assert.Equal(((int)Game.score).ToString(), TextOf("Score"));
		Assert.Equal(7f, Find("Tutorial-0(Clone)").transform.position.y);
		Assert.Contains(Engine.SceneObjects, o => o.name.StartsWith("Sky2-"));
		Do("wait 1");
		float cam = Find("Main Camera").transform.position.y, w1 = Find("WallSky1").transform.position.y, w2 = Find("WallSky2").transform.position.y;
		// The two sky walls are expected to sit 18 units apart, with the higher one between 4
		// below and 9 above the camera.
		Assert.Equal(18f, Mathf.Abs(w1 - w2));
		Assert.InRange(Mathf.Max(w1, w2) - cam, -4f, 9f);
		Do("wait 4");
		// After 4 more seconds, the first tutorial piece, now far below, is expected to be
		// deactivated.
		Assert.False(Find("Tutorial-0(Clone)").activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void StarsPayCoinsAndWallsSpark() {
		StartAfterTutorial();
		// Three left jumps in a row are expected to reach the wall within 2 seconds, spawning a
		// spark and playing the hit sound.
		Do("tap 480 500", "key LeftArrow", "wait 0.4", "key LeftArrow", "wait 0.4", "key LeftArrow");
		Assert.True(WaitFor(() => Engine.SceneObjects.Any(o => o.name == "WallParticle(Clone)"), 2));
		Assert.Equal("hit", Sound);
		Climb(12);
		// The first star, with doubleStars off, pays 1 and the second, with it on, pays 2, giving
		// 3 coins. Only stars whose collider is still enabled are picked, so the second pick is a
		// new star.
		foreach (bool twice in new[] { false, true }) {
			Player.doubleStars = twice;
			Vector3 star = Engine.SceneObjects.First(o => o.name == "Star" && o.GetComponent<Collider2D>().enabled).transform.position;
			Place(star.x, star.y);
		}
		Assert.Equal(3, Coins);
		Assert.Equal("collect", Sound);
		Assert.Equal("3", TextOf("Coins"));
		Assert.Empty(Engine.Exceptions);
	}

	[Theory]
	[InlineData(true, true)]
	[InlineData(false, true)]
	[InlineData(false, false)]
	public void EnemyKillOffersARevive(bool adsRemoved, bool video) {
		// Set before Start, so it reads as a purchase from a previous session.
		ObscuredPrefs.SetBool("AdsRemoved", adsRemoved);
		StartAfterTutorial();
		Do("tap 480 500");
		Climb(13);
		HitEnemy();
		Do("wait 1");
		Assert.True(Shows("ReviveCanvas"));
		// One second after the hit, the revive countdown bar is expected to be between 0.7 and
		// 0.85 full.
		Assert.InRange(Find("FilledBar").GetComponent<Image>().fillAmount, .7f, .85f);
		Assert.Equal(adsRemoved, Shows("ReviveForFree"));
		Assert.NotEqual(adsRemoved, Shows("ReviveForVideo"));
		UnityAndroidExtras.instance.lastToast = null;
		Do("key Escape"); // no back on the revive screen: a toast, and the countdown goes on
		Assert.Equal("Back Button is unavailable on this screen", UnityAndroidExtras.instance.lastToast);
		Assert.False(Shows("PauseCanvas"));
		if (!video) { // no video ready: the ad stand-in's flag, as Play clears it
			typeof(RewardBasedVideoAd).GetField("loaded", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(RewardBasedVideoAd.Instance, false);
		}
		// Without a video the click shows Error while the countdown keeps running. The run is
		// still alive 3.6 seconds after the click and over by 4.1 seconds.
		Do("click ReviveCanvas Revive", "wait 0.6");
		if (!video) {
			Assert.True(Shows("Error"));
			Do("wait 3");
			Assert.False(Game.isGameOver);
			Do("wait 0.5");
			Assert.True(Game.isGameOver);
			return;
		}
		Assert.True(Shows("RevivedTapCanvas"));
		// After the revive the player sits above the revive cloud. A second enemy hit is expected
		// to reach GameOverCanvas within half a second.
		Assert.True(Pos.y > Find("ReviveCloudSky(Clone)").transform.position.y);
		HitEnemy();
		Do("wait 0.5");
		Assert.True(Shows("GameOverCanvas"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void GameOverKeepsTheBestAndTryAgainRestarts() {
		StartAfterTutorial();
		Do("tap 480 500");
		Climb(9);
		// Climb(9) ends at 8.5, so the saved best is 8. The game-over screen is expected between
		// 0.3 and 0.45 seconds after the run ends.
		Assert.True(WaitFor(() => Game.isGameOver));
		Do("wait 0.3");
		Assert.False(Shows("GameOverCanvas"));
		Do("wait 0.15");
		Assert.True(Shows("GameOverCanvas"));
		Assert.Equal(8, ObscuredPrefs.GetInt("HighScore"));
		Assert.False(Shows("RewardMilestone"));
		Do("click UIController TryAgain", "wait 0.2");
		Assert.True(Shows("Reach100"));
		Assert.False(Shows("ButtonMenu"));
		Assert.Equal(8f, Find("HighScoreMark").transform.position.y);
		Assert.True(ObscuredPrefs.GetFloat("TotalPlayTime") > 1);
		Do("tap 480 500");
		// Climbing to about 9.5 passes the saved best of 8, which plays the bestBeaten sound.
		Climb(10);
		Assert.Equal("bestBeaten", Sound);
		Do("wait 0.3");
		Assert.False(Shows("Reach100"));
		Do("click UIController HomePage", "wait 0.2");
		Assert.True(Shows("ButtonMenu"));
		Assert.False(Shows("Reach100"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EscapeOrBackgroundPausesTheRun() {
		StartAfterTutorial();
		// The 2 seconds before the tap matter. BackgroundPausesOnlyAPlayedRun tapping without them
		// is expected to get no pause.
		Do("wait 2", "tap 480 500", "wait 0.3", "background");
		Assert.True(Shows("PauseCanvas") && Time.timeScale == 0 && AudioListener.volume == 0);
		Do("foreground", "click UIController HidePause");
		Assert.True(!Shows("PauseCanvas") && Time.timeScale == 1 && AudioListener.volume == 1);
		Do("key Escape");
		Assert.True(Shows("PauseCanvas") && Time.timeScale == 0 && AudioListener.volume == 0);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BackClosesTheTopScreenThenQuits() {
		StartAfterTutorial();
		// Each Escape closes only the topmost screen: first the language menu, then options. Quit
		// is requested only once no screen is left.
		Do("click UIController ShowOptions", "click LanguageMenu SetActive True", "key Escape");
		Assert.False(Shows("LanguageMenu"));
		Assert.True(Shows("OptionsCanvas"));
		Do("key Escape", "wait 0.6");
		Assert.False(Shows("OptionsCanvas") || Engine.QuitRequested);
		Do("key Escape");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void MilestoneUnlocksItsSkinOnce() {
		StartAfterTutorial();
		GameObject rock = new GameObject("Rock"); // not the player: the milestone lets it through
		rock.AddComponent<Rigidbody2D>();
		rock.AddComponent<CircleCollider2D>();
		rock.transform.position = Find("Milestone1").transform.position;
		// The step runs with the body on the milestone before any run starts, so the flag checked
		// below could only come from it.
		Engine.Step();
		Assert.False(ObscuredPrefs.GetBool("Milestone1"));
		Do("tap 480 500");
		Climb(26);
		// Climbing to 26 passes the first milestone. That sets its flag and skin 25's flag, and
		// reports 100 to Social under the milestone's name.
		Assert.True(ObscuredPrefs.GetBool("Milestone1") && ObscuredPrefs.GetBool("25"));
		Assert.Equal(100.0, Social.reported["Milestone1"]);
		Assert.Equal("milestone", Sound);
		HitEnemy();
		Do("click ReviveCanvas GameOver", "wait 0.5");
		// The reward screen follows the game-over and skin 25 becomes current. After TryAgain the
		// milestone stays inactive, so it pays only once.
		Assert.True(Shows("RewardMilestone"));
		Assert.Equal(25, ObscuredPrefs.GetInt("CurrentSkin"));
		Do("click UIController TryAgain", "wait 0.2");
		Assert.False(Find("Milestone1").activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Theory]
	[InlineData(1, "defaultJump", "defaultDeath")]
	[InlineData(30, "goldenJump", "goldenDeath")]
	public void SoundsFollowEventsAndMuteToggles(int skin, string jump, string death) {
		StartAfterTutorial();
		Assert.Equal(1f, PlayerPrefs.GetFloat("volume"));
		// The skin is selected before the tap, so the first jump already plays that skin's sound.
		Do("click PlayerSpawner SelectPlayer " + skin, "tap 480 500");
		Assert.Equal(jump, Sound);
		Do("click SoundController Mute");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("soundOff", Find("SoundButton").GetComponent<Image>().sprite.name);
		Do("click SoundController Mute");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("soundOn", Find("SoundButton").GetComponent<Image>().sprite.name);
		Climb(5);
		HitEnemy();
		// HitEnemy steps one frame, so the death sound is expected on that same frame.
		Assert.Equal(death, Sound);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(7, true)]
	public void GameOverActsOnceAndOffersAVideoInTurn(int games, bool offer) {
		ObscuredPrefs.SetInt("GamesSinceVideo", games);
		ObscuredPrefs.SetInt("HighScore", 50);
		StartAfterTutorial();
		Do("tap 480 500", "wait 0.1");
		// The second call must change nothing: each counter moves by one, and the saved best of 50
		// stays above this short run. With 7 games since the last video the offer shows and that
		// counter returns to 0; with 0 it only becomes 1.
		Game.GameOver();
		Game.GameOver();
		Do("wait 0.5");
		Assert.Equal(offer, Shows("VideoRewardOffer"));
		Assert.Equal(offer ? 0 : 1, ObscuredPrefs.GetInt("GamesSinceVideo"));
		Assert.Equal(1, ObscuredPrefs.GetInt("GamesSinceInterstitial"));
		Assert.Equal(50, ObscuredPrefs.GetInt("HighScore"));
	}

	[Theory]
	[InlineData(4, false, true)]
	[InlineData(4, true, false)]
	[InlineData(5, false, false)]
	public void GoldCharacterShowsOnEveryFifthAppStart(int starts, bool adsRemoved, bool shows) {
		ObscuredPrefs.SetInt("StartGame", starts);
		ObscuredPrefs.SetBool("AdsRemoved", adsRemoved);
		StartAfterTutorial();
		// With 4 saved starts this start is the fifth, so the character shows unless ads were
		// removed; with 5 it is the sixth. The HomePage reload hides it and does not count as a
		// start.
		Assert.Equal(shows, Shows("GoldCharacter"));
		Do("click UIController HomePage", "wait 0.2");
		Assert.False(Shows("GoldCharacter"));
		Assert.Equal(starts + 1, ObscuredPrefs.GetInt("StartGame"));
	}

	[Fact]
	public void SavedMuteOutlivesStartAndPause() {
		// The volume lives in PlayerPrefs, not ObscuredPrefs.
		PlayerPrefs.SetFloat("volume", 0f);
		StartAfterTutorial();
		Assert.Equal(0f, AudioListener.volume);
		Do("click UIController ShowOptions");
		Assert.Equal("soundOff", Find("SoundButton").GetComponent<Image>().sprite.name);
		Do("click UIController HideOptions", "wait 0.6", "tap 480 500", "key Escape", "click UIController HidePause");
		Assert.Equal(0f, AudioListener.volume);
	}

	[Theory]
	[InlineData("click UIController ShowOptions")]
	[InlineData("click GiftPopup SetActive True")]
	[InlineData("click UIController ShowSkins")]
	public void ScreensOverTheMenuKeepTheRunFromStarting(string open) {
		StartAfterTutorial();
		// With any of these screens open, neither the tap nor the arrow starts a run, so the
		// player stays below 0.5.
		Do(open, "tap 480 500", "key RightArrow", "wait 0.5");
		Assert.False(Game.IsGameStarted());
		Assert.True(Pos.y < .5f);
	}

	[Theory]
	[InlineData("wait 3")]
	[InlineData("tap 480 500")]
	public void BackgroundPausesOnlyAPlayedRun(string before) {
		StartAfterTutorial();
		Do(before, "wait 0.5", "background");
		Assert.False(Shows("PauseCanvas"));
		Assert.Equal(1f, Time.timeScale);
	}
}
