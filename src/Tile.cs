/*
 * A grid tile whose collider is enabled only after Show completes and is disabled again once Hide
 * completes, so it can't be hit while appearing or after disappearing. It keeps its grid
 * coordinates, its value, an optional hint highlight and two Anim components: its own and its
 * picture's.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tile : MonoBehaviour {
	public static readonly float TILE_WIDTH = 0.66f;
	public static readonly float TILE_HEIGHT = 0.8f;
	
	public int value;

	Anim _tileAnimation;
	Anim _picAnimation;
	BoxCollider2D _collider;

	private int _gridX;
	private int _gridY;

	private int _showAnimShortHash = Animator.StringToHash("Show");
	private int _hideAnimShortHash = Animator.StringToHash("Hide");
	private int _playAnimShortHash = Animator.StringToHash("Play");
	private int _idleAnimShortHash = Animator.StringToHash("Idle");

	public HintHighlight HintHighlight { get; set; }

	public int GridX {
		get { return _gridX; }
		set { _gridX = value; }
	}

	public int GridY {
		get { return _gridY; }
		set { _gridY = value; }
	}

	private void Awake() {
		_tileAnimation = GetComponent<Anim>();
		// GetComponentsInChildren includes this object's own Anim, so index 1 is the next Anim in
		// hierarchy order, and a tile needs at least two.
		_picAnimation = GetComponentsInChildren<Anim>()[1];
		_collider = GetComponent<BoxCollider2D>();
		_collider.enabled = false;
	}

	public void Show(float delay = 0, Anim.AnimationEvent callback = null) {
		_tileAnimation.TriggerAndWait("Show", _showAnimShortHash, delay, () => {

			if (callback != null) {
				callback();
			}

			// The collider turns on after the caller's callback, once the Show animation has
			// completed.
			_collider.enabled = true;
		});
	}

	public void Hide(float delay = 0, Anim.AnimationEvent callback = null) {
		_tileAnimation.TriggerAndWait("Hide", _hideAnimShortHash, delay, () => {

			if (callback != null) {
				callback();
			}
			
			_collider.enabled = false;
		});
	}

	public void PlayAnim() {
		// The picture animation starts only from Idle, so repeated calls don't restart one in
		// progress.
		if (_picAnimation.IsCurrentState(_idleAnimShortHash)) {
			_picAnimation.TriggerAnim("Animate");
		}
	}
}
