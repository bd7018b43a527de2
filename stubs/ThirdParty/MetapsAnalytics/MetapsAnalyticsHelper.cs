// Stand-in for the Metaps analytics plug-in helper (a service, not rebuilt): each event is accepted and logged
// with Debug.Log; nothing is sent.
using UnityEngine;

public static class MetapsAnalyticsHelper
{
	// チュートリアル
	public const string TUTORIAL_SUBCATEGORY_START = "tutorial_start";
	public const string TUTORIAL_SUBCATEGORY_FINISH = "tutorial_finish";

	// ダンジョンでの石の消費
	public const string DUNGEON_SUBCATEGORY_START_NOWEND = "dungeon_start_nowend";
	public const string DUNGEON_SUBCATEGORY_START_EXPUP = "dungeon_start_expup";
	public const string DUNGEON_SUBCATEGORY_CONTINUE = "dungeon_continue";
	public const string DUNGEON_SUBCATEGORY_NOWEND = "dungeon_nowend";

	public static void TrackEventTutorial(string subCategory)
	{
		Debug.Log("MetapsAnalytics: tutorial " + subCategory);
	}

	public static void TrackSpendDungeon(string subCategory, int gem)
	{
		Debug.Log("MetapsAnalytics: spend dungeon " + subCategory + " " + gem);
	}

	public static void TrackSpendGacha(int gachaId, bool isContinuous)
	{
		Debug.Log("MetapsAnalytics: spend gacha " + gachaId + (isContinuous ? " continuous" : " single"));
	}
}
