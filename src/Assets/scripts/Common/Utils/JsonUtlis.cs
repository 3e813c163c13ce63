/*
 * Converts dictionaries with any key type to JSON and back, going through string keys because JSON
 * object keys are strings.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 字典与 json 互转(json 对象的键只能是字符串)
/// </summary>
public static class JsonUtlis
{
	public static string DicToJson<TKey, TValue>(Dictionary<TKey, TValue> dic)
	{
		var dicStr = new Dictionary<string, TValue>();
		foreach (var pair in dic)
		{
			// Two keys with the same ToString text make Add throw.
			dicStr.Add(pair.Key.ToString(), pair.Value);
		}
		return JsonMapper.ToJson(dicStr);
	}

	public static Dictionary<TKey, TValue> JsonToDic<TKey, TValue>(string json)
	{
		var dic = new Dictionary<TKey, TValue>();
		// Null or empty JSON gives an empty dictionary, not an exception.
		if (string.IsNullOrEmpty(json))
			return dic;

		var dicStr = JsonMapper.ToObject<Dictionary<string, TValue>>(json);
		foreach (var pair in dicStr)
		{
			// Enum keys are parsed by name, which matches the ToString used when saving; other
			// keys use Convert.ChangeType, so "3" becomes int 3.
			dic.Add((TKey)(typeof(TKey).IsEnum ? Enum.Parse(typeof(TKey), pair.Key) : Convert.ChangeType(pair.Key, typeof(TKey))), pair.Value);
		}
		return dic;
	}
}
