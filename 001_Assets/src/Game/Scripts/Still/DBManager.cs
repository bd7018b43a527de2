/// <summary>
/// DB の管理。MemoryFormStillSetting が DBResult の別名を using しているが、いま使うメンバーはない。
/// </summary>
public class DBManager
{
	/// <summary>
	/// DB 処理の結果
	/// </summary>
	public enum DBResult
	{
	}
}
