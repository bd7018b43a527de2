/// <summary>
/// Dungeon/story のリクエストパラメータ（元は匿名型 new { ... }。名前が失われたもの）。
/// </summary>
public class en<T>
{
	public T mst_dungeon_id;

	public en(T mst_dungeon_id)
	{
		this.mst_dungeon_id = mst_dungeon_id;
	}
}
