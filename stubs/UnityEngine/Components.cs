// Stand-in for the Unity engine (not Unity itself): plain, minimal, nothing drawn or heard (a sound played is printed). Components that hold values, assets, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public int pixelWidth => Engine.ScreenWidth;
		public int pixelHeight => Engine.ScreenHeight;
		/// <summary>
		/// Returns the first live object tagged MainCamera that has a Camera, without checking that
		/// Camera's own enabled flag. Unity's Camera.main skips disabled cameras.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject g in Engine.objects)
					if (g.tag == "MainCamera" && g.live && g.GetComponent<Camera>() is Camera c) return c;
				return null;
			}
		}
		// After Update: OnBecameVisible for an object with an enabled Renderer whose position comes into the orthographic view (again after leaving it, as in Unity).
		internal static void CheckVisible() {
			Camera cam = main;
			if (cam is null) return;
			Vector3 c = cam.transform.position;
			float h = cam.orthographicSize, w = h * cam.pixelWidth / cam.pixelHeight;
			foreach (GameObject g in Engine.objects.ToArray()) {
				if (!g.live) continue;
				foreach (Component k in g.comps.ToArray()) {
					if (k is not Renderer r || !r.enabled || r.destroyed) continue;
					Vector3 p = g.transform.position;
					bool visible = Math.Abs(p.x - c.x) <= w && Math.Abs(p.y - c.y) <= h;
					// Only OnBecameVisible is sent, and it is judged by the object's position
					// against the main camera. Unity also sends OnBecameInvisible and tests the
					// renderer's bounds against every camera.
					if (visible && !r.seen) Engine.SendAll(g, "OnBecameVisible", null);
					r.seen = visible;
				}
			}
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		[NonSerialized] internal bool seen;
	}
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Animator : Behaviour {
		List<string> triggers = new List<string>();
		/// <summary>
		/// A trigger stays set until ResetTrigger because no state machine consumes it. In Unity, a
		/// transition that uses a trigger clears it.
		/// </summary>
		public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public bool IsTriggerSet(string name) => triggers.Contains(name);
	}

	public class ParticleSystem : Component {
		public float emissionRate = 10;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public AudioClip lastPlayed;
		public bool isPlaying { get; private set; }
		public void Play() { Heard(clip); isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { Heard(clip); }
		// Nothing is heard: the sound is printed, unless the listener is muted.
		void Heard(AudioClip played) {
			lastPlayed = played;
			if (AudioListener.volume > 0) Console.WriteLine("Sound: " + played?.name);
		}
	}
	public class AudioListener : Behaviour {
		public static float volume { get; set; } = 1;
	}

	public class Sprite : Object {
		public Sprite() { }
	}
	public class AudioClip : Object { }
	public class TextAsset : Object {
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
		public override string ToString() => text;
	}

	public static class Gizmos {
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
		public AddComponentMenu(string menuName, int order) { }
	}

	// Sign-in service stand-in: no account; each call prints a line and is remembered.
	public static class Social {
		public static Dictionary<string, double> reported = new Dictionary<string, double>();
		public static void ShowLeaderboardUI() { Console.Out.WriteLine("Social: ShowLeaderboardUI"); }
		public static void ShowAchievementsUI() { Console.Out.WriteLine("Social: ShowAchievementsUI"); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			reported[achievementID] = progress;
			Console.Out.WriteLine("Social: ReportProgress " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
			callback?.Invoke(true);
		}
	}
}
