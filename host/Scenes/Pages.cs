// Builders of the pages that several scenes hold: options, rating, a level's pause and result pages.
using UnityEngine;

public static partial class Scenes
{
	// The options page (GameOptionHandler), built inactive as the scenes hold it until it is opened.
	public static GameOptionHandler OptionPage(Transform parent)
	{
		GUITexture bg = Build.Texture("OptionPage", 80, 20, 800, 600, parent, "GUI/option_bg", 5);
		Transform p = bg.transform;
		GameOptionHandler page = bg.gameObject.AddComponent<GameOptionHandler>();
		page.optionButtonTextures = new GUITexture[] {
			Build.Texture("Option_Control", 200, 540, 200, 60, p, null, 6),
			Build.Texture("Option_Effect", 520, 540, 200, 60, p, null, 6),
			Build.Texture("Option_Cancel", 200, 40, 200, 60, p, null, 6),
			Build.Texture("Option_Accept", 560, 40, 200, 60, p, null, 6)
		};
		page.page1Object = Build.Object("OptionPage1", p);
		Transform p1 = page.page1Object.transform;
		page.page1ButtonTextures = new GUITexture[] {
			Build.Texture("Control_Relative", 200, 420, 200, 80, p1, null, 6),
			Build.Texture("Control_Touch", 520, 420, 200, 80, p1, null, 6),
			Build.Texture("Shake_Off", 150, 160, 140, 60, p1, null, 6),
			Build.Texture("Shake_1", 320, 160, 140, 60, p1, null, 6),
			Build.Texture("Shake_2", 490, 160, 140, 60, p1, null, 6),
			Build.Texture("Shake_3", 660, 160, 140, 60, p1, null, 6)
		};
		page.sensitivityBar = Build.Texture("Sensitivity", 200, 290, 500, 40, p1, null, 6);
		page.sensitivityText = Build.Text("SensitivityValue", 740, 320, "", p1, 6);
		page.page2Object = Build.Object("OptionPage2", p);
		Transform p2 = page.page2Object.transform;
		page.soundBar = Build.Texture("SoundVolume", 200, 420, 500, 40, p2, null, 6);
		page.soundText = Build.Text("SoundValue", 740, 450, "", p2, 6);
		page.musicBar = Build.Texture("MusicVolume", 200, 300, 500, 40, p2, null, 6);
		page.musicText = Build.Text("MusicValue", 740, 330, "", p2, 6);
		page.page2ButtonTextures = new GUITexture[] {
			Build.Texture("Effect_Normal", 200, 160, 200, 60, p2, null, 6),
			Build.Texture("Effect_High", 520, 160, 200, 60, p2, null, 6)
		};
		bg.gameObject.SetActiveRecursively(false);
		return page;
	}

	// The rating prompt (GameRatingHandler) at the layer z, inactive until opened: Cancel, then OK.
	static GameObject RatingPage(float z)
	{
		GUITexture bg = Build.Texture("RatingPage", 240, 160, 480, 320, null, null, z);
		bg.gameObject.AddComponent<GameRatingHandler>().buttonTextures = new GUITexture[] {
			Build.Texture("RatingCancel", 280, 200, 180, 60, bg.transform, null, z + 1),
			Build.Texture("RatingOK", 500, 200, 180, 60, bg.transform, null, z + 1)
		};
		bg.gameObject.SetActiveRecursively(false);
		return bg.gameObject;
	}

	// A level's pause page (T: GamePauseHandler, or the mini game's SmallGamePauseHandler, which holds
	// the same fields) and the options page it opens, inactive until shown.
	static GameObject PausePage<T>(GameObject player) where T : MonoBehaviour
	{
		GUITexture bg = Build.Texture("PausePage", 280, 120, 400, 400, null, "GUI/pause_bg", 10);
		Transform p = bg.transform;
		dynamic pause = bg.gameObject.AddComponent<T>();
		pause.mainObject = player;
		pause.resumeTexture = Build.Texture("Resume", 330, 400, 300, 70, p, null, 11);
		pause.optionTexture = Build.Texture("Option", 330, 290, 300, 70, p, null, 11);
		pause.quitTexture = Build.Texture("Quit", 330, 180, 300, 70, p, null, 11);
		pause.gameOptionObject = OptionPage(null).gameObject;
		bg.gameObject.SetActiveRecursively(false);
		return bg.gameObject;
	}

	// A level's result page (T: GameResultHandler, or the mini game's SmallGameResultHandler),
	// inactive until shown: the title, the result lines (four a column, the first at x), the
	// function buttons (TryAgain, Store...) and the system ones (ResultQuit... Play) on their rows,
	// and the unlock text.
	static T ResultPage<T>(GameObject player, int lines, float x, string[] functions, string[] system) where T : GameResultHandler
	{
		GUITexture bg = Build.Texture("ResultPage", 80, 20, 800, 600, null, "GUI/result_bg", 10);
		Transform p = bg.transform;
		T page = bg.gameObject.AddComponent<T>();
		Build.Sounds(bg.gameObject, "button", "back");
		page.mainObject = player;
		page.titleText = Build.Text("ResultTitle", 400, 580, "", p, 11);
		page.resultTexts = new GUIText[lines];
		for (int i = 0; i < lines; i++) page.resultTexts[i] = Build.Text("Result_" + i, x + 300 * (i / 4), 500 - 50 * (i % 4), "", p, 11);
		page.functionTextures = new GUITexture[functions.Length];
		for (int i = 0; i < functions.Length; i++) page.functionTextures[i] = Build.Texture(functions[i], 120 + 250 * i, 160, 220, 70, p, null, 11);
		page.systemTextures = new GUITexture[system.Length];
		for (int i = 0; i < system.Length; i++) page.systemTextures[i] = Build.Texture(system[i], 120 + 500 * i, 50, 220, 70, p, null, 11);
		page.unlockText = Build.Text("UnlockText", 300, 270, "", p, 11);
		bg.gameObject.SetActiveRecursively(false);
		return page;
	}
}
