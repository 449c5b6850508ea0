/*
 * Checks the game's ads, purchases and saved counters through the same command-driven runs. Die
 * starts a run, drops the player at rest at a chosen point and waits for a named screen, so the
 * point chosen decides how the run ends. Ad behaviour is read from what the game prints, captured
 * with Printed. Purchases are completed straight through Unibiller.CompletePurchaseForTest.
 * Counters are seeded before Start so they read as saved by an earlier session.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : Play {

	const string Golden = "com.ixbedor.cosmo.golden";

	// Starts a run, puts the player at p still, and waits for the revive or game-over screen.
	static void Die(Vector3 p, string screen = "GameOverCanvas") {
		Do("tap 480 500", "wait 0.2");
		PlayerObject.transform.position = p;
		PlayerObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		// WaitFor gives up after 10 game seconds, and the screen's name becomes the failure
		// message.
		Assert.True(WaitFor(() => Shows(screen)), screen);
	}

	static bool Flag(string key) => ObscuredPrefs.GetBool(key);

	[Fact]
	public void CoinsKeptAcrossTryAgain() {
		StartAfterTutorial();
		Do("tap 480 500", "wait 0.2");
		// Dropping onto the first visible pickup pays one coin before the run ends.
		Die(Engine.SceneObjects.First(g => g.tag == "PickUp" && g.activeInHierarchy).transform.position);
		Assert.Equal(1, Coins);
		// TryAgain reloads the scene; the coin count sits in prefs, so it and its label survive
		// the reload.
		Do("click UIController TryAgain", "wait 0.5");
		Assert.Equal(1, Coins);
		Assert.Equal("1", Find("Coins").GetComponent<Text>().text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ReviveMoveArrivesAndEnablesCollider() {
		ObscuredPrefs.SetBool("AdsRemoved", true);
		StartAfterTutorial();
		// At height 15 the run ends on the revive screen, and with ads removed Revive needs no
		// video.
		Die(new Vector3(0, 15, 0), "ReviveCanvas");
		float y = Find("LevelSpawner").transform.position.y - 0.66f;
		CircleCollider2D c = PlayerObject.GetComponent<CircleCollider2D>();
		Do("click ReviveCanvas Revive", "wait 0.25");
		// The player is expected to move to 0.66 below LevelSpawner: still on the way at 0.25
		// seconds with the collider off, then there, collider on, within 0.3 seconds more.
		Assert.False(c.enabled);
		Assert.NotEqual(y, PlayerObject.transform.position.y, 1);
		Assert.True(WaitFor(() => c.enabled, 0.3f));
		Assert.Equal(y, PlayerObject.transform.position.y, 1);
		Assert.Same(SoundController.GetInstance().jump, LastSound);
		Assert.Empty(Engine.Exceptions);
	}

	[Theory]
	[InlineData("TryAgain", false)]
	[InlineData("HomePage", false)]
	[InlineData("TryAgain", true)]
	public void BannerASecondAfterReloadUnlessAdsRemoved(string method, bool removed) {
		ObscuredPrefs.SetBool("AdsRemoved", removed);
		StartAfterTutorial();
		// The banner is expected between 0.9 and 1.1 seconds after the reload, and never once ads
		// are removed.
		string early = Printed(() => Do("click UIController " + method, "wait 0.9"));
		string late = Printed(() => Do("wait 0.2"));
		Assert.DoesNotContain("Ad: showing banner", early);
		Assert.Equal(!removed, late.Contains("Ad: showing banner"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void InterstitialOnSixthGameOverPausesThenResumes() {
		ObscuredPrefs.SetInt("GamesSinceInterstitial", 5);
		StartAfterTutorial();
		// This reload is what readies an interstitial (compare the next test's first row). With 5
		// saved, the game-over below is the sixth, so one shows and the counter resets to 0.
		Do("click UIController TryAgain", "wait 0.5");
		Die(new Vector3(0, 8, 0));
		Assert.Equal(0, ObscuredPrefs.GetInt("GamesSinceInterstitial"));
		Assert.Contains("Ad: showing interstitial", Printed(() => Assert.True(WaitFor(() => Time.timeScale == 0, 2))));
		Assert.Equal(0, AudioListener.volume);
		// While the interstitial is up, time and sound are stopped, and both return within a tenth
		// of a second.
		Do("wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Assert.Empty(Engine.Exceptions);
	}

	// The counter resets only when one shows: none ready, ads removed, too soon.
	[Theory]
	[InlineData(5, false, false, 6)]
	[InlineData(5, true, true, 5)]
	[InlineData(0, false, true, 1)]
	public void NoInterstitialKeepsCounting(int saved, bool removed, bool request, int after) {
		ObscuredPrefs.SetInt("GamesSinceInterstitial", saved);
		ObscuredPrefs.SetBool("AdsRemoved", removed);
		StartAfterTutorial();
		// Without this reload no interstitial is ready. So 5 goes to 6 with none ready, ads
		// removed keeps 5, and 0 only reaches 1.
		if (request) {
			Do("click UIController TryAgain", "wait 0.5");
		}
		string log = Printed(() => { Die(new Vector3(0, 8, 0)); Do("wait 1.5"); });
		Assert.DoesNotContain("Ad: showing interstitial", log);
		Assert.Equal(after, ObscuredPrefs.GetInt("GamesSinceInterstitial"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ReviveByVideoPausesAndRequestsANewOne() {
		StartAfterTutorial();
		AdsController ads = AdsController.GetInstance();
		// The rewarded video is available only after one frame has run.
		Assert.False(ads.IsRewardedVideoAvailable());
		Do("wait 0.1");
		Assert.True(ads.IsRewardedVideoAvailable());
		Die(new Vector3(0, 15, 0), "ReviveCanvas");
		Assert.Contains("Ad: showing rewarded video", Printed(() => ReviveCanvas.GetInstance().Revive()));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		// On the next step the reward arrives: the revive is used up, and time and sound return. A
		// new video is ready one step after that.
		Assert.True(ReviveController.GetInstance().canRevive); // revived by the video's reward, not before
		Engine.Step();
		Assert.False(ReviveController.GetInstance().canRevive);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Assert.False(ads.IsRewardedVideoAvailable());
		Engine.Step();
		Assert.True(ads.IsRewardedVideoAvailable());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void VideoEvery4To8GamesOnlyWhenLoaded() {
		ObscuredPrefs.SetInt("GamesSinceVideo", 8);
		StartAfterTutorial();
		AdsController ads = AdsController.GetInstance();
		// Saved 8: this first check counts up to 9 but fails because no video has loaded yet.
		// After the load, shows among 60 further checks must fall 4 to 8 apart, giving between 8
		// and 15.
		Assert.False(ads.ShouldShowVideo());
		Assert.Equal(9, ObscuredPrefs.GetInt("GamesSinceVideo"));
		Do("wait 0.1");
		Assert.True(ads.ShouldShowVideo());
		int last = 0, shown = 0;
		for (int g = 1; g <= 60; g++) {
			if (ads.ShouldShowVideo()) {
				Assert.InRange(g - last, 4, 8);
				last = g;
				shown++;
			}
		}
		Assert.InRange(shown, 8, 15);
	}

	[Fact]
	public void PricesReadOnStart() {
		// Blanked first, so the asserted prices can only come from reading them during Start.
		UnibillKosmo.GoldenKosmoPrice = UnibillKosmo.checkpointSpacePrice = "";
		Start();
		Assert.Equal("$1.99", UnibillKosmo.GoldenKosmoPrice);
		Assert.Equal("$2.99", UnibillKosmo.checkpointSpacePrice);
	}

	[Fact]
	public void UnpaidPurchasesShowLoadingAndGrantNothing() {
		bool loading = false;
		// Subscribed before Start. At each failure the loading screen is expected up, and after
		// the click it is expected gone.
		Unibiller.onPurchaseFailed += e => loading = Shows("LoadingIAPCanvas");
		StartAfterTutorial();
		foreach (string m in new[] { "UnibillKosmo PurchaseRemoveAds", "UnibillKosmo PurchaseGoldenKosmo", "UnibillKosmo PurchaseCheckpointSpace", "MainMenuCanvas ButtonRemoveAds" }) {
			loading = false;
			Do("click " + m);
			Assert.True(loading, m);
			Assert.False(Shows("LoadingIAPCanvas"), m);
		}
		// None of the four clicks grants anything, and both buy buttons stay visible.
		Assert.False(Flag("AdsRemoved") || Flag("30") || Flag("CheckpointSpacePurchased"));
		Assert.True(Shows("RemoveAdsButton"));
		Assert.True(Find("BuyGolden").activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CompletedPurchasesGrant() {
		// With 4 saved starts this start is the fifth, so GoldCharacter shows until the golden
		// purchase hides it.
		ObscuredPrefs.SetInt("StartGame", 4);
		StartAfterTutorial();
		Assert.True(Shows("GoldCharacter"));
		Unibiller.CompletePurchaseForTest("com.ixbedor.cosmo.removeads");
		Assert.True(Flag("AdsRemoved"));
		// Cleared after each grant so the next grant's effect can be told apart; the golden
		// purchase is expected to set it again.
		ObscuredPrefs.SetBool("AdsRemoved", false);
		Unibiller.CompletePurchaseForTest("com.ixbedor.cosmo.checkpoint");
		Assert.True(Flag("CheckpointSpacePurchased"));
		Do("click MainMenuCanvas ButtonCheckpoint");
		Assert.True(Shows("Unlocked"));
		Assert.False(Shows("Locked"));
		Do("click UIController HideCheckpoint", "wait 0.6");
		ObscuredPrefs.SetBool("AdsRemoved", false);
		Unibiller.CompletePurchaseForTest(Golden);
		Assert.True(Flag("30") && Flag("AdsRemoved"));
		// The skin swap takes effect on the next frame, when the player becomes skin 30.
		Do("wait 0.1");
		Assert.Equal("skin30(Clone)", PlayerObject.name);
		Assert.False(Shows("GoldCharacter"));
		Assert.False(Find("BuyGolden").activeSelf);
		Assert.True(Find("SelectGolden").activeSelf);
		Do("tap 480 500");
		Assert.Equal("goldenJump", LastSound.name);
		Assert.Empty(Engine.Exceptions);
	}

	// The handlers of the first scene's UnibillKosmo serve the reloaded scene, once.
	[Fact]
	public void PurchaseAfterReloadGrantsOnceInTheNewScene() {
		StartAfterTutorial();
		Do("click UIController HomePage", "wait 0.5");
		string log = Printed(() => Unibiller.CompletePurchaseForTest(Golden));
		// A single unlock message means the purchase is handled once, not once per scene loaded so
		// far.
		Assert.Single(Regex.Matches(log, "GOLDEN KOSMO successfully unlocked"));
		Do("wait 0.1");
		Assert.Equal("skin30(Clone)", PlayerObject.name);
		Assert.False(Find("BuyGolden").activeSelf);
		Assert.Empty(Engine.Exceptions);
	}
}
