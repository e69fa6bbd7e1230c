// The level scenes (campaign chapters, survival, tutorial) and the prefabs they load.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterLevels()
	{
		foreach (string[] names in new string[][] { ConstInstance.mainLevelName[(int)GameMode.Campaign], ConstInstance.mainLevelName[(int)GameMode.Survival] })
			foreach (string name in names) EngineHost.RegisterScene(name, Level);
		EngineHost.RegisterScene(ConstInstance.teachingLevelName, Level);
	}

	static void Level()
	{
	}
}
