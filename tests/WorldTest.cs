using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts in an empty world with its own data folder, and reads what the game writes.
public abstract class WorldTest : IDisposable
{
	protected readonly StringWriter Output = new StringWriter();
	protected readonly string DataDir = Directory.CreateTempSubdirectory().FullName;
	readonly Level[] _levels = (Level[])LevelDefs.levelDefs.Clone();

	protected WorldTest()
	{
		Host.Reset();
		Host.Out = Output;
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
	}

	// Starts the player at Start and runs until the menu is up.
	protected void Start()
	{
		Scenes.Register();
		Host.Load("Start");
		Run("wait 0.1");
	}

	// A save game written before the start.
	protected void Save(Action<SaveGameData> change)
	{
		var data = new SaveGameData();
		change(data);
		File.WriteAllText(Path.Combine(DataDir, "saveGame.dat"), JsonUtility.ToJson(data));
	}

	protected static GameObject Find(string name)
	{
		return Host.Objects.Last(go => go.name == name);
	}

	protected static string Text(string name)
	{
		return Find(name).GetComponent<UnityEngine.UI.Text>()?.text ?? Find(name).GetComponent<TMPro.TMP_Text>().text;
	}

	protected void ClickOn(string name) { Click(Find(name)); }

	protected void Click(Component component) { Click(component.gameObject); }

	protected void Click(GameObject go)
	{
		var at = Camera.main.WorldToScreenPoint(go.transform.position);
		Run(FormattableString.Invariant($"click {at.x} {at.y}"));
	}

	protected void Run(params string[] commands)
	{
		foreach (var command in commands)
			Player.Run(command);
	}

	public void Dispose()
	{
		Host.Reset();
		_levels.CopyTo(LevelDefs.levelDefs, 0);
		Directory.Delete(DataDir, true);
	}
}
