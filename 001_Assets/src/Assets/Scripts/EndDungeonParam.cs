/// <summary>
/// Dungeon/endDungeon のリクエストパラメータ（元は匿名型 new { ... }）。
/// 項目名は結果（QuestResultData）と同じ。
/// </summary>
public class EndDungeonParam<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12>
{
	public T1 endType;
	public T2 clearTime;
	public T3 clearRank;
	public T4 exp;
	public T5 fureaiPoint;
	public T6 coin;
	public T7 dropItemList;
	public T8 killEnemyNumList;
	public T9 trapNumList;
	public T10 maxDamage;
	public T11 maxOverkillDamage;
	public T12 totalOverkillDamage;

	public EndDungeonParam(T1 endType, T2 clearTime, T3 clearRank, T4 exp, T5 fureaiPoint, T6 coin, T7 dropItemList, T8 killEnemyNumList, T9 trapNumList, T10 maxDamage, T11 maxOverkillDamage, T12 totalOverkillDamage)
	{
		this.endType = endType;
		this.clearTime = clearTime;
		this.clearRank = clearRank;
		this.exp = exp;
		this.fureaiPoint = fureaiPoint;
		this.coin = coin;
		this.dropItemList = dropItemList;
		this.killEnemyNumList = killEnemyNumList;
		this.trapNumList = trapNumList;
		this.maxDamage = maxDamage;
		this.maxOverkillDamage = maxOverkillDamage;
		this.totalOverkillDamage = totalOverkillDamage;
	}
}
