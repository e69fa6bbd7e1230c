// The level select scene, the store scene and their prefabs.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterLevelSelect()
	{
		EngineHost.RegisterScene("GameLevelSelect", GameLevelSelect);
		EngineHost.RegisterScene("StoreMenu", StoreMenu);
		EngineHost.RegisterPrefab("Prefab/SubLevelGroup", SubLevelGroup);
		EngineHost.RegisterPrefab("Prefab/StoreItem", StoreItem);
		EngineHost.RegisterPrefab("Prefab/TeachingPage", TeachingPage);
	}

	// A GUITexture that AdjustGUIOnScreenScript fits to the screen and scales.
	static GUITexture Scaled(string name, float x, float y, float w, float h, Transform parent, float z)
	{
		GUITexture t = Build.Texture(name, x, y, w, h, parent, null, z);
		t.gameObject.AddComponent<AdjustGUIOnScreenScript>();
		return t;
	}

	// The chapter row (the object's own texture is the area that a drag scrolls), the mode tabs, the
	// stage texts and the sub-level page. Every chapter is built on the centre slot; the script spreads
	// them out.
	static void GameLevelSelect()
	{
		Build.Camera();
		GUITexture row = Build.Texture("GameLevelSelect", 0, 190, Screen.width, 350, null, "GUI/level_row", 0);
		GameLevelSelect select = row.gameObject.AddComponent<GameLevelSelect>();
		Build.Sounds(row.gameObject, "button", "back");
		// The chapter page holds the mode tabs, so that the sub-level page has none.
		select.MainLevelObject = Build.Object("MainLevel");
		string[] modes = { "campaign", "survival", "minigame" };
		select.tabImages = new Texture2D[6];
		for (int i = 0; i < 3; i++)
		{
			select.tabTextures[i] = Build.Texture("Tab_" + modes[i], 40 + 210 * i, 560, 200, 60, select.MainLevelObject.transform, null, 1);
			select.tabImages[2 * i] = Build.Placeholder("GUI/tab_" + modes[i] + "_on");
			select.tabImages[2 * i + 1] = Build.Placeholder("GUI/tab_" + modes[i] + "_off");
		}
		select.backTexture = Build.Texture("Back", 20, 20, 140, 70, null, null, 1);
		select.storeTexture = Build.Texture("Store", 800, 20, 140, 70, null, null, 1);
		select.totalStar = Build.Text("TotalStar", 880, 610, "", null, 1);
		select.stageName = Build.Text("StageName", 300, 175, "", null, 2);
		select.stageNameShadow = Build.Text("StageNameShadow", 302, 173, "", null, 1);
		select.stageNameTexture = Build.Texture("StageNameTexture", 300, 145, 360, 36, null, null, 1);
		select.stageDescription = Build.Text("StageDescription", 300, 140, "", null, 2);
		select.stageDescriptionShadow = Build.Text("StageDescriptionShadow", 302, 138, "", null, 1);
		select.stageDescriptionTexture = Build.Texture("StageDescriptionTexture", 300, 95, 360, 44, null, null, 1);

		int chapters = 0;
		foreach (int[] mode in ConstInstance.MainLevelData) chapters = Mathf.Max(chapters, mode.Length);
		select.mainLevelButtons = new GameObject[chapters];
		for (int i = 0; i < chapters; i++)
		{
			Transform chapter = Build.Object("Chapter" + (i + 1), select.MainLevelObject.transform).transform;
			Scaled("GameStageTexture", 354, 230, 252, 290, chapter, 2);
			Scaled("StatusBar", 354, 230, 252, 50, chapter, 3);
			Scaled("StarNum", 520, 240, 70, 30, chapter, 4);
			select.mainLevelButtons[i] = chapter.gameObject;
		}
		select.SubLevelObject = Build.Object("SubLevel");
	}

	// The tutorial offer (TeachingPage), instantiated by the level select: No, then Yes.
	static GameObject TeachingPage()
	{
		GUITexture bg = Build.Texture("TeachingPage", 240, 160, 480, 320, null, "GUI/teaching_page", 5);
		bg.gameObject.AddComponent<TeachingPage>().buttonTextures = new GUITexture[] {
			Build.Texture("TeachingNo", 280, 200, 180, 60, bg.transform, null, 6),
			Build.Texture("TeachingYes", 500, 200, 180, 60, bg.transform, null, 6)
		};
		return bg.gameObject;
	}

	// One sub-level button: the frame that is touched, its lock, three stars and its number. The rows
	// leave a gap at the height of the chapter's centre, which a tap that opens the chapter ends on.
	static GameObject SubLevelGroup()
	{
		GameObject group = Build.Object("SubLevelGroup");
		Build.Texture("LevelFrame", 40, 420, 140, 140, group.transform, "GUI/btn_sublevel", 2);
		Build.Texture("LevelLock", 75, 455, 70, 70, group.transform, "GUI/btn_sublevel_lock", 3);
		for (int i = 1; i <= 3; i++) Build.Texture("LevelStar" + i, 45 + 45 * (i - 1), 425, 40, 40, group.transform, "GUI/btn_sublevel_star", 3);
		Build.Text("LevelName", 100, 550, "", group.transform, 3);
		return group;
	}

	// A store card: the item's picture and its badge (NEW, buy, equipped, locked).
	static GameObject StoreItem()
	{
		GameObject card = Build.Object("StoreItem");
		Scaled("Item", 650, 300, 240, 110, card.transform, 0);
		Scaled("ItemLock", 830, 370, 60, 40, card.transform, 0);
		return card;
	}

	// The store: the card list on the right (its own texture is the area that a drag scrolls), the
	// item's board on the left (drawn turned in OnGUI), the ammunition panel below it, Play and Back.
	static void StoreMenu()
	{
		Build.Camera();
		GameObject main = Build.Object("StoreMain");
		StoreMain store = main.AddComponent<StoreMain>();
		Build.Sounds(main, "button", "refused", "reload", "back", "buy", "equip");
		store.backlevelName = "GameLevelSelect";
		store.backTexture = Build.Texture("Back", 20, 570, 120, 60, null, null, 1);
		store.nextTexture = Build.Texture("Next", 800, 20, 140, 80, null, null, 1);
		store.nextButtonText = Build.Text("NextText", 850, 70, "", null, 2);
		store.storeTexture = Build.Texture("FreeMoney", 640, 20, 140, 80, null, null, 1);
		store.storeTexture.gameObject.AddComponent<ColorAutoChange>();
		GUIText money = Build.Text("Money", 860, 625, "", null, 1);

		GUITexture right = Build.Texture("Sheet_Right", 620, 130, 320, 430, null, "GUI/store_list", 0);
		StoreItemSelect list = store.pSheetRight = right.gameObject.AddComponent<StoreItemSelect>();
		list.board_money = money;
		list.mainGameObject = main;
		list.storeItemPrefab = (GameObject)Resources.Load("Prefab/StoreItem");

		Transform left = Build.Object("Sheet_Left").transform;
		MainItemInfo info = store.pSheetLeft = left.gameObject.AddComponent<MainItemInfo>();
		info.Sheet_Right = right.transform;
		info.GUIBoard = Build.Texture("GUIBoard", 40, 140, 540, 420, left, "GUI/store_board", 1);
		info.FixGUITextures = new GUITexture[] { Build.Texture("ItemPicture", 80, 390, 300, 130, left, null, 2) };
		info.BuyTexture = Build.Texture("BuyButton", 400, 160, 160, 70, left, null, 2);
		string[] icons = { "DamageBar", "FireRateBar", "AccuracyBar", "Property1", "Property2", "Property3", "Property4" };
		for (int i = 0; i < 7; i++)
			info.RotateGUITextures[i] = i < 3 ? Build.Texture(icons[i], 220, 320 - 32 * i, 14, 24, left, "GUI/store_bar", 2)
				: Build.Texture(icons[i], 80, 320 - 32 * (i - 3), 120, 24, left, null, 2);
		info.RotateGUITexts = new GUIText[] { Build.Text("ItemName", 80, 385, "", left, 2), Build.Text("ItemCost", 330, 385, "", left, 2), Build.Text("ItemMagazine", 220, 248, "", left, 2) };
		string[] tabs = { "Tab_Gun", "Tab_Pistol", "Tab_Grenade", "Tab_Armor" };
		for (int i = 0; i < 4; i++)
		{
			info.TapTextures[i] = Build.Texture(tabs[i], 160 + 140 * i, 570, 130, 50, left, null, 2);
			info.newGUITextures[i] = Build.Texture("New_" + tabs[i].Substring(4), 250 + 140 * i, 605, 40, 24, left, "GUI/tab_new", 11);
		}
		info.ArrowTextures = new GUITexture[] { Build.Texture("Arrow_Up", 740, 560, 80, 40, left, null, 2), Build.Texture("Arrow_Down", 740, 90, 80, 40, left, null, 2) };

		Transform bottom = Build.Object("Sheet_Buttom").transform;
		SubItemInfo sub = store.pSheetButtom = bottom.gameObject.AddComponent<SubItemInfo>();
		sub.Sheet_Right = right.transform;
		sub.subItemTexture = Build.Texture("SubItemIcon", 50, 30, 90, 90, bottom, null, 2);
		sub.subItemText1 = Build.Text("SubItemText1", 150, 125, "", bottom, 2);
		sub.subItemText2 = Build.Text("SubItemText2", 150, 95, "", bottom, 2);
		sub.subItemArg1 = Build.Text("SubItemCount", 150, 60, "", bottom, 2);
		sub.subItemText3 = Build.Text("SubItemLimit", 200, 60, "", bottom, 2);
		sub.subItemArg2 = Build.Text("SubItemPrice", 300, 60, "", bottom, 2);
		sub.subItemTexture2 = Build.Texture("SubItemTexture2", 150, 65, 280, 60, bottom, null, 2);
		sub.subButtonTexture = Build.Texture("BuyAmmo", 440, 30, 130, 70, bottom, null, 2);
		list.Sheet_Left = left;
		list.Sheet_Buttom = bottom;
	}
}
