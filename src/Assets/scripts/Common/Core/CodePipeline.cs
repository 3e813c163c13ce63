/*
 * Queues actions and runs at most one per frame, off a repeating zero-interval TimeManager timer.
 * Init must be called before queued actions run. For example, three pushes finish over three
 * frames.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 逐帧执行的任务队列: 每帧只执行一个, 把初始化的开销分散到多帧
/// </summary>
public static class CodePipeline
{
	private static Queue<Action> _queue = new Queue<Action>();

	public static void Init()
	{
		_queue.Clear();
		// Removing first keeps repeated Init calls from registering two timers, which would run
		// two actions per frame.
		TimeManager.Remove(InvokeNext);
		TimeManager.Add(0, InvokeNext, true);
	}

	public static void Push4Invoke(Action callee)
	{
		_queue.Enqueue(callee);
	}

	private static void InvokeNext()
	{
		if (_queue.Count > 0)
		{
			_queue.Dequeue()();
		}
	}
}
