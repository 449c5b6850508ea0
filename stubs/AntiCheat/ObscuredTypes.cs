// Small working replacement for the Anti-Cheat Toolkit's ObscuredTypes, written for this project: ObscuredPrefs keeps values in PlayerPrefs under the same keys (bool as int 1/0), with no encryption; ObscuredInt/ObscuredBool are plain values.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes {
	public static class ObscuredPrefs {
		public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
		public static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
		public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
		public static float GetFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloat(key, defaultValue); }
		public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
		public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue) ?? defaultValue; }
		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
	}

	[System.Serializable]
	public struct ObscuredInt : System.IEquatable<ObscuredInt> {
		/// <summary>
		/// The value is held as given in this public field. The toolkit's ObscuredInt instead keeps
		/// it encrypted in memory under a random key and exposes no plain field.
		/// </summary>
		public int value;
		public ObscuredInt(int value) { this.value = value; }
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
		public static implicit operator int(ObscuredInt o) { return o.value; }
		public static bool operator ==(ObscuredInt a, ObscuredInt b) { return a.value == b.value; }
		public static bool operator !=(ObscuredInt a, ObscuredInt b) { return a.value != b.value; }
		public bool Equals(ObscuredInt other) { return value == other.value; }
		public override bool Equals(object obj) { return obj is ObscuredInt o ? o.value == value : obj is int i && i == value; }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}

	[System.Serializable]
	public struct ObscuredBool : System.IEquatable<ObscuredBool> {
		public bool value;
		public ObscuredBool(bool value) { this.value = value; }
		public static implicit operator ObscuredBool(bool v) { return new ObscuredBool(v); }
		public static implicit operator bool(ObscuredBool o) { return o.value; }
		public static bool operator ==(ObscuredBool a, ObscuredBool b) { return a.value == b.value; }
		public static bool operator !=(ObscuredBool a, ObscuredBool b) { return a.value != b.value; }
		public bool Equals(ObscuredBool other) { return value == other.value; }
		public override bool Equals(object obj) { return obj is ObscuredBool o ? o.value == value : obj is bool b && b == value; }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}
}
