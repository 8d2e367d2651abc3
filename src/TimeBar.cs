/*
 * Shows remaining time by sliding a mask and its fill by equal and opposite offsets.
 */
using UnityEngine;

public class TimeBar : MonoBehaviour {

	public RectTransform mask;
	public RectTransform fill;

	private readonly float MIN = 3.5f;
	private readonly float MAX = 140.5f;

	// Use this for initialization
	void Start () {
		SetPercent(1.0f);
	}

	// [0..1]
	public void SetPercent(float percent) {
		percent = Mathf.Clamp01(percent);
		// Percent 1 gives an offset of 3.5 and percent 0 gives 140.5. For example, 0.5 gives 137 ×
		// 0.5 + 3.5 = 72.
		float delta = (MAX - MIN) *(1 - percent) + MIN;

		mask.anchoredPosition = new Vector2(0, -delta);
		fill.anchoredPosition = new Vector2(0, delta);
	}
}
