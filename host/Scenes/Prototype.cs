// The loading screen that LevelLoadFade shows while a level loads, and the scene of the OnGUI
// prototype menu (Layout_GameUI), which the host starts with --prototype.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterPrototype()
	{
		EngineHost.RegisterPrefab("Prefab/Loading", LoadingPage);
		EngineHost.RegisterScene("Prototype", Prototype);
	}

	// Above the fade (z 1000), which is black while the level loads.
	static GameObject LoadingPage()
	{
		GUITexture bg = Build.Texture("Loading", 0, 0, Screen.width, Screen.height, null, "GUI/loading", 1001);
		bg.gameObject.AddComponent<AdjustGUIOnScreenScript>();
		LoadingHandler page = bg.gameObject.AddComponent<LoadingHandler>();
		page.gui_loading = bg;
		page.gui_tip = Build.Text("LoadingTip", 180, 160, "", bg.transform, 1002);
		page.gui_tip2 = Build.Texture("LoadingTipImage", 180, 60, 600, 120, bg.transform, null, 1002);
		return bg.gameObject;
	}

	static void Prototype()
	{
		Build.Camera();
		Build.Add<Layout_GameUI>("Layout_GameUI").background = Build.Placeholder("GUI/ui_background");
	}
}
