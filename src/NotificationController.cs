/*
 * Schedules local notifications through the ELAN plugin with localized messages, and cancels them.
 * LocalizeNotifications has to run before Send24hNotification, because the message fields stay
 * null until it fills them. Both send methods use ID 923, the same ID RemoveNotifications cancels
 * directly.
 */
using UnityEngine;
using I2.Loc;
using System;

public class NotificationController : MonoBehaviour {
	public static NotificationController instance;
	
	string notification_1;
	string notification_2;
	string notification_3;
	string notification_4;
	string notification_5;
	string notification_6;
	string notification_7;
	string notification_8;
	
	ELANNotification testNotification;
	string testNotificationText = "this is Kosmo test notification";
	
	/// <summary>
	/// Each Awake overwrites instance, so GetInstance returns the most recently awakened one.
	/// </summary>
	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {

	}

	void SendAllNotifications(){
		Send24hNotification ();
	}

	void Send24hNotification(){
		string notification = notification_2;
		int delay =24;

		// Range(0, 2) yields 0 or 1, so notification_2 and notification_3 are each picked about
		// half the time.
		int rint = UnityEngine.Random.Range (0, 2);
		switch(rint){
		case 1:
			notification = notification_3;
			break;
		}
		
		testNotification = new ELANNotification();              
		testNotification.fullClassName = "com.unity3d.player.UnityPlayerNativeActivity";
		testNotification.message = notification;
		testNotification.title = "Kosmo Test";
		testNotification.repetition = 0;
		// 24 * 60 puts 1440 in the delay field, while SendTestNotification passes its 300
		// unscaled.
		testNotification.delay = delay * 60;
		testNotification.useSound = true;
		testNotification.soundName = "bing";
		testNotification.useVibration = false;
		testNotification.ID = 923;
		testNotification.send();
	}

	void SendTestNotification(){
		string notification = testNotificationText;
		int delay = 300;
		
		testNotification = new ELANNotification();              
		testNotification.fullClassName = "com.unity3d.player.UnityPlayerNativeActivity";
		testNotification.message = notification;
		testNotification.title = "Kosmo Test";
		testNotification.repetition = 0;
		testNotification.delay = delay;
		testNotification.useSound = true;
		testNotification.soundName = "bing";
		testNotification.useVibration = false;
		testNotification.ID = 923;
		testNotification.send();
	}

	void OnApplicationPause(bool loseFocus){
		if (loseFocus) {
			return;
		}
	}

	void RemoveNotifications(){
		Debug.Log ("canceling notifications android");
		ELANManager.CancelLocalNotification (923);
		// testNotification exists only after a send method has run, hence the null check.
		if(testNotification != null)
			testNotification.cancel ();
		ELANManager.CancelAllNotifications ();
		ELANManager.CancelRepeatingNotification();
	}
	
	void LocalizeNotifications(){
		notification_1 = LocalizationManager.GetTermTranslation ("NOTIFICATION1");
		notification_2 = LocalizationManager.GetTermTranslation ("NOTIFICATION2");
		notification_3 = LocalizationManager.GetTermTranslation ("NOTIFICATION3");
		notification_4 = LocalizationManager.GetTermTranslation ("NOTIFICATION4");
		notification_5 = LocalizationManager.GetTermTranslation ("NOTIFICATION5");
		notification_6 = LocalizationManager.GetTermTranslation ("NOTIFICATION6");
		notification_7 = LocalizationManager.GetTermTranslation ("NOTIFICATION7");
	}
	
	public static NotificationController GetInstance(){
		return instance;
	}
}
