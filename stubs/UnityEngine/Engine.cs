// Stand-in for the Unity engine (not Unity itself): plain, minimal, nothing drawn or heard. The frame loop and the host API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static List<(Object obj, double due)> destroys = new List<(Object, double)>();
		static Dictionary<int, Action> levels = new Dictionary<int, Action>();
		static double fixedAcc;
		internal static bool quit, loading;

		public static int ScreenWidth { get; set; } = 640;
		public static int ScreenHeight { get; set; } = 1120;
		public static bool QuitRequested => quit;
		// Exceptions thrown by scripts: printed and kept here, and the frame goes on (as Unity logs them).
		public static List<Exception> Exceptions { get; } = new List<Exception>();
		public static IEnumerable<GameObject> SceneObjects => objects.Where(g => g.inScene).ToArray();

		public static void RegisterLevel(int index, Action build) { levels[index] = build; }
		public static void RegisterResource(string path, Object asset) { Resources.registered[path] = asset; }
		public static void UsePrefsFile(string path) { PlayerPrefs.Use(path); }
		public static GameObject CreatePrefab(string name) => new GameObject(name) { template = true };
		public static void PressKey(KeyCode key) { Input.nextKeys.Add(key); }
		public static void Touch(float x, float y) {
			Input.nextTouches.Add(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began, fingerId = Input.nextTouches.Count });
		}

		public static void LoadLevel(int index) {
			foreach (GameObject g in objects.ToArray())
				if (g.inScene && g.transform.par is null && !g.keep) DestroyNow(g);
			Time.lvl = 0;
			Application.loadedLevel = index;
			// As a scene loads: every object is built and wired first, then the scripts wake in order.
			loading = true;
			try { if (levels.TryGetValue(index, out Action build)) build(); } finally { loading = false; }
			foreach (MonoBehaviour m in scripts.ToArray()) if (m.go.live) Activate(m);
		}

		public static void ApplicationPause(bool paused) {
			foreach (MonoBehaviour m in scripts.ToArray()) if (!m.destroyed && m.go.live) Send(m, "OnApplicationPause", paused);
		}

		public static void Run(float seconds) {
			int n = Mathf.RoundToInt(seconds * 60);
			for (int i = 0; i < n && !quit; i++) Step();
		}

		public static void Step() {
			// Every frame is a fixed sixtieth of a second, so Run(0.5) steps 30 frames whatever
			// the wall clock does. In Unity, a frame's length follows real time.
			const float frame = 1f / 60;
			Time.ut += frame;
			float dt = Time.deltaTime = frame * Time.timeScale;
			Time.t += dt;
			Time.lvl += dt;
			Time.frameCount++;
			Input.BeginFrame();
			foreach (MonoBehaviour m in scripts.ToArray())
				if (!m.started && !m.destroyed && m.on && m.go.live) { m.started = true; Send(m, "Start"); }
			fixedAcc += dt;
			float fd = Time.fixedDeltaTime;
			while (fixedAcc >= fd - 1e-6) {
				fixedAcc -= fd;
				Time.deltaTime = fd;
				Each("FixedUpdate");
				Physics2D.Step(fd);
			}
			Time.deltaTime = dt;
			Each("Update");
			RunInvokes();
			Each("LateUpdate");
			Camera.CheckVisible();
			foreach (var d in destroys.ToArray())
				if (d.due <= Time.t) { destroys.Remove(d); DestroyNow(d.obj); }
			if (Application.pending is int level) { Application.pending = null; LoadLevel(level); }
			Input.EndFrame();
		}

		public static void Reset() {
			foreach (GameObject g in objects.ToArray()) if (g.transform.par is null) DestroyNow(g);
			objects.Clear(); scripts.Clear(); destroys.Clear(); invokes.Clear(); levels.Clear(); Exceptions.Clear();
			Resources.registered.Clear();
			PlayerPrefs.Use(null); PlayerPrefs.data.Clear();
			Time.t = Time.ut = Time.lvl = fixedAcc = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Input.nextKeys.Clear(); Input.nextTouches.Clear(); Input.EndFrame();
			quit = false;
			Application.pending = null;
			Application.loadedLevel = 0;
			AudioListener.volume = 1;
			Social.reported.Clear();
			Physics2D.pairs.Clear();
		}

		// Messages, found by name (private too) through the class hierarchy, cached per type.
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Find(Type type, string name) {
			if (methods.TryGetValue((type, name), out MethodInfo mi)) return mi;
			for (Type t = type; mi == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = mi;
		}
		internal static void Send(MonoBehaviour m, string name, object arg = null) {
			MethodInfo mi = Find(m.GetType(), name);
			if (mi == null) return;
			int n = mi.GetParameters().Length;
			try {
				mi.Invoke(m, n == 0 ? null : n == 1 ? new[] { arg } : throw new ArgumentException(name + " takes no more than one argument"));
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
		}
		internal static void Report(Exception e) {
			Exceptions.Add(e);
			string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			Console.Out.WriteLine(e.GetType().Name + ": " + e.Message + (where == null ? "" : " " + where));
		}
		static void Each(string name) {
			foreach (MonoBehaviour m in scripts.ToArray())
				if (m.started && !m.destroyed && m.on && Find(m.GetType(), name) != null && m.go.live) Send(m, name);
		}
		internal static void SendAll(GameObject g, string name, object arg) {
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour m && !m.destroyed) Send(m, name, arg);
		}

		// Lifecycle.
		internal static void Activate(MonoBehaviour m) {
			if (m.destroyed) return;
			if (!m.awoken) { m.awoken = true; Send(m, "Awake"); }
			if (m.on && !m.enableSent && !m.destroyed && m.go.live) { m.enableSent = true; Send(m, "OnEnable"); }
		}
		internal static void EnableChanged(MonoBehaviour m) {
			if (!m.awoken || m.destroyed || !m.go.live) return;
			if (m.on && !m.enableSent) { m.enableSent = true; Send(m, "OnEnable"); }
			else if (!m.on && m.enableSent) { m.enableSent = false; Send(m, "OnDisable"); }
		}
		internal static void Refresh(GameObject g, bool was) {
			if (g.live == was || loading) return;
			if (was) Deactivate(g); else ActivateTree(g);
		}
		static void ActivateTree(GameObject g) {
			if (!g.live) return;
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour m) Activate(m);
			foreach (Transform k in g.transform.kids.ToArray()) ActivateTree(k.go);
		}
		static void Deactivate(GameObject g) {
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour m && m.enableSent) { m.enableSent = false; Send(m, "OnDisable"); }
			foreach (Transform k in g.transform.kids.ToArray()) Deactivate(k.go);
		}
		static void DestroyNow(Object o) {
			if (o.destroyed) return;
			if (o is GameObject g) {
				g.transform.par?.kids.Remove(g.transform);
				g.transform.par = null;
				Farewell(g);
				objects.RemoveAll(x => x.destroyed);
				scripts.RemoveAll(x => x.destroyed);
			} else if (o is Transform) {
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			} else if (o is Component c) {
				if (c is MonoBehaviour m) Bye(m);
				c.destroyed = true;
				c.go.comps.Remove(c);
				scripts.RemoveAll(x => x.destroyed);
			} else o.destroyed = true;
		}
		static void Farewell(GameObject g) {
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour m) Bye(m);
			foreach (Transform k in g.transform.kids.ToArray()) Farewell(k.go);
			g.destroyed = true;
			foreach (Component c in g.comps) c.destroyed = true;
		}
		static void Bye(MonoBehaviour m) {
			if (m.enableSent) { m.enableSent = false; Send(m, "OnDisable"); }
			if (m.awoken) Send(m, "OnDestroy");
		}

		// Invoke and InvokeRepeating, on scaled time.
		class Inv { public MonoBehaviour m; public string name; public double due; public float rate; public bool dead; }
		static List<Inv> invokes = new List<Inv>();
		internal static void AddInvoke(MonoBehaviour m, string name, float time, float rate) {
			invokes.Add(new Inv { m = m, name = name, due = Time.t + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour m, string name) {
			foreach (Inv i in invokes) if (ReferenceEquals(i.m, m) && (name == null || i.name == name)) i.dead = true;
		}
		static void RunInvokes() {
			foreach (Inv i in invokes.Where(x => x.due <= Time.t).OrderBy(x => x.due).ToArray()) {
				while (!i.dead && !i.m.destroyed && i.due <= Time.t) {
					if (i.rate > 0) i.due += i.rate; else if (i.rate == 0) i.due = Time.t + 1e-9; else i.dead = true;
					MethodInfo mi = null;
					for (Type t = i.m.GetType(); mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
						mi = t.GetMethod(i.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (mi == null) { Debug.LogError("Trying to Invoke method: " + i.m.GetType().Name + "." + i.name + " couldn't be called."); i.dead = true; break; }
					try { mi.Invoke(i.m, null); } catch (TargetInvocationException e) { Report(e.InnerException); }
				}
			}
			invokes.RemoveAll(i => i.dead || i.m.destroyed);
		}
	}

	public static class Time {
		internal static double t, ut, lvl;
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// This stays the frame's time even inside FixedUpdate, where Unity's Time.time returns
		/// Time.fixedTime instead.
		/// </summary>
		public static float time => (float)t;
		public static float unscaledTime => (float)ut;
		public static float timeSinceLevelLoad => (float)lvl;
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { None, Escape, RightArrow, LeftArrow }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input {
		internal static List<KeyCode> nextKeys = new List<KeyCode>(), keys = new List<KeyCode>();
		internal static List<Touch> nextTouches = new List<Touch>();
		/// <summary>
		/// A touch from Engine.Touch is seen for one frame only, in phase Began, and no Moved or
		/// Ended phase follows. A real finger stays in Input.touches across frames until it lifts.
		/// </summary>
		static Touch[] current = new Touch[0];
		internal static void BeginFrame() {
			keys.AddRange(nextKeys); nextKeys.Clear();
			current = nextTouches.ToArray(); nextTouches.Clear();
		}
		internal static void EndFrame() { keys.Clear(); current = new Touch[0]; }
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static int touchCount => current.Length;
		public static Touch[] touches => (Touch[])current.Clone();
	}

	public static class Application {
		internal static int? pending;
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) { pending = index; }
		/// <summary>
		/// This only sets a flag that makes Run stop before its next frame, and no script gets
		/// OnApplicationQuit, unlike Unity's player.
		/// </summary>
		public static void Quit() { Engine.quit = true; Console.Out.WriteLine("Application.Quit"); }
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Console.Out.WriteLine(message ?? "Null"); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + (message ?? "Null")); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + (message ?? "Null")); }
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, object> data = new Dictionary<string, object>();
		static string file;
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;

		// File: three lines an entry: type (int, float, string), key, value (backslash, newline and CR escaped).
		internal static void Use(string path) {
			file = path;
			// No file: prefs stay in memory as they are (a test sets them before booting); Reset clears them.
			if (path == null) return;
			data.Clear();
			if (!File.Exists(path)) return;
			string[] l = File.ReadAllLines(path);
			for (int i = 0; i + 2 < l.Length; i += 3) {
				string v = l[i + 2];
				data[l[i + 1]] = l[i] == "int" ? int.Parse(v, inv) : l[i] == "float" ? float.Parse(v, inv) : (object)Unescape(v);
			}
		}
		static string Unescape(string s) {
			var b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; b.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c); } else b.Append(s[i]);
			}
			return b.ToString();
		}
		public static void Save() {
			if (file == null) return;
			var w = new System.Text.StringBuilder();
			foreach (var kv in data) {
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string v = kv.Value is float f ? f.ToString("R", inv) : kv.Value is int n ? n.ToString(inv)
					: ((string)kv.Value).Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
				w.Append(type).Append('\n').Append(kv.Key).Append('\n').Append(v).Append('\n');
			}
			File.WriteAllText(file, w.ToString());
		}
		/// <summary>
		/// Every Set rewrites the whole file at once, while Unity keeps changes in memory until
		/// Save or a normal quit.
		/// </summary>
		static void Set(string key, object value) { data[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => data.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) => data.ContainsKey(key);
	}

	public static class Resources {
		internal static Dictionary<string, Object> registered = new Dictionary<string, Object>();
		public static Object Load(string path) {
			if (registered.TryGetValue(path, out Object o)) return o;
			string f = Path.Combine(AppContext.BaseDirectory, "Resources", path), dir = Path.GetDirectoryName(f);
			if (!File.Exists(f)) f = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(f) + ".*").OrderBy(x => x).FirstOrDefault() : null;
			// Whatever file is found comes back as a TextAsset holding its text, including the
			// first match of path.* in name order when no exact name exists. Unity returns the
			// asset in its own imported type and looks only in the project's Resources folders.
			return f == null ? null : new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) };
		}
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}
}
