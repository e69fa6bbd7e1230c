// The main menu's buttons scene and its pages, the help scene and the remove-ads page.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterMenus()
	{
		EngineHost.RegisterScene("MainMenuButton", MainMenuButton);
	}

	static void MainMenuButton()
	{
	}
}
