// Stand-in for UnityEngine.UI, UnityEngine.Events, UnityEngine.Audio and
// UnityEngine.SceneManagement: only what the game's scripts call.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> _calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { _calls.Add(call); }

		public void Invoke()
		{
			foreach (var call in _calls.ToArray())
				call();
		}
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { _calls.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (var call in _calls.ToArray())
				call(arg0);
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Image : Graphic { }

	public class Text : Graphic
	{
		public string text;
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	// onValueChanged fires when isOn changes.
	public class Toggle : Behaviour
	{
		public Graphic targetGraphic;
		public Graphic graphic;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		bool _isOn = true;

		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn == value)
					return;
				_isOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}

namespace UnityEngine.Audio
{
	// Writes each value set as a line.
	public class AudioMixer : Object
	{
		/// <summary>
		/// Here SetFloat always returns true and prints the pair, while Unity returns false for a
		/// name that is not an exposed parameter.
		/// </summary>
		public bool SetFloat(string name, float value)
		{
			Host.Out.WriteLine("mixer: " + name + " = " + value);
			return true;
		}
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer;
	}
}

namespace UnityEngine.SceneManagement
{
	// The load takes effect at the end of the frame.
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Host.Pending = sceneName; }
	}
}
