// Starts the game from its first scene through the host, with a fresh save folder and fresh global
// state, so that each test runs as a new install would.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameRun
{
	public readonly Player Player = new Player();
	public readonly string DataDir;

	public GameRun(string dataDir = null)
	{
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		EngineHost.Reset();
		Playtomic.Sent.Clear();
		ResetStatics(typeof(ConstInstance));
		Player.Start();
	}

	// Puts a class's static fields back to what a new process has.
	public static void ResetStatics(Type type)
	{
		foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
	}

	// A second run of the game on the same save folder, as after a restart.
	public GameRun Restart() { return new GameRun(DataDir); }

	public void Wait(float seconds) { Player.Wait(seconds); }
	public void Tap(string name) { Assert.True(Player.Find(name).HasValue, name + " is not shown"); Player.Run("tap " + name); }
	public string Screen() { return Player.Screen(); }
	public string Scene { get { return string.Join("+", EngineHost.LoadedScenes); } }

	public static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
}
