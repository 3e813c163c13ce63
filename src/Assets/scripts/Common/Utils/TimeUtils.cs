using System;
using System.Globalization;

/// <summary>
/// 时间转换: utc 秒数 <-> 本地时间
/// </summary>
public static class TimeUtils
{
	private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// 当前 utc 秒数
	/// </summary>
	public static uint UtcSecond
	{
		get { return ToUtcSecond(DateTime.UtcNow); }
	}

	public static uint ToUtcSecond(DateTime time)
	{
		// Example: 1970-01-02 00:00 UTC gives 86400.
		return (uint)(time.ToUniversalTime() - EPOCH).TotalSeconds;
	}

	/// <summary>
	/// "yyyy-MM-dd HH:mm:ss" 本地时间
	/// </summary>
	public static uint ToUtcSecond(string time)
	{
		return string.IsNullOrEmpty(time) ? 0 : ToUtcSecond(FromStrTimeDec(time));
	}

	/// <summary>
	/// utc 秒数转本地时间
	/// </summary>
	public static DateTime FromEpochSeconds(uint seconds)
	{
		return EPOCH.AddSeconds(seconds).ToLocalTime();
	}

	public static DateTime FromStrTimeDec(string time)
	{
		DateTime result;
		// When the parse fails, result stays DateTime.MinValue.
		DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out result);
		return result;
	}

	public static int DaysToSeconds(int days)
	{
		// Example: 3 days gives 259200.
		return days * 86400;
	}

	/// <summary>
	/// 现在是否在 [begin, end] 之间
	/// </summary>
	public static bool TodayInRange(string begin, string end)
	{
		if (string.IsNullOrEmpty(begin) || string.IsNullOrEmpty(end))
			return false;

		DateTime now = DateTime.Now;
		// Both ends are inclusive and compared in local time; an end that cannot be parsed becomes
		// MinValue, so the result is false.
		return now >= FromStrTimeDec(begin) && now <= FromStrTimeDec(end);
	}
}
