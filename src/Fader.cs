using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen image: fading out takes its alpha to 1, fading in takes it to 0, over the
/// duration; then the callback runs.
/// </summary>
public class Fader : MonoBehaviour {

	public void Fade(bool fadeIn, System.Action callback, float duration) {
		StartCoroutine(FadeCo(fadeIn ? 0f : 1f, callback, duration));
	}

	IEnumerator FadeCo(float alpha, System.Action callback, float duration) {
		Image image = GetComponent<Image>();
		float from = image.color.a;
		float time = 0;
		while (time < duration) {
			time = Mathf.Min(time + Time.deltaTime, duration);
			Color c = image.color;
			c.a = Mathf.Lerp(from, alpha, time / duration);
			image.color = c;
			yield return null;
		}

		if (callback != null) {
			callback();
		}
	}
}
