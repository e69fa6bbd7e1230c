// The mini game's scenes and prefabs.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterMiniGame()
	{
		foreach (string name in ConstInstance.mainLevelName[(int)GameMode.Minigame]) EngineHost.RegisterScene(name, MiniGame);
	}

	static void MiniGame()
	{
	}
}
