// Builders of the pages that several scenes hold.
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
}
