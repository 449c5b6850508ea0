// Small working replacement for the iTween plugin's iTweenPath, written for this project: a named list of world points; enabled paths are
// registered, and iTweenPath.GetPath(name) reads the last enabled one with that name (names compared at call time).
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour {
	static readonly List<iTweenPath> enabledPaths = new List<iTweenPath>();

	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	void OnEnable() {
		enabledPaths.Add(this);
	}

	void OnDisable() {
		enabledPaths.Remove(this);
	}

	// The named path's points, or null when no enabled iTweenPath has that name.
	public static Vector3[] GetPath(string requestedName) {
		iTweenPath path = enabledPaths.FindLast(p => p != null && p.pathName == requestedName);
		return path == null ? null : path.nodes.ToArray();
	}
}
