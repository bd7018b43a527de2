/// <summary>
/// クエスト（ワールド）情報
/// </summary>
public class QuestInfoData
{
	/// <summary>
	/// イベントの繰り返し mst_world.repeat_type
	/// </summary>
	public enum EventRepeatType
	{
		/// <summary>毎週 mst_world.weekly の曜日（0:日曜～6:土曜）に開催、その日の23:59まで</summary>
		WEEKLY = 1,
	}
}
