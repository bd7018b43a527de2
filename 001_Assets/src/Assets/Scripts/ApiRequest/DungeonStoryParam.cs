/// <summary>
/// Dungeon/story のリクエストパラメータ（元は匿名型 new { ... }）。
/// </summary>
public class DungeonStoryParam<T>
{
	public T mst_dungeon_id;

	public DungeonStoryParam(T mst_dungeon_id)
	{
		this.mst_dungeon_id = mst_dungeon_id;
	}
}
