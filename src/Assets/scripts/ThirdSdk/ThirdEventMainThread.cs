/*
 * Moves SDK callbacks onto Unity's main thread: Invoke enqueues under a lock from any thread, and
 * Update runs the queued actions until the queue is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ThirdSdk
{
	public delegate bool CheckSendAnalyticsEventCallback(string eventName);

	/// <summary>
	/// SDK回调可能来自其他线程, 排队到主线程的Update里执行
	/// </summary>
	public class ThirdEventMainThread : MonoBehaviour
	{
		private readonly Queue<Action> _queue = new Queue<Action>();

		public void Invoke(Action action)
		{
			lock (_queue)
			{
				_queue.Enqueue(action);
			}
		}

		void Update()
		{
			while (true)
			{
				Action action;
				lock (_queue)
				{
					if (_queue.Count == 0)
						return;
					action = _queue.Dequeue();
				}
				// Running the action outside the lock lets it call Invoke without blocking;
				// anything it queues runs in the same Update.
				action();
			}
		}
	}
}
