/*
 * Callbacks for an alert dialog's positive and negative buttons.
 */
using UnityEngine;

public interface IAlertViewListener 
{
	void onAlertButtonClicked(string s);
	void onAlertNegativeButtonClicked(string s);
}
