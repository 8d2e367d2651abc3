// The start: does the Unity player's part for the game's scripts. It registers the scenes, loads
// Start, then runs the commands read from standard input, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	public static void Main()
	{
		Scenes.Register();
		Host.Load("Start");
		string line;
		// The loop stops at the quit command, at the end of standard input, or once Host.Running
		// turns false, which the Engine stub's Application.Quit does.
		while (Host.Running && (line = Console.ReadLine()) != null && Run(line))
		{
		}
	}

	// Runs one command; false when it ends the player.
	public static bool Run(string line)
	{
		// Dropping empty entries makes runs of spaces harmless and turns a blank line into no
		// words, so command is null and the line is skipped just below.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var command = words.FirstOrDefault();
		var argument = words.Skip(1).FirstOrDefault();
		if (command == null)
			return true;
		switch (command)
		{
			case "quit":
				return false;
			case "look":
				Look();
				return true;
			// Needs exactly one number, read in the invariant culture so "0.5" parses the same
			// everywhere; each step is a 1/60 s frame, so "wait 0.5" runs Math.Round(30) = 30
			// steps, and zero or a negative time runs none.
			case "wait" when words.Length == 2 && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
				for (int i = 0; i < Math.Round(seconds * 60) && Host.Running; i++)
					Host.Step();
				return true;
			case "click" when words.Length == 3 && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
					&& float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var y):
				Host.Click(x, y);
				// Input commands break rather than return, so they reach the single Host.Step
				// below and the game sees the click, key or change within one frame; look, wait
				// and unknown lines return without that step.
				break;
			// The argument must name a KeyCode member as written, such as "Escape"; a missing
			// argument fails the parse, and None is refused.
			case "key" when Enum.TryParse<KeyCode>(argument, out var key) && key != KeyCode.None:
				Host.Press(key);
				break;
			// As with every guarded case, a failed condition falls to default; here that happens
			// when no active object of that name carries a Button.
			case "press" when Active<Button>(argument) is Button button:
				button.onClick.Invoke();
				break;
			case "toggle" when Active<Toggle>(argument) is Toggle toggle:
				toggle.isOn = !toggle.isOn;
				break;
			case "pause" when argument == "on" || argument == "off":
				Host.Pause(argument == "on");
				break;
			default:
				Host.Out.WriteLine("unknown: " + line.Trim());
				return true;
		}
		Host.Step();
		return true;
	}

	static T Active<T>(string name)
	{
		// Takes the first object, in Host.Objects order, that has the name, is active in the
		// hierarchy and carries a T, so an inactive or component-less object of the same name does
		// not hide a later match; null when none qualifies.
		return Host.Objects.Where(go => go.name == name && go.activeInHierarchy).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	// The scene, then each active object that shows something, at its screen position.
	static void Look()
	{
		Host.Out.WriteLine("scene " + Host.Scene);
		foreach (var go in Host.Objects.Where(go => go.activeInHierarchy))
		{
			var shown = new List<string>();
			var sprite = go.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
				shown.Add(string.Format(CultureInfo.InvariantCulture, "sprite {0} a={1:0.##}", sprite.sprite.name, sprite.color.a));
			if (go.GetComponent<Text>() is Text text && text.enabled)
				shown.Add("text \"" + text.text + "\"");
			if (go.GetComponent<TMP_Text>() is TMP_Text tmp && tmp.enabled)
				shown.Add("text \"" + tmp.text + "\"");
			if (go.GetComponent<Image>() is Image image && image.enabled)
				shown.Add(string.Format(CultureInfo.InvariantCulture, "image a={0:0.##}", image.color.a));
			if (go.GetComponent<RectTransform>() is RectTransform rect)
				shown.Add(string.Format(CultureInfo.InvariantCulture, "anchored ({0:0.#}, {1:0.#})", rect.anchoredPosition.x, rect.anchoredPosition.y));
			// Objects that show nothing are dropped before their motion is added, so a bare
			// transform is never listed however it moves.
			if (shown.Count == 0)
				continue;
			// Motion and animation, as the eye would see them.
			if (Math.Round(go.transform.localEulerAngles.z, 1) != 0)
				shown.Add(string.Format(CultureInfo.InvariantCulture, "rotated {0:0.#}", go.transform.localEulerAngles.z));
			// Only the x scale is checked and printed.
			if (go.transform.localScale.x != 1)
				shown.Add(string.Format(CultureInfo.InvariantCulture, "scaled {0:0.##}", go.transform.localScale.x));
			if (go.GetComponent<Animator>() is Animator animator)
				shown.Add("state " + animator.state);
			// With the scene camera at (0, 0, -10) and the Engine stub's 1280x720 screen, world
			// (0, 0) prints as (640, 360), and one world unit spans 72 pixels.
			var at = Camera.main.WorldToScreenPoint(go.transform.position);
			Host.Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0}, {2:0}): {3}", go.name, at.x, at.y, string.Join(", ", shown)));
		}
	}
}
