// The main menu's buttons scene and its pages, the help scene and the remove-ads page.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterMenus()
	{
		EngineHost.RegisterScene("MainMenuButton", MainMenuButton);
		EngineHost.RegisterScene("MainMenuHelp", MainMenuHelp);
		EngineHost.RegisterPrefab("Prefab/IAPPage", IAPPage);
	}

	// Loaded additively into MainMenu: the menu's buttons (MENU_ID order), the reveal cover, the links,
	// rating and options pages, and the billing handler. Kind 0 of the keypad grid stands on the left,
	// kind 1 on the right; the remove-ads button takes the Game Center button's place.
	static void MainMenuButton()
	{
		GameObject menu = Build.Object("MainMenuHandler");
		MainMenuHandler handler = menu.AddComponent<MainMenuHandler>();
		Build.Sounds(menu, "button", "back");
		Transform m = menu.transform;
		handler.menuItems = new GUITexture[] {
			Build.Texture("Play", 680, 40, 260, 80, m, null, 1),
			Build.Texture("Options", 680, 140, 260, 80, m, null, 1),
			Build.Texture("Help", 20, 280, 100, 100, m, null, 1),
			Build.Texture("OpenFeint", 20, 400, 100, 100, m, "OpenFeint/icon_disable", 1),
			Build.Texture("GameCenter", 20, 520, 100, 100, m, null, 1),
			Build.Texture("Quit", 840, 540, 100, 80, m, null, 1),
			Build.Texture("Links", 680, 240, 260, 80, m, null, 1),
			Build.Texture("RemoveAds", 140, 520, 100, 100, m, null, 1),
			Build.Texture("MoreCash", 680, 440, 260, 80, m, null, 1),
			Build.Texture("MoreGames", 680, 340, 260, 80, m, null, 1)
		};
		handler.licenseInfo_BG = Build.Texture("LicenseInfoBG", 180, 220, 600, 200, m, null, 20);
		handler.licenseInfo_Text = Build.Text("LicenseInfo", 220, 340, "The licence of this copy could not be checked. The game will close.", m, 21);

		LoadingEffect cover = Build.Texture("MenuCover", 0, 0, Screen.width, Screen.height, null, null, 10).gameObject.AddComponent<LoadingEffect>();
		cover.guiTexture.color = Color.black;
		cover.pMainScript = handler;
		cover.buttonObject = handler.menuItems;
		cover.gameCenterBtnObject = handler.menuItems[4];

		handler.myIABAndroidObject = Build.Add<MyIABAndroidEventHandler>("MyIABAndroidEventHandler").gameObject;
		handler.gameWebObject = WebPage();
		handler.gameOptionObject = OptionPage(null).gameObject;
	}

	// The links page (GameWebHandler) and its rating prompt (GameRatingHandler), both inactive until
	// opened. A link button's name ends in "_k" for link k, 1..4.
	static GameObject WebPage()
	{
		GUITexture bg = Build.Texture("WebPage", 160, 80, 640, 480, null, null, 5);
		Transform p = bg.transform;
		GameWebHandler web = bg.gameObject.AddComponent<GameWebHandler>();
		web.gameBG = bg;
		web.buttonTextures = new GUITexture[] {
			Build.Texture("WebQuit", 720, 480, 60, 60, p, null, 6),
			Build.Texture("Link_1", 240, 400, 480, 60, p, null, 6),
			Build.Texture("Link_2", 240, 310, 480, 60, p, null, 6),
			Build.Texture("Link_3", 240, 220, 480, 60, p, null, 6),
			Build.Texture("Link_4", 240, 130, 480, 60, p, null, 6)
		};
		web.gameRatingObject = RatingPage(7);
		bg.gameObject.SetActiveRecursively(false);
		return bg.gameObject;
	}

	// The remove-ads page (IAPHandler), instantiated by the menu; the loading mark shows while a
	// purchase is asked.
	static GameObject IAPPage()
	{
		GUITexture bg = Build.Texture("IAPPage", 240, 160, 480, 320, null, null, 5);
		Transform p = bg.transform;
		IAPHandler page = bg.gameObject.AddComponent<IAPHandler>();
		page.buttonTextures = new GUITexture[] {
			Build.Texture("IAPCancel", 280, 200, 180, 60, p, null, 6),
			Build.Texture("IAPBuy", 500, 200, 180, 60, p, null, 6)
		};
		page.loadingTexture = Build.Texture("IAPLoading", 440, 280, 80, 80, p, null, 7);
		page.loadingTexture.enabled = false;
		return bg.gameObject;
	}

	// The help pages (GameHelpHandler): the picture is the swipe area; buttons 0 quit, 1 up (previous)
	// and 2 down (next).
	static void MainMenuHelp()
	{
		Build.Camera();
		GUITexture picture = Build.Texture("HelpPicture", 80, 100, 800, 480, null, null, 1);
		GameHelpHandler help = picture.gameObject.AddComponent<GameHelpHandler>();
		Build.Sounds(picture.gameObject, "button", "back");
		help.gui_help = picture;
		help.gui_page = Build.Text("HelpPage", 460, 60, "", null, 2);
		help.helpTextures = new Texture2D[5];
		for (int i = 0; i < help.helpTextures.Length; i++) help.helpTextures[i] = Build.Placeholder("GUI/help_" + (i + 1));
		help.buttonTextures = new GUITexture[] {
			Build.Texture("HelpQuit", 860, 560, 80, 60, null, null, 2),
			Build.Texture("HelpUpPage", 20, 280, 50, 80, null, null, 2),
			Build.Texture("HelpDownPage", 890, 280, 50, 80, null, null, 2)
		};
	}
}
