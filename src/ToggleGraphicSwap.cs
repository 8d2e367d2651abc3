using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows targetGraphic when off and graphic when on, never both.
/// </summary>
public class ToggleGraphicSwap : MonoBehaviour {
	
	private Toggle _toggle;

	private Toggle Toggle {
		get { return _toggle ?? (_toggle = this.GetComponent<Toggle>()); }
	}

	/// <summary>
	/// Method called on initialisation.
	/// </summary>
	void Awake()
	{
		Toggle.onValueChanged.AddListener(OnTargetToggleValueChanged);
	}

	/// <summary>
	/// Method called when this component is enabled.
	/// </summary>
	void OnEnable()
	{
		// Resyncs on enable, since isOn can change while this component is not listening.
		Toggle.targetGraphic.enabled = !Toggle.isOn;
		Toggle.graphic.enabled = Toggle.isOn;
	}

	/// <summary>
	/// Method to handle the toggle changing.
	/// </summary>
	/// <param name="on">On.</param>
	private void OnTargetToggleValueChanged(bool on)
	{
		Toggle.targetGraphic.enabled = !on;
		Toggle.graphic.enabled = on;
	}
}
