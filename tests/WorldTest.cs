using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts in an empty world with its own data folder, and reads what the game writes.
public abstract class WorldTest : IDisposable
{
	protected readonly StringWriter Output = new StringWriter();
	protected readonly string DataDir = Directory.CreateTempSubdirectory().FullName;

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

	protected void Run(params string[] commands)
	{
		foreach (var command in commands)
			Player.Run(command);
	}

	public void Dispose()
	{
		Host.Reset();
		Directory.Delete(DataDir, true);
	}
}
