// The scenes, set up in code as the Unity scenes would be: what the scripts' fields name, with
// blank placeholder art (a sprite named after what it shows), the UI wired to the handlers.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each builder creates its scene's objects from nothing and hands every script the references it
/// reads, so a script field that is left unset here stays null when the scene runs.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Each key becomes one SFXEntry whose clip is named after the key, so playing it writes a line
	/// such as "sound: click" through the Engine stub's AudioSource.
	/// </summary>
	static readonly string[] SoundKeys = { "click", "branch", "wood1", "wood2", "wood3", "tileselect", "match", "combo", "hint", "bomb", "shuffle", "timetick", "win", "fail" };
	/// <summary>
	/// One clip per name, shared by every scene build, so the same name always yields the same
	/// AudioClip object.
	/// </summary>
	static readonly Dictionary<string, AudioClip> Clips = new Dictionary<string, AudioClip>();

	public static void Register()
	{
		// The names are what Host.Load receives, as Program does with "Start"; the Help scene is
		// only a camera.
		Host.Scenes["Start"] = StartScene;
		Host.Scenes["Menu"] = Menu;
		Host.Scenes["Help"] = () => Camera();
		Host.Scenes["Map"] = Map;
		Host.Scenes["Play"] = Play;
	}

	static void StartScene()
	{
		Camera();
		var mixer = new AudioMixer { name = "Mixer" };
		var go = new GameObject("GameGlobals");
		var sfx = go.AddComponent<AudioSource>();
		// The two sources on this one object are told apart only by their mixer group names, which
		// become the prefix of each line they write ("sound: ..." and "music: ...").
		sfx.outputAudioMixerGroup = new AudioMixerGroup { name = "sound", audioMixer = mixer };
		var music = go.AddComponent<AudioSource>();
		music.outputAudioMixerGroup = new AudioMixerGroup { name = "music", audioMixer = mixer };
		var globals = go.AddComponent<GameGlobals>();
		globals.Persistent = true;
		// These fields are private, so Set writes them by reflection; a misspelt name throws while
		// the scene is being built.
		Set(globals, "_sfxAudioSource", sfx);
		Set(globals, "_sfx", SoundKeys.Select(key => new SFXEntry { key = key, clip = Clip(key) }).ToArray());
		Set(go.AddComponent<MusicPlayer>(), "_musicAudioSource", music);
		go.AddComponent<Ads>();
	}

	static void Menu()
	{
		Camera();
		Show("Background", "menu background", null, 0, 0);
		var menu = new GameObject("MenuController").AddComponent<MenuController>();
		menu.menuMusic = Clip("menu");
		menu.sound = Toggle("Sound", null, -7.5f, 4, menu.onSoundToggle);
		menu.music = Toggle("Music", null, -6.3f, 4, menu.onMusicToggle);
		Button("Play", null, 0, -1, menu.onPlayButton).gameObject.AddComponent<ButtonShake>();
		Button("Help", null, 0, -2.5f, menu.onHelpButton);

		// The hedgehog's muzzle animation ends with the event that makes it blink.
		var hedgehog = Show("Hedgehog", "hedgehog", null, -4, -3).gameObject;
		var animator = hedgehog.AddComponent<Animator>();
		animator.events["Muzzle"] = "OnHedgehog";
		// Without this entry Blink would never end in a new state, because the Engine stub's
		// Animator moves on only through next or a trigger.
		animator.next["Blink"] = "Idle";
		hedgehog.AddComponent<Hedgehog>();
		var squirrel = Show("Squirrel", "squirrel", null, 4, -2.5f).gameObject;
		squirrel.AddComponent<Animator>().next["Blink"] = "Idle";
		var figure = squirrel.AddComponent<Squirrel>();
		// The tile and head are children, so their positions are offsets from the squirrel: 0.6
		// below it and 0.5 above it.
		figure.tile = Show("SquirrelTile", "squirrel tile", squirrel.transform, 0, -0.6f).gameObject;
		figure.head = Show("SquirrelHead", "squirrel head", squirrel.transform, 0, 0.5f).gameObject;
		menu.fader = Fader();
	}

	// 18 spots along a winding path, six a row.
	static void Map()
	{
		Camera();
		Show("Background", "map background", null, 0, 0);
		var map = new GameObject("MapController").AddComponent<MapController>();
		map.mapMusic = Clip("map");
		map.lastSpotSprite = Art("last spot");
		map.spots = new Spot[18];
		for (int i = 0; i < 18; i++)
		{
			// Rows alternate direction like a snake: i = 5 is column 5 of row 0 (x 6.25, y 3), and
			// i = 6 starts row 1 at column 5 (x 6.25, y 0), directly below it; i = 11 ends that
			// row at x -6.25.
			int row = i / 6, column = row % 2 == 0 ? i % 6 : 5 - i % 6;
			// Object names count from Spot1, while id counts from 0.
			var spot = Show("Spot" + (i + 1), "spot", null, -6.25f + column * 2.5f, 3 - row * 3).gameObject;
			// The default 1x1 collider lets Physics2D.OverlapPoint find the spot under a click.
			spot.AddComponent<BoxCollider2D>();
			map.spots[i] = spot.AddComponent<Spot>();
			map.spots[i].id = i;
		}
		map.hero = Show("Hero", "hero", null, 0, 0).gameObject;
		var cloud = Show("Cloud", "cloud", null, -5, 4.3f).gameObject.AddComponent<SimpleWiggle>();
		cloud.offsetX = 0.2f;
		cloud.durationX = 3;
		cloud.offsetY = 0.1f;
		cloud.durationY = 2;
		var bush = Show("Bush", "bush", null, 7.5f, -4.3f).gameObject.AddComponent<Wiggle>();
		bush.offsetX = bush.offsetY = 0.1f;
		bush.durationY = 1.3f;
		bush.wiggleRotationZ = true;
		bush.rotationZ = 5;
		Show("Flag", "flag", null, -7.5f, -4.3f).gameObject.AddComponent<Tilt>().rotation = 5;
		map.menuButton = Button("Menu", null, 7.5f, 4, map.OnMenuButton).gameObject;
		map.dialogBlockingLayer = Layer();

		// A bare parent with no renderer, so Look never lists it; its labels and buttons are
		// children placed relative to it.
		map.dialogLevel = Make("LevelDialog", null, 0, 0);
		var levelDialog = map.dialogLevel.AddComponent<UI.LevelDialog>();
		levelDialog.level = Label("Level", map.dialogLevel.transform, 0, 2);
		levelDialog.time = Label("Time", map.dialogLevel.transform, -1, 1);
		levelDialog.hint = Label("Hints", map.dialogLevel.transform, -1, 0);
		levelDialog.bomb = Label("Bombs", map.dialogLevel.transform, 0, 0);
		levelDialog.shuffle = Label("Shuffles", map.dialogLevel.transform, 1, 0);
		levelDialog.hiScore = Label("HiScore", map.dialogLevel.transform, 1, 1);
		Button("Play", map.dialogLevel.transform, 0, -1.5f, map.onPlayButton).gameObject.AddComponent<ButtonPop>();
		Button("Close", map.dialogLevel.transform, 2.5f, 2.5f, map.HideDialog).gameObject.AddComponent<ButtonPop>();

		map.dialogCongrats = Make("CongratsDialog", null, 0, 0);
		Label("Congratulations", map.dialogCongrats.transform, 0, 1).text = "Congratulations!";
		Button("CloseCongrats", map.dialogCongrats.transform, 0, -1.5f, map.HideDialog);

		// The dialogs are animated through the controller's own object, not through the dialog
		// objects.
		DialogAnimator(map.gameObject);
		map.fader = Fader();
	}

	// One tile kind for each pair of the largest level.
	static void Play()
	{
		Camera();
		Show("Background", "play background", null, 0, 0);
		var play = new GameObject("PlayController").AddComponent<PlayController>();
		var board = play.board = new GameObject("Board").AddComponent<Board>();
		board.playController = play;
		// Counts the filled cells (value above 0) of each level and halves the largest count; for
		// example, 36 filled cells give 18 kinds, and an odd count is rounded down by the integer
		// division.
		var kinds = LevelDefs.levelDefs.Max(level => level.data.Cast<int>().Count(cell => cell > 0)) / 2;
		// Range starts at 1, so the prefabs are Tile1 up to Tile<kinds>, and each carries its own
		// number as its tile value.
		board.gameObject.AddComponent<TileFactory>().tilePrefabs = Enumerable.Range(1, kinds).Select(TilePrefab).ToArray();

		// Two of each marker; Marker sizes the sprite's bounds to the given width and height and
		// leaves them unparented at the origin.
		board.highlights = new[] { Marker("Highlight1", "highlight", 0.7f, 0.85f), Marker("Highlight2", "highlight", 0.7f, 0.85f) };
		board.hintHighlights = new[] { Marker("Hint1", "hint", 0.7f, 0.85f).AddComponent<HintHighlight>(), Marker("Hint2", "hint", 0.7f, 0.85f).AddComponent<HintHighlight>() };
		board.explosions = new Explosion[2];
		for (int i = 0; i < 2; i++)
		{
			var explosion = Marker("Explosion" + (i + 1), "explosion", 1, 1);
			// This Animator has no trigger map, so any trigger sets the state with the trigger's
			// own name.
			explosion.AddComponent<Animator>();
			board.explosions[i] = explosion.AddComponent<Explosion>();
		}
		board.dots = Enumerable.Range(1, 4).Select(i => Marker("Dot" + i, "dot", 0.2f, 0.2f)).ToArray();
		board.hLines = new[] { Marker("HLine1", "horizontal line", 1, 0.1f), Marker("HLine2", "horizontal line", 1, 0.1f) };
		board.vLines = new[] { Marker("VLine1", "vertical line", 0.1f, 1), Marker("VLine2", "vertical line", 0.1f, 1) };
		board.comboInfo = new GameObject("Combo").AddComponent<ComboInfo>();
		// A TextMeshPro component, while the dialog labels use TextMeshProUGUI.
		board.comboInfo.textMesh = board.comboInfo.gameObject.AddComponent<TextMeshPro>();

		var gui = board.guiPanel = new GameObject("GUIPanel").AddComponent<GUIPanel>();
		gui.pauseButton = Button("Pause", gui.transform, 7.8f, 4.3f, play.showPauseDialog);
		gui.levelText = Make("LevelText", gui.transform, -7.8f, 4.3f).AddComponent<Text>();
		// A null handler leaves the score without a Button, so it shows a count but cannot be
		// pressed.
		gui.score = Counter("Score", gui.transform, -7.8f, 3, null);
		gui.bonusHint = Counter("Hint", gui.transform, -7.8f, 1, board.onHintButton);
		gui.bonusBomb = Counter("Bomb", gui.transform, -7.8f, -0.5f, board.onBombButton);
		gui.bonusShuffle = Counter("Shuffle", gui.transform, -7.8f, -2, board.onShuffleButton);
		gui.timeBar = Make("TimeBar", gui.transform, 7.8f, 0).AddComponent<TimeBar>();
		// The mask and fill are children of the bar at its own position.
		gui.timeBar.mask = Make("TimeMask", gui.timeBar.transform, 0, 0).AddComponent<RectTransform>();
		gui.timeBar.fill = Make("TimeFill", gui.timeBar.transform, 0, 0).AddComponent<RectTransform>();

		play.gameMusic = Clip("game");
		play.dialogBlockingLayer = Layer();
		play.dialogPause = Make("PauseDialog", null, 0, 0);
		Label("PauseTitle", play.dialogPause.transform, 0, 3).text = "Paused";
		Button("Continue", play.dialogPause.transform, 0, 1, play.onContinueButton);
		Button("Restart", play.dialogPause.transform, 0, 0, play.onRestartButton);
		Button("Menu", play.dialogPause.transform, 0, -1, play.onMenuButton);
		play.sound = Toggle("Sound", play.dialogPause.transform, -0.6f, -2.2f, play.onSoundToggle);
		play.music = Toggle("Music", play.dialogPause.transform, 0.6f, -2.2f, play.onMusicToggle);

		play.dialogWin = Make("WinDialog", null, 0, 0);
		Label("WinTitle", play.dialogWin.transform, 0, 3).text = "Level cleared";
		var win = play.dialogWin.AddComponent<WinDialog>();
		win.score = Label("WinScore", play.dialogWin.transform, 1, 2);
		win.time = Label("WinTime", play.dialogWin.transform, 1, 1.4f);
		win.level = Label("WinLevel", play.dialogWin.transform, 1, 0.8f);
		win.combo = Label("WinCombo", play.dialogWin.transform, 1, 0.2f);
		win.total = Label("WinTotal", play.dialogWin.transform, 1, -0.6f);
		// The three buttons sit in a row at x -1.5, 0 and 1.5 under the dialog.
		Button("Menu", play.dialogWin.transform, -1.5f, -2, play.onMenuButton).gameObject.AddComponent<ButtonPop>();
		Button("Restart", play.dialogWin.transform, 0, -2, play.onRestartButton).gameObject.AddComponent<ButtonPop>();
		Button("Next", play.dialogWin.transform, 1.5f, -2, play.onNextButton).gameObject.AddComponent<ButtonPop>();

		play.dialogFail = Make("FailDialog", null, 0, 0);
		Label("FailTitle", play.dialogFail.transform, 0, 3).text = "Time is up";
		Button("Menu", play.dialogFail.transform, -1, -1, play.onMenuButton);
		Button("Restart", play.dialogFail.transform, 1, -1, play.onRestartButton);

		DialogAnimator(play.gameObject);
		play.fader = Fader();
	}

	// A tile of one kind: it shows and hides, and its picture plays now and then.
	static GameObject TilePrefab(int kind)
	{
		var go = Show("Tile" + kind, "tile" + kind, null, 0, 0).gameObject;
		// Sized to the tile's own constants rather than the 1x1 default, so a click anywhere on
		// the tile hits it.
		go.AddComponent<BoxCollider2D>().size = new Vector2(Tile.TILE_WIDTH, Tile.TILE_HEIGHT);
		go.AddComponent<Tile>().value = kind;
		go.AddComponent<Anim>();
		go.AddComponent<Animator>();
		var picture = Make("Pic", go.transform, 0, 0);
		picture.AddComponent<Anim>();
		var animator = picture.AddComponent<Animator>();
		// The Animate trigger enters Play, which returns to Idle after its default 0.25 s.
		animator.triggers["Animate"] = "Play";
		animator.next["Play"] = "Idle";
		return Host.Prefab(go);
	}

	static GameObject Marker(string name, string art, float width, float height)
	{
		var go = Make(name, null, 0, 0);
		go.AddComponent<SpriteRenderer>().sprite = Art(art, width, height);
		return go;
	}

	// An icon with a count under it; a button when it has a handler.
	static IconWithText Counter(string name, Transform parent, float x, float y, UnityAction onClick)
	{
		var go = Make(name, parent, x, y);
		go.AddComponent<Image>();
		var counter = go.AddComponent<IconWithText>();
		counter.text = Make(name + "Count", go.transform, 0, -0.5f).AddComponent<Text>();
		// Only counters given a handler become buttons.
		if (onClick != null)
			go.AddComponent<Button>().onClick.AddListener(onClick);
		return counter;
	}

	// Sets a field that the scene serializes, private ones too.
	static void Set(object target, string field, object value)
	{
		// DeclaredOnly with a walk up the BaseType chain also finds private fields declared in
		// base classes, which GetField on the derived type alone would miss; the most derived
		// declaration wins, and MissingFieldException is thrown when no class in the chain
		// declares the field.
		for (var type = target.GetType(); type != null; type = type.BaseType)
			if (type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo info)
			{
				info.SetValue(target, value);
				return;
			}
		throw new System.MissingFieldException(field);
	}

	static AudioClip Clip(string name)
	{
		// The first request creates and stores the clip, and later requests return that same
		// object.
		if (!Clips.TryGetValue(name, out var clip))
			Clips[name] = clip = new AudioClip { name = name };
		return clip;
	}

	static Sprite Art(string name, float width = 1, float height = 1)
	{
		// Bounds are flat (z 0), and the default size is 1x1.
		return new Sprite { name = name, bounds = new Bounds { size = new Vector3(width, height, 0) } };
	}

	static GameObject Make(string name, Transform parent, float x, float y)
	{
		var go = new GameObject(name);
		// The parent is set before localPosition, so x and y are offsets from the parent; a null
		// parent leaves the object at the root, where they are world coordinates.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static SpriteRenderer Show(string name, string art, Transform parent, float x, float y)
	{
		var renderer = Make(name, parent, x, y).AddComponent<SpriteRenderer>();
		renderer.sprite = Art(art);
		return renderer;
	}

	static void Camera()
	{
		// The camera sits at z -10, and Look converts positions through its transform.
		Make("Main Camera", null, 0, 0).AddComponent<Camera>().transform.localPosition = new Vector3(0, 0, -10);
	}

	static Button Button(string name, Transform parent, float x, float y, UnityAction onClick)
	{
		var go = Make(name, parent, x, y);
		go.AddComponent<Image>();
		// The label is the object's own name, so Look shows a button as text "Play" and so on.
		go.AddComponent<Text>().text = name;
		var button = go.AddComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}

	// The background shows when off (targetGraphic), the checkmark when on (graphic).
	static Toggle Toggle(string name, Transform parent, float x, float y, UnityAction<bool> onValueChanged)
	{
		var toggle = Make(name, parent, x, y).AddComponent<Toggle>();
		// The parts are named after the toggle, for example "Sound off" and "Sound on".
		toggle.targetGraphic = Make(name + " off", toggle.transform, 0, 0).AddComponent<Image>();
		toggle.graphic = Make(name + " on", toggle.transform, 0, 0).AddComponent<Image>();
		toggle.onValueChanged.AddListener(onValueChanged);
		toggle.gameObject.AddComponent<ToggleGraphicSwap>();
		return toggle;
	}

	static TextMeshProUGUI Label(string name, Transform parent, float x, float y)
	{
		return Make(name, parent, x, y).AddComponent<TextMeshProUGUI>();
	}

	// Dims what lies under a dialog.
	static GameObject Layer()
	{
		var go = Make("BlockingLayer", null, 0, 0);
		// Black at half alpha.
		go.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
		return go;
	}

	// The dialogs' controller: Show plays ShowDialog, Hide plays HideDialog.
	static void DialogAnimator(GameObject go)
	{
		// Every animator trigger needs a matching entry in triggers; otherwise the state is named
		// after the trigger itself.
		go.AddComponent<Anim>();
		var animator = go.AddComponent<Animator>();
		animator.triggers["Show"] = "ShowDialog";
		animator.triggers["Hide"] = "HideDialog";
	}

	// Full screen and clear until it fades out.
	static Fader Fader()
	{
		var go = Make("Fader", null, 0, 0);
		// Alpha starts at 0, so Fader.Fade runs from clear; fading out goes toward 1.
		go.AddComponent<Image>().color = new Color(0, 0, 0, 0);
		return go.AddComponent<Fader>();
	}
}
