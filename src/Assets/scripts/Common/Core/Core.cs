/*
 * A lazily created GameObject that persists across scenes and advances TimeManager every frame.
 */
using UnityEngine;

/// <summary>
/// 常驻节点: 协程宿主, 驱动 TimeManager
/// </summary>
public class Core : MonoBehaviour
{
	private static Core _inst;

	public static Core inst
	{
		get
		{
			if (_inst == null)
			{
				GameObject go = new GameObject("Core");
				DontDestroyOnLoad(go);
				_inst = go.AddComponent<Core>();
			}
			return _inst;
		}
	}

	private void Update()
	{
		TimeManager.Update();
	}
}
