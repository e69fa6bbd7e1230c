// The level select scene, the store scene and their prefabs.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterLevelSelect()
	{
		EngineHost.RegisterScene("GameLevelSelect", GameLevelSelect);
		EngineHost.RegisterScene("StoreMenu", StoreMenu);
	}

	static void GameLevelSelect()
	{
	}

	static void StoreMenu()
	{
	}
}
