/*
 * A timer list polled each frame by Core. Entries fire once or repeat after interval seconds of
 * Time.time. They can be removed by callback or by owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 定时回调, 由 Core 每帧驱动
/// </summary>
public static class TimeManager
{
	private class TimeItem
	{
		public float interval;
		public float nextTime;
		public bool repeat;
		public Action callee;
		/// <summary>
		/// Defaults to the callback's target object, so Remove(object) can clear all timers
		/// registered by an instance.
		/// </summary>
		public object caller;
	}

	private static List<TimeItem> _lstItem = new List<TimeItem>();

	/// <summary>
	/// interval 秒后回调, repeat 为 true 时每 interval 秒回调一次
	/// </summary>
	public static void Add(float interval, Action callee, bool repeat = false, object caller = null)
	{
		// Core 每帧驱动 Update
		_ = Core.inst;
		// Touching Core.inst makes sure the per-frame driver exists before any timer is queued.
		_lstItem.Add(new TimeItem
		{
			interval = interval,
			nextTime = Time.time + interval,
			repeat = repeat,
			callee = callee,
			caller = caller ?? callee.Target
		});
	}

	/// <summary>
	/// 下一帧回调
	/// </summary>
	public static void CallLater(Action callee, object caller = null)
	{
		Add(0, callee, false, caller);
	}

	public static void Remove(Action callee, bool all = true)
	{
		for (int i = 0; i < _lstItem.Count; i++)
		{
			if (_lstItem[i].callee.Equals(callee))
			{
				// i-- keeps the index on the element that moved into the removed slot.
				_lstItem.RemoveAt(i--);
				if (!all)
					return;
			}
		}
	}

	/// <summary>
	/// 移除 caller 的所有回调
	/// </summary>
	public static void Remove(object caller)
	{
		_lstItem.RemoveAll(item => item.caller == caller);
	}

	internal static void Update()
	{
		if (_lstItem.Count == 0)
			return;

		float now = Time.time;
		// Iterating a snapshot lets callbacks add or remove timers. The Contains check skips
		// entries removed earlier in the same frame.
		foreach (var item in _lstItem.ToArray())
		{
			if (item.nextTime > now || !_lstItem.Contains(item))
				continue;

			// Adding to nextTime rather than to now keeps the schedule fixed. A zero interval
			// fires every frame.
			if (item.repeat)
				item.nextTime += item.interval;
			else
				_lstItem.Remove(item);

			item.callee();
		}
	}
}
