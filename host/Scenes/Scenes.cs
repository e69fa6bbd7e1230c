// The scene table: one builder a scene name and one a prefab path, building the objects, components,
// tags, layers and inspector values that the scripts look up, with blank placeholder art.
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterAll()
	{
		EngineHost.RegisterScene("Start", StartScene);
		EngineHost.RegisterScene("MainMenu", MainMenu);
		RegisterMenus();
		RegisterLevelSelect();
		RegisterLevels();
		RegisterMiniGame();
		RegisterPrototype();
	}

	// Each area's scenes and prefabs, in its own file.
	static partial void RegisterMenus();
	static partial void RegisterLevelSelect();
	static partial void RegisterLevels();
	static partial void RegisterMiniGame();
	static partial void RegisterPrototype();

	// The splash: ClickScreenButton starts the fade to the main menu as it wakes.
	static void StartScene()
	{
		Build.Camera();
		Build.Texture("Splash", 0, 0, Screen.width, Screen.height, null, "GUI/splash").gameObject.AddComponent<ClickScreenButton>();
	}

	// The main menu's background scene: analytics, music, and the buttons' scene loaded additively.
	static void MainMenu()
	{
		Build.Camera();
		Build.Texture("MainMenuBG", 0, 0, Screen.width, Screen.height, null, "GUI/mainmenu_bg", -1);
		MusicObject music = Build.Add<MusicObject>("MusicObject");
		music.musicClips = Build.Clips("menu_music");
		LoadMainButtonScene loader = Build.Add<LoadMainButtonScene>("LoadMainButtonScene");
		loader.musicScript = music;
	}
}
