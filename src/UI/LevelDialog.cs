using TMPro;
using UnityEngine;

namespace UI {
	/// <summary>
	/// The map's level dialog: a level's number, time, bonuses and high score.
	/// </summary>
	public class LevelDialog : MonoBehaviour {
		public TextMeshProUGUI level;
		public TextMeshProUGUI time;
		public TextMeshProUGUI hint;
		public TextMeshProUGUI bomb;
		public TextMeshProUGUI shuffle;
		public TextMeshProUGUI hiScore;

		// level is an index; it shows as the level's number, counted from 1.
		public void ShowLevelStats(int level, int time, int hint, int bomb, int shuffle, int hiScore) {
			this.level.text = (level + 1).ToString();
			this.time.text = time.ToString();
			this.hint.text = hint.ToString();
			this.bomb.text = bomb.ToString();
			this.shuffle.text = shuffle.ToString();
			this.hiScore.text = hiScore.ToString();
		}
	}
}
