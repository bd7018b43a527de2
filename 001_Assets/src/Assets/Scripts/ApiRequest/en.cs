/// <summary>
/// 値ひとつのリクエストパラメータ
/// JsonMapper で {"value": 値} になる
/// </summary>
public class en<T>
{
	public T value;

	public en(T value)
	{
		this.value = value;
	}
}
