using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using GoogleMobileAds.Api;
using I2.Loc;
using UnityEngine;
using Xunit;

// The engine's scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the start's own scene with typed commands, from a fresh app start each test.
/// </summary>
public abstract class Play {

	protected Play() {
		NewProcess();
	}

	/// <summary>What a new process of the app starts with: no scene, no prefs, statics as loaded.</summary>
	protected static void NewProcess() {
		Engine.Reset();
		UnityEngine.Random.InitState(7);
		UIController.IsShowButton = true;
		UIController.IsCreate = true;
		UnibillKosmo.isInit = false;
		typeof(LocalizationManager).GetField("currentLanguage", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		foreach (FieldInfo f in typeof(Unibiller).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType))) {
			f.SetValue(null, null);
		}
		typeof(RewardBasedVideoAd).GetField("loaded", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(RewardBasedVideoAd.Instance, false);
	}

	/// <summary>Starts the app; prefs set before it are what a previous session saved.</summary>
	protected void Start() {
		Program.Boot(null);
	}

	/// <summary>Starts the app as a player who has finished the tutorial before.</summary>
	protected void StartAfterTutorial() {
		ObscuredPrefs.SetBool("TutorialDone", true);
		Start();
	}

	protected static void Do(params string[] commands) {
		foreach (string command in commands) {
			Assert.True(Program.Execute(command), command);
		}
	}

	/// <summary>What the engine and the game printed while it played.</summary>
	protected static string Printed(Action play) {
		TextWriter saved = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			play();
		} finally {
			Console.SetOut(saved);
		}
		return output.ToString();
	}

	protected static GameObject Find(string name) {
		return Engine.SceneObjects.First(o => o.name == name);
	}

	protected static bool Shows(string name) {
		return Find(name).activeInHierarchy;
	}

	protected static GameObject PlayerObject => PlayerSpawner.player;
	protected static PlayerController Player => PlayerSpawner.player.GetComponent<PlayerController>();
	protected static GameController Game => GameController.GetInstance();
	protected static int Coins => ObscuredPrefs.GetInt("coins");

	protected static AudioClip LastSound => SoundController.GetInstance().GetComponent<AudioSource>().lastPlayed;

	/// <summary>Waits until the condition holds, at most the given game seconds.</summary>
	protected static bool WaitFor(Func<bool> condition, float seconds = 10f) {
		for (int frame = 0; frame < seconds * 60; frame++) {
			if (condition()) {
				return true;
			}
			Engine.Step();
		}
		return condition();
	}
}
