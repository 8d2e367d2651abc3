// Stand-in for DOTween (DG.Tweening): the transform tweens that the game's scripts start. A tween
// moves one value from where it is to the end value over its duration, after its delay:
// start + (end - start) * ease(elapsed, duration, easeOvershootOrAmplitude, easePeriod).
// A hidden persistent MonoBehaviour updates the tweens every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { OutQuad, InOutQuad, OutCubic }

	public enum LoopType { Restart, Yoyo }

	public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

	public delegate void TweenCallback();

	public class Tweener
	{
		static readonly List<Tweener> _tweens = new List<Tweener>();
		static TweenRunner _runner;

		readonly Transform _target;
		readonly Func<Vector3> _get;
		readonly Action<Vector3> _set;
		readonly Vector3 _end;
		readonly float _duration;
		Vector3 _start;
		float _delay, _wait, _elapsed;
		int _loops = 1, _loop;
		LoopType _loopType;
		EaseFunction _ease;
		bool _autoKill = true, _started, _complete;
		TweenCallback _onComplete;

		public float easeOvershootOrAmplitude = 1.70158f;
		public float easePeriod;

		public object target { get { return _target; } }

		internal Tweener(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
		{
			_target = target;
			_get = get;
			_set = set;
			_end = end;
			_duration = duration;
			SetEase(Ease.OutQuad);
			_tweens.Add(this);
			if (_runner == null)
			{
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_runner = go.AddComponent<TweenRunner>();
			}
		}

		public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
		{
			_loops = loops;
			_loopType = loopType;
			return this;
		}

		public Tweener SetEase(Ease ease)
		{
			return SetEase((time, duration, overshoot, period) =>
			{
				float t = time / duration;
				switch (ease)
				{
					case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
					case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
					default: return 1 - (1 - t) * (1 - t);
				}
			});
		}

		public Tweener SetEase(EaseFunction ease)
		{
			_ease = ease;
			return this;
		}

		public Tweener SetDelay(float delay)
		{
			_delay = _wait = delay;
			return this;
		}

		public Tweener SetAutoKill(bool autoKillOnCompletion)
		{
			_autoKill = autoKillOnCompletion;
			return this;
		}

		public Tweener OnComplete(TweenCallback action)
		{
			_onComplete = action;
			return this;
		}

		// Back to the start value, and plays again after the delay (changed when changeDelayTo >= 0).
		public void Restart(bool includeDelay = true, float changeDelayTo = -1)
		{
			if (changeDelayTo >= 0)
				_delay = changeDelayTo;
			_wait = includeDelay ? _delay : 0;
			_elapsed = 0;
			_loop = 0;
			_complete = false;
			if (_started)
				_set(_start);
			// A tween that was killed, whether on completion or through Kill, is added back here
			// and plays again; in DOTween a killed tween is gone and cannot be restarted.
			if (!_tweens.Contains(this))
				_tweens.Add(this);
		}

		public void Kill() { _tweens.Remove(this); }

		void Update(float deltaTime)
		{
			if (_complete)
				return;
			if (_wait > 0)
			{
				_wait -= deltaTime;
				return;
			}
			if (!_started)
			{
				_started = true;
				_start = _get();
			}
			_elapsed = Math.Min(_elapsed + deltaTime, _duration);
			bool backwards = _loopType == LoopType.Yoyo && _loop % 2 == 1;
			_set(_start + (_end - _start) * _ease(backwards ? _duration - _elapsed : _elapsed, _duration, easeOvershootOrAmplitude, easePeriod));
			if (_elapsed < _duration)
				return;
			_elapsed = 0;
			if (_loops < 0 || ++_loop < _loops)
				return;
			_complete = true;
			if (_autoKill)
				Kill();
			_onComplete?.Invoke();
		}

		class TweenRunner : MonoBehaviour
		{
			void Update()
			{
				foreach (var tween in _tweens.ToArray())
					if (tween._target == null)
						tween.Kill();
					else
						tween.Update(Time.deltaTime);
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
		}

		// Rotations are not inherited here, so the world rotation is the local one.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			return target.DOLocalRotate(endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => new Vector3(target.localPosition.x, 0, 0), v => target.localPosition.x = v.x, new Vector3(endValue, 0, 0), duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, () => new Vector3(0, target.localPosition.y, 0), v => target.localPosition.y = v.y, new Vector3(0, endValue, 0), duration);
		}
	}
}
