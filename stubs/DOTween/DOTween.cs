// Stand-in for DOTween (DG.Tweening): tweens of scale and colour run over the frame loop.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public class Tween
	{
		TweenCallback onPlay, onComplete;

		public Tween OnPlay(TweenCallback action) { onPlay = action; return this; }

		public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

		// begin is called when the tween plays: it reads the start value and returns the setter of the progress 0..1.
		internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
		{
			Engine.StartCoroutine(Run(target, duration, begin));
		}

		IEnumerator Run(UnityEngine.Object target, float duration, Func<Action<float>> begin)
		{
			yield return null;
			if (target == null) yield break;
			Action<float> apply = begin();
			if (onPlay != null) onPlay();
			float elapsed = 0f;
			while (true) {
				if (target == null) yield break;
				elapsed += Time.deltaTime;
				// Progress grows linearly with time in this stub, while DOTween applies its
				// default ease, OutQuad, unless another ease is set.
				float k = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
				apply(k);
				if (k >= 1f) break;
				yield return null;
			}
			if (onComplete != null) onComplete();
		}
	}

	public class Tweener : Tween
	{
		internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin) : base(target, duration, begin) { }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			Vector3 end = new Vector3(endValue, endValue, endValue);
			return new Tweener(target, duration, () => {
				Vector3 from = target.localScale;
				return k => target.localScale = Vector3.Lerp(from, end, k);
			});
		}

		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			return new Tweener(target, duration, () => {
				Color from = target.color;
				return k => target.color = Color.Lerp(from, endValue, k);
			});
		}
	}
}
