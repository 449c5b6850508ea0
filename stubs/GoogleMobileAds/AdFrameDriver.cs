// Stand-in for the Google Mobile Ads SDK: the hidden object through which its loads and closes happen on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Common {
	// Update runs every frame whatever Time.timeScale (an open ad sets it to 0), so frames are counted, not time:
	// an action queued in frame N runs in the driver's Update of frame N+1 or later, never inside the call that queued it.
	internal class AdFrameDriver : MonoBehaviour {
		static AdFrameDriver driver;
		static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

		internal static void Later(Action action) {
			if (driver == null) {
				// None yet, or destroyed with the engine's scene (a reset): what was queued for that world is dropped.
				queue.Clear();
				GameObject go = new GameObject("GoogleMobileAds stand-in driver");
				DontDestroyOnLoad(go);
				driver = go.AddComponent<AdFrameDriver>();
			}
			queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
		}

		void Update() {
			if (driver != this) return;
			int frame = Time.frameCount;
			List<Action> due = new List<Action>();
			queue.RemoveAll(e => { if (e.Key >= frame) return false; due.Add(e.Value); return true; });
			foreach (Action a in due) a();
		}
	}
}
