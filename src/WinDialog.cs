/*
 * Counts up the win dialog's score, time, level and combo fields one after another, each over half
 * a second, while the total accumulates. Finished acts as a skip flag: setting it mid-count makes
 * every remaining stage jump to its final value on the next frame. The coroutine also sets
 * Finished itself when the count is done, and PlayController reads it to decide whether a button
 * press skips the tally or acts.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WinDialog : MonoBehaviour {
	public TextMeshProUGUI score;
	public TextMeshProUGUI time;
	public TextMeshProUGUI level;
	public TextMeshProUGUI combo;
	public TextMeshProUGUI total;

	public bool Finished { get; set; }

	public void ShowScore(int score, int time, int level, int combo) {
		Clear();
		// Finished is reset so that a skip from a previous showing doesn't make this tally jump.
		Finished = false;

		StartCoroutine(ShowScoreCo(score, time, level, combo));
	}

	public void Clear() {
		score.text = "0";
		time.text = "0";
		level.text = "0";
		combo.text = "0";
		total.text = "0";
	}

	IEnumerator ShowScoreCo(int score, int time, int level, int combo) {
		int total = 0;

		float timeMax = 0.5f;
		float currentTime = 0;

		while (currentTime < timeMax) {
			if (!Finished) {
				currentTime = Mathf.Min(currentTime + Time.deltaTime, timeMax);
			} else {
				currentTime = timeMax;
			}

			// The shown value is the elapsed fraction of the stage, truncated. For example, a
			// score of 200 at 0.25 s shows 100.
			int curScore = (int)(score * currentTime / timeMax);
			this.score.text = curScore.ToString();
			this.total.text = (total + curScore).ToString();
			// One step runs per frame. Once skipped, each remaining stage still takes a single
			// frame.
			yield return null;
		}

		total += score;
		currentTime = 0;

		while (currentTime < timeMax) {
			if (!Finished) {
				currentTime = Mathf.Min(currentTime + Time.deltaTime, timeMax);
			} else {
				currentTime = timeMax;
			}

			int curTime = (int)(time * currentTime / timeMax);
			this.time.text = curTime.ToString();
			this.total.text = (total + curTime).ToString();
			yield return null;
		}

		total += time;
		currentTime = 0;

		while (currentTime < timeMax) {
			if (!Finished) {
				currentTime = Mathf.Min(currentTime + Time.deltaTime, timeMax);
			} else {
				currentTime = timeMax;
			}

			int curLevel = (int)(level * currentTime / timeMax);
			this.level.text = curLevel.ToString();
			this.total.text = (total + curLevel).ToString();
			yield return null;
		}

		total += level;
		currentTime = 0;

		while (currentTime < timeMax) {
			if (!Finished) {
				currentTime = Mathf.Min(currentTime + Time.deltaTime, timeMax);
			} else {
				currentTime = timeMax;
			}

			int curCombo = (int)(combo * currentTime / timeMax);
			this.combo.text = curCombo.ToString();
			this.total.text = (total + curCombo).ToString();
			yield return null;
		}

		// This marks the tally complete, so the next button press performs its action.
		Finished = true;
	}
}
