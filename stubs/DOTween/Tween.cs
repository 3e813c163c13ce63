// Stand-in for DOTween (DG.Tweening): tweens, their settings and the eases used, run on the frame loop.
using System;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease { Linear, InQuad, OutQuad, OutCubic, OutQuint }

	public enum LoopType { Restart, Yoyo }

	public abstract class Tween
	{
		internal object target;
		internal float duration, delay, elapsed;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete, onUpdate;
		internal bool started, killed;

		internal abstract void Startup();
		internal abstract void Apply(float t);

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return t * (2f - t);
				case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
				case Ease.OutQuint: t -= 1f; return t * t * t * t * t + 1f;
				default: return t;
			}
		}

		// Moves the tween on by dt seconds; returns true once it has completed.
		internal bool Step(float dt)
		{
			elapsed += dt;
			if (elapsed < delay) return false;
			if (!started) { started = true; Startup(); }
			// SetLoops(-1, ...) loops forever in DOTween, but here total becomes negative, so such
			// a tween completes on its first step after the delay.
			float pos = elapsed - delay, total = duration * loops;
			bool done = pos >= total;
			int loop = duration <= 0f ? loops - 1 : Math.Min((int)(pos / duration), loops - 1);
			float local = done ? 1f : (pos - loop * duration) / duration;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) local = 1f - local;
			Apply(Evaluate(ease, local));
			onUpdate?.Invoke();
			if (done) { killed = true; onComplete?.Invoke(); }
			return done;
		}

		internal void Complete()
		{
			if (killed) return;
			if (!started) { started = true; Startup(); }
			bool back = loopType == LoopType.Yoyo && loops % 2 == 0;
			Apply(Evaluate(ease, back ? 0f : 1f));
			killed = true;
			onComplete?.Invoke();
		}
	}

	public class Tweener : Tween
	{
		Action _startup;
		Action<float> _apply;

		internal Tweener(object target, float duration, Action startup, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			_startup = startup;
			_apply = apply;
		}

		internal override void Startup() { _startup(); }
		internal override void Apply(float t) { _apply(t); }
	}
}
