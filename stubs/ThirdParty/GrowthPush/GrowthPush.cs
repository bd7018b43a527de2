// Stand-in for the GrowthPush remote-notification plug-in (a service, not rebuilt): tags are accepted and logged
// with Debug.Log; nothing is sent.
using UnityEngine;

public class GrowthPush
{
	public static void SetTag(string name, string value)
	{
		Debug.Log("GrowthPush: tag " + name + "=" + value);
	}
}
