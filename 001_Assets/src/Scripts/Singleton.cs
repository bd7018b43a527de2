/// <summary>
/// MonoBehaviour ではないシングルトン（Config など）。GI() で唯一のインスタンスを返す。
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static readonly object padlock_ = new object();
	private static T instance_;

	public static T GI()
	{
		if (instance_ == null)
		{
			lock (padlock_)
			{
				if (instance_ == null)
				{
					instance_ = new T();
				}
			}
		}
		return instance_;
	}
}
