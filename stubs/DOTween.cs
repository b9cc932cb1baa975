// Stand-in for DOTween (DG.Tweening): a small tween library with only what the game calls. Tweens
// move their values over their duration on scaled time (unscaled after SetUpdate(true)) and advance
// only when ManualUpdate is called, which GTransitions does each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { OutQuad, InBack }

	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	public class Tween
	{
		internal object target;
		internal float duration, elapsed;
		internal Action<float> apply;
		internal TweenCallback onComplete;
		internal Ease ease;
		internal bool unscaled, killed;

		public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
		public Tween SetEase(Ease ease) { this.ease = ease; return this; }
		public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }

		internal void Step(float deltaTime)
		{
			elapsed += deltaTime;
			float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
			// InBack pulls back first, then overshoots into the end value.
			apply?.Invoke(ease == Ease.InBack ? t * t * (2.70158f * t - 1.70158f) : t * (2 - t));
			if (t < 1)
				return;
			killed = true;
			DOTween.tweens.Remove(this);
			onComplete?.Invoke();
		}
	}

	public class DOTween
	{
		internal static List<Tween> tweens = new List<Tween>();

		public static DOTween Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { return new DOTween(); }
		public DOTween SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }

		public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
		{
			foreach (Tween t in tweens.ToArray())
				if (!t.killed)
					t.Step(t.unscaled ? unscaledDeltaTime : deltaTime);
		}

		public static void KillAll()
		{
			foreach (Tween t in tweens)
				t.killed = true;
			tweens.Clear();
		}

		internal static Tween To(object target, float duration, Action<float> apply)
		{
			Tween t = new Tween { target = target, duration = duration, apply = apply };
			tweens.Add(t);
			return t;
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback) { return DOTween.To(null, delay, null).OnComplete(callback); }
	}

	public static class ShortcutExtensions
	{
		public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			float from = target.color.a;
			return DOTween.To(target, duration, t => { Color c = target.color; c.a = from + (endValue - from) * t; target.color = c; });
		}

		public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return To(target, target.localScale, endValue, duration, v => target.localScale = v);
		}

		public static Tween DOScaleX(this Transform target, float endValue, float duration)
		{
			float from = target.localScale.x;
			return DOTween.To(target, duration, t => { Vector3 s = target.localScale; s.x = from + (endValue - from) * t; target.localScale = s; });
		}

		public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return To(target, target.localPosition, endValue, duration, v => target.localPosition = v);
		}

		static Tween To(Transform target, Vector3 from, Vector3 endValue, float duration, Action<Vector3> set)
		{
			return DOTween.To(target, duration, t => set(from + (endValue - from) * t));
		}

		public static int DOKill(this Component target)
		{
			Tween[] mine = DOTween.tweens.FindAll(t => t.target == target).ToArray();
			foreach (Tween t in mine)
			{
				t.killed = true;
				DOTween.tweens.Remove(t);
			}
			return mine.Length;
		}
	}
}
