using System;
using System.Globalization;

/// <summary>
/// 一日の中の時刻（マスターの "HH:mm:ss" など）。
/// </summary>
public class TimeOfDay
{
	public TimeSpan time { get; private set; }

	public TimeOfDay(TimeSpan time)
	{
		this.time = time;
	}

	/// <summary>
	/// 書式に従って読む。空や読めない値は null
	/// </summary>
	public static TimeOfDay Parse(string value, string format)
	{
		DateTime dateTime;
		if (string.IsNullOrEmpty(value) || !DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
		{
			return null;
		}
		return new TimeOfDay(dateTime.TimeOfDay);
	}
}
