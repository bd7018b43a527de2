// Stand-in for the LocalPush local-notification plug-in (a device service, not rebuilt): alarms are accepted and
// logged with Debug.Log; no notification is shown.
using UnityEngine;

public class LocalPush
{
	public enum EFFECT_TYPE
	{
		GREEN,
	}

	public static void setAlarm(string name, string title, string message, int secondsFromNow, bool repeat, EFFECT_TYPE effect)
	{
		Debug.Log("LocalPush: alarm \"" + message + "\" in " + secondsFromNow + "s");
	}

	public static void cancelAlarm()
	{
		Debug.Log("LocalPush: cancel all alarms");
	}
}
