// Small working replacement for the iTween plugin, written for this project: MoveTo ("position" as Vector3 or Transform, "path", "time", "easetype", "looptype", "movetopath", "oncomplete"), ShakePosition ("x", "y", "time"), DrawLine, Hash.
// Tweens run in Update on Time.deltaTime (frozen while timeScale is 0). Ease curves: linear and easeOutSine;
// every other EaseType name (and an unknown name string) moves linearly. Paths run straight from point to point, time split by segment length.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType {
		linear, spring, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic
	}
	/// <summary>
	/// iTween's LoopType also has pingPong; this stub has only none and loop, so a "pingPong"
	/// looptype string fails to parse here and gives none.
	/// </summary>
	public enum LoopType { none, loop }

	static readonly List<iTween> running = new List<iTween>();

	bool shake, started, stopped, moveToPath;
	float duration, elapsed, shakeX, shakeY;
	EaseType ease;
	LoopType loop;
	string onComplete;
	Vector3 target, origin;
	Vector3[] path, points;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// A trailing odd argument is dropped here, whereas iTween's Hash logs an error and returns
		// null when the argument count is odd.
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		if (target == null || args == null) return;
		Vector3[] path = null;
		Vector3 position = target.transform.position;
		if (args.Contains("path")) {
			path = args["path"] as Vector3[];
			if (path == null || path.Length == 0) { Debug.LogWarning("iTween.MoveTo: empty path on " + target.name); return; }
			position = path[path.Length - 1];
		} else if (args["position"] is Transform) {
			position = ((Transform)args["position"]).position;
		} else if (args["position"] is Vector3) {
			position = (Vector3)args["position"];
		}
		Stop(target, false);
		iTween tween = target.AddComponent<iTween>();
		tween.target = position;
		tween.path = path;
		tween.moveToPath = !args.Contains("movetopath") || Convert.ToBoolean(args["movetopath"]);
		tween.duration = Number(args, "time", 1f);
		// Without an easetype this stub moves linearly, whereas iTween's default ease is
		// easeOutExpo.
		tween.ease = Ease(args["easetype"]);
		tween.loop = Loop(args["looptype"]);
		tween.onComplete = args["oncomplete"] as string;
		running.Add(tween);
	}

	public static void ShakePosition(GameObject target, Hashtable args) {
		if (target == null || args == null) return;
		Stop(target, true);
		iTween tween = target.AddComponent<iTween>();
		tween.shake = true;
		tween.shakeX = Mathf.Abs(Number(args, "x", 0f));
		tween.shakeY = Mathf.Abs(Number(args, "y", 0f));
		tween.duration = Number(args, "time", 1f);
		running.Add(tween);
	}

	public static void DrawLine(Transform[] line, Color color) {
		Gizmos.color = color;
		for (int i = 1; i < line.Length; i++) Gizmos.DrawLine(line[i - 1].position, line[i].position);
	}

	// Ends the running move (or shake) tween on the object; a stopped shake puts the object back first.
	static void Stop(GameObject target, bool shakes) {
		running.RemoveAll(t => t == null || t.stopped);
		foreach (iTween t in running.ToArray()) {
			if (t.gameObject != target || t.shake != shakes) continue;
			if (t.shake && t.started) t.transform.position = t.origin;
			t.End();
		}
	}

	static float Number(Hashtable args, string key, float fallback) {
		return args.Contains(key) && args[key] != null ? Convert.ToSingle(args[key]) : fallback;
	}

	static EaseType Ease(object value) {
		if (value is EaseType) return (EaseType)value;
		EaseType ease;
		return value is string && Enum.TryParse((string)value, true, out ease) ? ease : EaseType.linear;
	}

	static LoopType Loop(object value) {
		if (value is LoopType) return (LoopType)value;
		LoopType loop;
		return value is string && Enum.TryParse((string)value, true, out loop) ? loop : LoopType.none;
	}

	static float Curve(EaseType ease, float t) {
		return ease == EaseType.easeOutSine ? Mathf.Sin(t * Mathf.PI / 2f) : t;
	}

	void Update() {
		if (stopped) return;
		if (!started) Begin();
		elapsed += Time.deltaTime;
		if (shake) {
			if (elapsed >= duration) { transform.position = origin; Finish(); return; }
			transform.position = origin + new Vector3(UnityEngine.Random.Range(-shakeX, shakeX), UnityEngine.Random.Range(-shakeY, shakeY), 0f);
			return;
		}
		if (elapsed >= duration) {
			if (loop == LoopType.none || duration <= 0f) {
				Place(1f);
				if (loop == LoopType.none) Finish();
				return;
			}
			elapsed %= duration;
		}
		Place(Curve(ease, elapsed / duration));
	}

	void Begin() {
		started = true;
		origin = transform.position;
		if (shake) return;
		List<Vector3> list = new List<Vector3>();
		if (path == null || moveToPath) list.Add(origin);
		if (path != null) list.AddRange(path); else list.Add(target);
		points = list.ToArray();
	}

	// Puts the object at fraction f (0..1) of the way along its points, by distance.
	void Place(float f) {
		if (points.Length == 1 || f <= 0f) { transform.position = points[0]; return; }
		if (f >= 1f) { transform.position = points[points.Length - 1]; return; }
		float total = 0f;
		for (int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
		float left = f * total;
		for (int i = 1; i < points.Length; i++) {
			float length = Vector3.Distance(points[i - 1], points[i]);
			if (left <= length && length > 0f) { transform.position = Vector3.Lerp(points[i - 1], points[i], left / length); return; }
			left -= length;
		}
		transform.position = points[points.Length - 1];
	}

	void End() {
		stopped = true;
		running.Remove(this);
		Destroy(this);
	}

	void Finish() {
		GameObject owner = gameObject;
		End();
		if (string.IsNullOrEmpty(onComplete)) return;
		foreach (MonoBehaviour script in owner.GetComponents<MonoBehaviour>()) {
			if (script == null || script is iTween) continue;
			MethodInfo method = script.GetType().GetMethod(onComplete, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null) method.Invoke(script, null);
		}
	}

	void OnDestroy() {
		running.Remove(this);
	}
}
