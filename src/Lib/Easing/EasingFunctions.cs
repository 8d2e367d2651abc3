/*
 * Static curves that map a time within a duration to a scalar, mostly by first normalising t =
 * time / duration. Duration must be non-zero, or the float division gives infinity or NaN. Several
 * functions ignore some of their arguments, which keeps one shared four-float signature.
 */
using UnityEngine;

namespace Lib.Easing
{
	public static class EasingFunctions
	{
		//params: time, duration, overshoot, period

		#region some special functions (time, duration, sinusDecay, decaySpeed)

		public static float Wiggle(float time, float duration, float period1, float period2)
		{
			float norm_time = time / duration;

			float angle1 = norm_time * Mathf.PI * 2 * period1;
			float angle2 = norm_time * Mathf.PI * 2 * period2;

			// The period2 cosine modulates the period1 sine, so the result stays within [-1, 1].
			return Mathf.Sin(angle1) * Mathf.Cos(angle2);
		}


		public static float SinWithExpDecay(float time, float duration, float decayStrength, float period)
		{
			float norm_time = time / duration;
			float angle = norm_time * Mathf.PI * 2 * period;

			float exp = -norm_time * decayStrength;

			// The amplitude falls as e^(-decayStrength·t). For example, decayStrength 3 leaves
			// about 5% at t = 1.
			return Mathf.Sin(angle) * Mathf.Exp(exp);
		}

		#endregion

		#region ONLY FUNCTIONS THAT WORRKS (time, duration, sinusDecay, decaySpeed)

		public static float Pop5(float time, float duration, float overshoot, float period)
		{
			float norm_time = time / duration;
			// The parabola 3t − 2t² is 0 at t = 0, peaks at 1.125 when t = 0.75 and settles at 1
			// when t = 1, which pops past the target.
			return ((-2 * norm_time) * norm_time) + (3 * norm_time);
		}

		public static float Pop5rev(float time, float duration, float overshoot, float period)
		{
			// Returns 1 − Pop5(duration − time), which runs from 0 to 1 and dips to −0.125 when a
			// quarter of the duration has passed.
			return -(Pop5(duration - time, duration, overshoot, period) - 1);
		}

		public static float Sin(float time, float duration, float overshoot, float period)
		{
			return Mathf.Sin((time / duration) * Mathf.PI * 2);
		}

		public static float Cos(float time, float duration, float overshoot, float period)
		{
			return Mathf.Cos((time / duration) * Mathf.PI * 2);
		}

		public static float HalfSin(float time, float duration, float overshoot, float period)
		{
			return Mathf.Sin((time / duration) * Mathf.PI);
		}

		public static float SinWithPeriod(float time, float duration, float overshoot, float period)
		{
			return Mathf.Sin((time / duration) * Mathf.PI * 2 * period);
		}

		public static float ParabolicOvershoot10In(float time, float duration, float overshoot, float period)
		{
			float normtime = (time / duration);

			// A quarter sine eases t before the parabola. Its coefficients sum to 1, so t = 1
			// gives 1, and it peaks near 1.10 at eased t ≈ 0.77, a 10% overshoot.
			float t = Mathf.Sin(normtime * Mathf.PI / 2);

			return -1.8633f * t * t + 2.8633f * t;
		}

		public static float ParabolicOvershoot10Out(float time, float duration, float overshoot, float period)
		{
			float t = (time / duration);

			// This equals 1.8633t² − 0.8633t, which dips to about −0.10 near t ≈ 0.23 before
			// reaching 1 at t = 1.
			return -(-1.8633f * t * t + 0.8633f * t);
		}	

		public static float SinusoidalIn(float time, float duration, float overshoot = 0, float period = 0)
		{
			float t = Mathf.Clamp01(time / duration);
			// Endpoints return exactly 0 and 1 rather than trig results, and times outside the
			// duration clamp to them.
			if (t == 0)
				return 0;
			if (t == 1)
				return 1;
			
			return (1f - Mathf.Cos(t * Mathf.PI / 2f));
		}

		public static float SinusoidalOut(float time, float duration, float overshoot = 0, float period = 0)
		{
			float t = Mathf.Clamp01(time / duration);
			if (t == 0)
				return 0;
			if (t == 1)
				return 1;

			return Mathf.Sin(t * Mathf.PI / 2f);
		}

		public static float FadeInOut(float time, float duration, float fadeTimePercent = 0, float period = 0)
		{
			float t = Mathf.Clamp01(time / duration);

			// The overshoot slot is used as the fade fraction. With 0.2 the value ramps up over
			// the first 20% and down over the last 20%, so t = 0.9 gives 1 − 0.1/0.2 = 0.5. With 0
			// both ramps are skipped and the value is always 1.
			if (t < fadeTimePercent)
			{
				return t / fadeTimePercent;
			}
			else if (t > 1 - fadeTimePercent)
			{
				return 1 - (t - (1 - fadeTimePercent)) / fadeTimePercent;
			}

			return 1;
		}

		#endregion
	}
}
