/*
 * Drives the play scene's pause, win and fail dialogs. Each dialog is shown over a blocking layer,
 * the Board is paused and resumed, and button and toggle events are routed to the right action.
 * Showing and hiding go through one Anim component, and its Running flag is checked before pausing
 * or leaving. Leaving fades out, passes through Ads.Show and then loads Menu or Map.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayController : MonoBehaviour {

	public Board board;
	public AudioClip gameMusic;

	[Header ("Dialogs")]
	public GameObject dialogPause;
	public GameObject dialogWin;
	public GameObject dialogFail;

	[Header ("Toggles")]
	public Toggle sound;
	public Toggle music;

	[Space (20)]
	public GameObject dialogBlockingLayer;
	public Fader fader;

	Anim _animation;
	bool _ignoreToggleEvent;

	private void Start() {
		_animation = GetComponent<Anim>();

		dialogBlockingLayer.SetActive(false);

		// Setting isOn fires onValueChanged. The flag keeps these initial assignments from playing
		// clicks and rewriting settings.
		_ignoreToggleEvent = true;
		sound.isOn = GameGlobals.Instance.SfxOn;
		music.isOn = GameGlobals.Instance.MusicOn;
		_ignoreToggleEvent = false;

		HideAllDialogs();
		GameGlobals.Instance.MusicPlayer.PlayMusic(gameMusic);
	}

	private void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape closes an open pause dialog and resumes the board. Otherwise it opens pause
			// only when no dialog is showing.
			if (dialogPause.activeSelf) {
				HideDialog(() => {
					board.setPause(false);
				});
			} else if (!dialogWin.activeSelf && !dialogFail.activeSelf && !dialogPause.activeSelf) {
				showPauseDialog();
			}
		}
	}

	private void OnApplicationPause (bool pauseStatus) {
		// Sending the app to the background opens the pause dialog unless a dialog is already up.
		if (pauseStatus && !dialogPause.activeSelf && !dialogFail.activeSelf && !dialogWin.activeSelf) {
			showPauseDialog ();
		}
	}

	void HideAllDialogs () {
		dialogPause.SetActive (false);
		dialogWin.SetActive (false);
		dialogFail.SetActive (false);
	}

	public void HideDialog(System.Action callback = null) {
		// Panels are deactivated and the callback runs only from TriggerAndWait's completion
		// callback for the HideDialog state.
		_animation.TriggerAndWait("Hide", Animator.StringToHash ("HideDialog"), 0, () => {
			HideAllDialogs();
			dialogBlockingLayer.SetActive(false);

			if (callback != null) {
				callback();
			}
		});
	}

	public void showPauseDialog() {
		// Pausing is refused while a dialog animation, a shuffle or a restart is running.
		if (_animation.Running || board.ShuffleRunning || board.RestartRunning) {
			return;
		}

		board.setPause(true);

		GameGlobals.Instance.PlaySound("click");

		dialogBlockingLayer.SetActive(true);

		HideAllDialogs ();

		dialogPause.SetActive(true);
		_animation.TriggerAnim("Show");
	}

	public void showWinDialog(int score, int timeBonus, int levelBonus, int comboBonus) {
		dialogBlockingLayer.SetActive(true);

		HideAllDialogs ();

		dialogWin.SetActive(true);
		
		WinDialog wd = dialogWin.GetComponent<WinDialog>();
		// The counters are zeroed before the Show animation, and the count-up starts only when it
		// completes.
		wd.Clear();
		_animation.TriggerAndWait("Show", Animator.StringToHash("ShowDialog"), 0f, () => {
			wd.ShowScore(score, timeBonus, levelBonus, comboBonus);
		});
	}

	public void showFailDialog () {
		dialogBlockingLayer.SetActive(true);

		HideAllDialogs ();

		dialogFail.SetActive(true);
		_animation.TriggerAnim("Show");
	}

	public void onMenuButton() {
		GameGlobals.Instance.PlaySound("click");

		if (dialogWin.activeSelf) {
			WinDialog wd = dialogWin.GetComponent<WinDialog>();
			// While the win tally is still counting, the first press only sets Finished to jump to
			// the final values, and a second press acts. Restart and Next follow the same rule.
			if (!wd.Finished) {
				wd.Finished = true;
				return;
			}
		}

		if (!_animation.Running) {
			fader.Fade(false, () => {
				// Ads.Show invokes this at once, so the Menu scene loads as soon as the fade
				// completes.
				Ads.Instance.Show(() => {
					SceneManager.LoadScene("Menu");
				});
			}, 0.25f);
		}
	}

	public void onRestartButton () {
		GameGlobals.Instance.PlaySound("click");

		if (dialogWin.activeSelf) {
			WinDialog wd = dialogWin.GetComponent<WinDialog>();
			if (!wd.Finished) {
				wd.Finished = true;
				return;
			}
		}

		// The board restarts only after the hide animation finishes.
		HideDialog(() => {
			board.onRestart();
		});
	}

	public void onContinueButton() {
		GameGlobals.Instance.PlaySound("click");

		HideDialog(() => {
			board.setPause(false);
		});
	}

	public void onNextButton () {
		GameGlobals.Instance.PlaySound("click");

		if (dialogWin.activeSelf) {
			WinDialog wd = dialogWin.GetComponent<WinDialog>();
			if (!wd.Finished) {
				wd.Finished = true;
				return;
			}
		}

		if (!_animation.Running) {
			fader.Fade(false, () => {
				Ads.Instance.Show(() => {
					SceneManager.LoadScene("Map");
				});
			}, 0.25f);
		}
	}

	public void onMusicToggle(bool on) {
		// The new value goes through GameGlobals, which updates the mixer and marks the save
		// dirty.
		if (!_ignoreToggleEvent) {
			GameGlobals.Instance.PlaySound ("click");
			GameGlobals.Instance.MusicOn = on;
		}
	}

	public void onSoundToggle(bool on) {
		if (!_ignoreToggleEvent) {
			GameGlobals.Instance.PlaySound ("click");
			GameGlobals.Instance.SfxOn = on;
		}
	}
}
