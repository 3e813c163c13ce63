// Stand-in for the ad and notification SDKs' native side: a hidden object that raises their callbacks on later frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SdkStandIns
{
	internal class SdkLoop : MonoBehaviour
	{
		class Job { public float born; public int frames; public Action action; }

		static SdkLoop _inst;
		static readonly List<Job> _jobs = new List<Job>();

		// Runs action on the frames-th frame after this one.
		internal static void Later(int frames, Action action)
		{
			if (_inst == null)
			{
				_jobs.Clear();
				GameObject go = new GameObject("[SdkLoop]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_inst = go.AddComponent<SdkLoop>();
			}
			_jobs.Add(new Job { born = Time.time, frames = frames, action = action });
		}

		void Update()
		{
			foreach (Job j in _jobs.ToArray())
			{
				if (Time.time <= j.born || --j.frames > 0) continue;
				_jobs.Remove(j);
				j.action();
			}
		}

		void OnDestroy()
		{
			if (_inst == this) { _inst = null; _jobs.Clear(); }
		}
	}
}
