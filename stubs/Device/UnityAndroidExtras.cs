// Stand-in for the Android extras plugin: no device; a toast is printed and kept in lastToast.
using UnityEngine;

public class UnityAndroidExtras {
	public static readonly UnityAndroidExtras instance = new UnityAndroidExtras();

	public string lastToast;

	UnityAndroidExtras() {}

	public void makeToast(string message, int length) {
		lastToast = message;
		Debug.Log("Toast: " + message);
	}
}
