/*
 * Persistent url-to-response cache held in memory and mirrored to one binary file. The private
 * constructor loads the file when the class is first used. Every SetString rewrites the whole
 * file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 接口返回的缓存(以 url 为键), 存在 persistentDataPath, 重启后仍在; 断网时用
/// </summary>
public class APICache
{
	private const string FILE_NAME = "api_cache";

	private static readonly APICache _inst = new APICache();
	public static APICache inst { get { return _inst; } }

	private string _path;
	private Dictionary<string, string> _dictCache = new Dictionary<string, string>();

	private APICache()
	{
		_path = Path.Combine(Application.persistentDataPath, FILE_NAME);
		if (!File.Exists(_path))
			return;

		try
		{
			// Layout: an int32 entry count, then key and value pairs as BinaryWriter
			// length-prefixed strings, matching Save.
			using (var reader = new BinaryReader(File.OpenRead(_path)))
			{
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					string key = reader.ReadString();
					_dictCache[key] = reader.ReadString();
				}
			}
		}
		catch (System.Exception e) when (e is IOException || e is System.FormatException)
		{
			_dictCache.Clear(); // cut or spoilt (the app killed while saving): start again with an empty cache
		}
	}

	public bool HasKey(string url)
	{
		return _dictCache.ContainsKey(url);
	}

	public string GetString(string url)
	{
		string value;
		return _dictCache.TryGetValue(url, out value) ? value : null;
	}

	public void SetString(string url, string value)
	{
		// Adding an existing url overwrites its value.
		_dictCache[url] = value;
		Save();
	}

	private void Save()
	{
		using (var writer = new BinaryWriter(File.Create(_path)))
		{
			writer.Write(_dictCache.Count);
			foreach (var pair in _dictCache)
			{
				writer.Write(pair.Key);
				writer.Write(pair.Value);
			}
		}
	}
}
