/*
 * Pairs a text label with the Image on the same object, which is fetched in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconWithText : MonoBehaviour {
	public Text text;

	private Image _image;
	public Image Image {
		get { return _image; }
		set { _image = value; }
	}

	private void Awake() {
		_image = GetComponent<Image>();
	}

	public void SetText(string newText) {
		text.text = newText;
	}
}
