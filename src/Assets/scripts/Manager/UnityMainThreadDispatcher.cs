using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 使用 UnityMainThreadDispatcher.Instance().Enqueue(MainThreadWork()) 的形式调用
/// IEnumerator MainThreadWork()
///	{
///   // DO something in main thead.
///   
///   // 否则必须在函数末尾加上这行
///		yield return null;
/// }
/// </summary>
public class UnityMainThreadDispatcher : MonoBehaviour
{
	private static readonly Queue<Action> _executionQueue = new Queue<Action>();

	private static UnityMainThreadDispatcher _instance = null;

	private void Awake()
	{
		// The first instance wins and survives scene loads. Later ones are never returned by
		// Instance.
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public void Update()
	{
		// The whole queue drains under the lock, so other threads block in Enqueue while actions
		// run. Monitor is re-entrant, so an action that enqueues on the main thread gets run in
		// this same loop.
		lock (_executionQueue)
		{
			while (_executionQueue.Count > 0)
			{
				_executionQueue.Dequeue().Invoke(); // 调用传进来的函数
			}
		}
	}

	// Locks the queue and adds the IEnumerator to the queue
	/// <summary>
	/// Locks the queue and adds the IEnumerator to the queue
	/// </summary>
	/// <param name="action">IEnumerator function that will be executed from the main thread.</param>
	public void Enqueue(IEnumerator action)
	{
		lock (_executionQueue)
		{
			_executionQueue.Enqueue(() => {
				// The coroutine runs on this instance, so it stops if this GameObject is
				// destroyed.
				StartCoroutine(action);
			});
		}
	}

	/// <summary>
	/// Locks the queue and adds the Action to the queue
	/// </summary>
	/// <param name="action">function that will be executed from the main thread.</param>
	public void Enqueue(Action action)
	{
		// The action runs synchronously inside StartCoroutine during Update. The yield only lets
		// the coroutine finish on the next frame.
		Enqueue(ActionWrapper(action));
	}

	// 方法包装成IEnumerator
	IEnumerator ActionWrapper(Action a)
	{
		a();
		yield return null; // 跳到下一帧
	}

	// 是否已存在
	public static bool Exists()
	{
		return _instance != null;
	}

	//  获取线程操作实例
	public static UnityMainThreadDispatcher Instance()
	{
		if (!Exists())
		{
			// Callers can check Exists first to avoid this exception before any dispatcher has run
			// Awake.
			throw new Exception("UnityMainThreadDispatcher could not find the UnityMainThreadDispatcher object. Please ensure you have added the MainThreadExecutor Prefab to your scene.");
		}
		return _instance;
	}
}
