/*
 * A global message bus keyed by MsgType. Each type holds one multicast Action<object>, and Send
 * calls it with the optional parameter.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 全局消息
/// </summary>
public static class Message
{
	private static Dictionary<MsgType, Action<object>> _list = new Dictionary<MsgType, Action<object>>();

	public static void AddListener(MsgType type, Action<object> listener)
	{
		if (_list.ContainsKey(type))
		{
			// Removing before adding keeps the same delegate from being registered twice.
			_list[type] -= listener;
			_list[type] += listener;
		}
		else
			_list[type] = listener;
	}

	public static void RemoveListener(MsgType type, Action<object> listener)
	{
		if (!_list.ContainsKey(type))
			return;
		_list[type] -= listener;
		if (_list[type] == null)
		{
			// Empty entries are removed, so Send on that type does nothing.
			_list.Remove(type);
		}
	}

	public static void Send(MsgType type, object param = null)
	{
		Action<object> handler;
		if (_list.TryGetValue(type, out handler))
		{
			handler(param);
		}
	}
}
