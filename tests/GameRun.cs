// Starts the game from its first scene through the host, with a fresh save folder and fresh global
// state, so that each test runs as a new install would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameRun
{
	public readonly Player Player = new Player();
	public readonly string DataDir;

	public GameRun(string dataDir = null, string firstScene = "Start")
	{
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		EngineHost.Reset();
		Playtomic.Sent.Clear();
		PluginLog.Calls.Clear();
		MyIABAndroidEventHandler.OwnedItems.Clear();
		EnemyWayPoint.clear();
		EnemyFlyPath.clear();
		XperiaPlayInput.DeviceConnected = false;
		ResetGlobalState();
		Player.Start(firstScene);
	}

	static Dictionary<FieldInfo, object> initialState;

	// Puts the game's global state back to what a new install has, then reads the run's save file.
	static void ResetGlobalState()
	{
		if (initialState == null)
		{
			string empty = Path.Combine(Path.GetTempPath(), "game-tests-empty-" + Guid.NewGuid().ToString("N"));
			string dataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", empty);
			initialState = new Dictionary<FieldInfo, object>();
			foreach (FieldInfo f in typeof(ConstInstance).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) initialState[f] = Copy(f.GetValue(null));
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		}
		foreach (KeyValuePair<FieldInfo, object> p in initialState) p.Key.SetValue(null, Copy(p.Value));
		typeof(ConstInstance).GetMethod("readFile", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
	}

	static object Copy(object v)
	{
		if (v is Array)
		{
			Array a = (Array)((Array)v).Clone();
			for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i)), i);
			return a;
		}
		if (v is PlayerInfo) return new PlayerInfo();
		if (v is OpenFeintFacade) return new OpenFeintFacade();
		if (v is IDictionary) return Activator.CreateInstance(v.GetType());
		return v;
	}

	// A second run of the game on the same save folder, as after a restart.
	public GameRun Restart() { return new GameRun(DataDir); }

	public void Wait(float seconds) { Player.Wait(seconds); }
	public void Tap(string name) { Assert.True(Player.Find(name).HasValue, name + " is not shown"); Player.Run("tap " + name); }
	public string Screen() { return Player.Screen(); }
	public string Scene { get { return string.Join("+", EngineHost.LoadedScenes); } }

	public static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	public static T[] AllActive<T>() where T : UnityEngine.Object { return Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(T)), o => (T)o); }
}
