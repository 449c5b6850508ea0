/*
 * Callbacks raised when a web view page starts and finishes loading.
 */
using UnityEngine;

public interface IWebViewListener {
	void onPageStarted(string s);
	void onPageFinished(string s);
}
