/*
 * Holds inspector links to the play screen's HUD widgets so other code can update them.
 */
using UnityEngine;
using UnityEngine.UI;


public class GUIPanel : MonoBehaviour {

	public Button pauseButton;
	public Text levelText;
	public IconWithText score;
	public TimeBar timeBar;
	public IconWithText bonusHint;
	public IconWithText bonusBomb;
	public IconWithText bonusShuffle;
}
