// Small working replacement for the iTween plugin's iTweenPath, written for this project: a named list of world points; enabled paths are
// registered, and iTweenPath.GetPath(name) reads the last enabled one with that name (names compared at call time, case-insensitive).
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour {
	static readonly List<iTweenPath> enabledPaths = new List<iTweenPath>();

	public string pathName = "";
	public Color pathColor = new Color(0f, 1f, 1f);
	public List<Vector3> nodes = new List<Vector3>();

	void OnEnable() {
		enabledPaths.Remove(this);
		enabledPaths.Add(this);
	}

	void OnDisable() {
		enabledPaths.Remove(this);
	}

	void OnDestroy() {
		enabledPaths.Remove(this);
	}

	void OnDrawGizmos() {
		if (nodes != null) iTween.DrawLine(nodes.ToArray(), pathColor);
	}

	// The named path's points, or null when no enabled iTweenPath has that name.
	public static Vector3[] GetPath(string requestedName) {
		for (int i = enabledPaths.Count - 1; i >= 0; i--) {
			iTweenPath path = enabledPaths[i];
			if (path != null && path.nodes != null && string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase)) return path.nodes.ToArray();
		}
		return null;
	}
}
