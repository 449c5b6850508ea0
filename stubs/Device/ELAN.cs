// Stand-in for the ELAN local notifications plugin: no device, nothing is posted; what is scheduled is kept
// in ELANManager.Scheduled (one per ID: sending an ID again replaces it).
using System.Collections.Generic;
using UnityEngine;

public class ELANNotification {
	public string fullClassName, message, title, soundName;
	public int repetition, delay, ID;
	public bool useSound, useVibration;

	public void send() {
		ELANManager.Scheduled.RemoveAll(n => n.ID == ID);
		ELANManager.Scheduled.Add(this);
		Debug.Log("Notification scheduled (id " + ID + ", delay " + delay + ", repetition " + repetition + "): " + title + ": " + message);
	}

	public void cancel() {
		if (ELANManager.Scheduled.Remove(this)) Debug.Log("Notification cancelled (id " + ID + ")");
	}
}

public static class ELANManager {
	public static readonly List<ELANNotification> Scheduled = new List<ELANNotification>();

	public static void CancelLocalNotification(int id) { Scheduled.RemoveAll(n => n.ID == id); }

	public static void CancelAllNotifications() { Scheduled.Clear(); }

	public static void CancelRepeatingNotification() { Scheduled.RemoveAll(n => n.repetition > 0); }
}
