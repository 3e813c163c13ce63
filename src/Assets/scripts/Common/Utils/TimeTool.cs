/*
 * Small time helpers: current UTC seconds, and whether two times share a calendar date.
 */
using System;

public static class TimeTool
{
	public static uint GetUtcSecond()
	{
		return TimeUtils.UtcSecond;
	}

	public static bool IsSameDay(DateTime a, DateTime b)
	{
		return a.Date == b.Date;
	}
}
