// Stand-in for the LocalPush local-notification plug-in (a device service, not rebuilt): the device's schedule of
// alarms is held in Scheduled (set adds one, cancel clears them all) and logged with Debug.Log; none is ever shown.
using System.Collections.Generic;
using UnityEngine;

public class LocalPush
{
	public enum EFFECT_TYPE
	{
		GREEN,
	}

	// the alarms waiting on the device (their messages)
	public static readonly List<string> Scheduled = new List<string>();

	public static void setAlarm(string name, string title, string message, int secondsFromNow, bool repeat, EFFECT_TYPE effect)
	{
		Scheduled.Add(message);
		Debug.Log("LocalPush: alarm \"" + message + "\" in " + secondsFromNow + "s");
	}

	public static void cancelAlarm()
	{
		Scheduled.Clear();
		Debug.Log("LocalPush: cancel all alarms");
	}
}
