using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Resources 资源加载
/// </summary>
public static class AssetManager
{
	/// <summary>
	/// 加载 Resources/path, isAsync 为 true 时异步加载; 找不到时回调 null
	/// </summary>
	public static void LoadResource<T>(string path, Action<T> callee, bool isAsync) where T : Object
	{
		// With isAsync false the callback runs before this method returns; with true it runs in a
		// later frame through Core.inst.
		if (isAsync)
		{
			Core.inst.StartCoroutine(LoadAsync(path, callee));
		}
		else
		{
			callee(Resources.Load<T>(path));
		}
	}

	private static IEnumerator LoadAsync<T>(string path, Action<T> callee) where T : Object
	{
		ResourceRequest request = Resources.LoadAsync<T>(path);
		yield return request;
		// as T gives null both when nothing is found and when the asset is of another type.
		callee(request.asset as T);
	}
}
