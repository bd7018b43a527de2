/// <summary>
/// JsonMapper で書き出す2つ組の値（元は匿名型 new { ... }。名前が失われたもの）。
/// QuestStartButtonControl.TestJson が latestDungeonDatasId を読み戻す。
/// </summary>
public class JsonPair<T1, T2>
{
	public T1 latestDungeonDatasId;
	public T2 room_order;

	public JsonPair(T1 latestDungeonDatasId, T2 room_order)
	{
		this.latestDungeonDatasId = latestDungeonDatasId;
		this.room_order = room_order;
	}
}
