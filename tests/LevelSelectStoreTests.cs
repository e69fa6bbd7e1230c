/*
 * Each test starts a new GameRun and marks the tutorial offer answered. It applies an optional
 * setup to ConstInstance before the level select loads, so the scene is built from that setup. It
 * then taps screen points or named objects, each followed by half a second, and reads GUI textures
 * and texts. Store goes on from the level select through the first chapter and its first sub-level
 * to StoreMenu. The tests cover the mode tabs, chapter dragging and locks, the sub-level buttons,
 * store browsing, buying, equipping and refills, and what leaving the store saves.
 */
using System;
using UnityEngine;
using Xunit;

// The level select and the store, reached as the main menu's Play reaches them.
public class LevelSelectStoreTests
{
	static GameRun LevelSelect(Action setup = null)
	{
		GameRun run = new GameRun();
		run.Wait(2);
		ConstInstance.hasTeaching = 1; // the tutorial offer answered (SurvivalTutorialTests)
		// Setup runs before the load, so the level select reads its values when it is built.
		if (setup != null) setup();
		LevelLoadFade.FadeAndLoadLevel("GameLevelSelect", 0.5f);
		run.Wait(1.5f);
		Assert.Equal("GameLevelSelect", run.Scene);
		return run;
	}

	// The first campaign chapter, its first sub-level, then the store.
	static GameRun Store(Action setup = null)
	{
		GameRun run = LevelSelect(setup);
		At(run, 480, 375);
		// (480, 375) taps the centred chapter; the sub-level buttons sit at y 490, with x 110, 294
		// and 478 for the first three.
		At(run, 110, 490);
		run.Wait(1.5f);
		Assert.Equal("StoreMenu", run.Scene);
		return run;
	}

	static void At(GameRun run, float x, float y) { run.Player.Run("tap " + x + " " + y); run.Wait(0.5f); }
	static void Tap(GameRun run, string name) { run.Tap(name); run.Wait(0.5f); }
	static string Text(string name) { return GameObject.Find(name).guiText.text; }
	static string Texture(string name) { return GameObject.Find(name).guiTexture.texture.name; }
	/// <summary>
	/// The badge is the texture of the ItemLock child on the card for that tab and item.
	/// </summary>
	static string Badge(int tab, int item) { return GameObject.Find("ItemPrefab_" + tab + "_" + item).transform.Find("ItemLock").guiTexture.texture.name; }
	static string LastSound() { return GameObject.Find("StoreMain").GetComponent<AudioSource>().lastPlayed.name; }
	static int Money { get { return ConstInstance.getPlayerMoney(); } }

	[Fact]
	public void TheTabsChooseTheModeAndTheChapterRowAndTextsFollow()
	{
		GameRun run = LevelSelect();
		Assert.Equal("GUI/tab_campaign_on", Texture("Tab_campaign"));
		Assert.True(GameObject.Find("Chapter2").active);
		Tap(run, "Tab_survival");
		Assert.Equal(GameMode.Survival, ConstInstance.gameMode);
		Assert.Equal("GUI/tab_survival_on", Texture("Tab_survival"));
		Assert.Equal("GUI/tab_campaign_off", Texture("Tab_campaign"));
		// Survival has no chapter row, so the second chapter's object is gone.
		Assert.Null(GameObject.Find("Chapter2"));
		Assert.Equal("Last Stand", Text("StageName"));
		Assert.StartsWith("Wave after wave", Text("StageDescription"));
		Tap(run, "Tab_minigame");
		Assert.Equal("Target Range", Text("StageName"));
		Assert.Equal("GUI/btn_stage_S01", Texture("GameStageTexture"));
		// No exception was raised while switching tabs.
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void TheRowSnapsToTheDraggedChapterALockedOneDoesNotOpenAndTheStarsAddUp()
	{
		GameRun run = LevelSelect(() => { ConstInstance.SubLevelData[0][0][0][1] = 3; ConstInstance.SubLevelData[0][0][1] = new int[] { 1, 1 }; });
		// 3 stars from the first sub-level plus 1 from the second give 4.
		Assert.Equal("4", Text("TotalStar"));
		// Dragging 300 pixels left snaps the row to the second chapter, which is still locked.
		run.Player.Run("drag 700 375 400 375 0.3");
		run.Wait(1);
		Assert.Equal("Old Town", Text("StageName"));
		Assert.Equal("Clear the harbour to unlock it.", Text("StageDescription"));
		Rect centre = GameObject.Find("Chapter2").transform.Find("GameStageTexture").guiTexture.pixelInset;
		// Centred card: (960 - 252) / 2 = 354 on the 960-wide screen, give or take half a pixel.
		Assert.InRange(centre.x, 353.5f, 354.5f);
		Assert.Equal(252f, centre.width, 2);
		At(run, 480, 375);
		Assert.True(GameObject.Find("MainLevel").active);
		// Tapping the locked chapter keeps the chapter row and leaves the selection at 0.
		Assert.Equal(0, ConstInstance.mainLevelSelectIndex[0]);
		run.Player.Run("drag 300 375 700 375 0.3");
		run.Wait(1);
		Assert.Equal("Harbour", Text("StageName"));
	}

	[Fact]
	public void ACampaignChapterShowsItsSubLevelsAndOneOpensTheStore()
	{
		GameRun run = LevelSelect(() => ConstInstance.SubLevelData[0][0][1] = new int[] { 1, 2 });
		At(run, 480, 375);
		Assert.Null(GameObject.Find("MainLevel"));
		Transform second = GameObject.Find("subLevelGroup1").transform, third = GameObject.Find("subLevelGroup2").transform;
		// The second sub-level, stored as {1, 2}, is open with two stars; the third stays locked.
		Assert.False(second.Find("LevelLock").guiTexture.enabled);
		Assert.True(second.Find("LevelStar2").guiTexture.enabled);
		Assert.False(second.Find("LevelStar3").guiTexture.enabled);
		Assert.Equal("2", second.Find("LevelName").guiText.text);
		Assert.True(third.Find("LevelLock").guiTexture.enabled);
		At(run, 478, 490);
		// Tapping the locked third sub-level does not leave the scene.
		Assert.Equal("GameLevelSelect", run.Scene);
		At(run, 294, 490);
		run.Wait(1.5f);
		Assert.Equal("StoreMenu", run.Scene);
		Assert.Equal(1, ConstInstance.subLevelSelectIndex);
		// Index 1 is shown to the player as 1-2.
		Assert.Equal("1-2", Text("NextText"));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void SurvivalOpensTheStoreAndTheMiniGameItsOwnScene()
	{
		GameRun run = LevelSelect();
		Tap(run, "Tab_survival");
		At(run, 480, 375);
		run.Wait(1.5f);
		Assert.Equal("StoreMenu", run.Scene);
		Tap(run, "Back");
		run.Wait(1.5f);
		Assert.Equal("GameLevelSelect", run.Scene);
		Tap(run, "Tab_minigame");
		At(run, 480, 375);
		run.Wait(1.5f);
		Assert.Equal("MiniGame01", run.Scene);
	}

	[Fact]
	public void BackLeavesTheSubLevelsForTheChaptersAndThenForTheMainMenu()
	{
		GameRun run = LevelSelect();
		At(run, 480, 375);
		Tap(run, "Back");
		Assert.True(GameObject.Find("MainLevel").active);
		Assert.Null(GameObject.Find("subLevelGroup0"));
		Assert.Equal("GameLevelSelect", run.Scene);
		run.Player.Run("key Escape");
		run.Wait(1.5f);
		// Escape from the chapter row returns to the main menu scene.
		Assert.Equal("MainMenu+MainMenuButton", run.Scene);
	}

	[Fact]
	public void TheStoreBrowsesByTabArrowAndDragAndASeenCardLosesItsNewMark()
	{
		GameRun run = Store(() => ConstInstance.setPlayerMoney(2000));
		Assert.Equal("GUI/large_m4a1", Texture("ItemPicture"));
		Assert.Equal("GUI/card_new", Badge(0, 1));
		Assert.True(GameObject.Find("New_Gun").guiTexture.enabled);
		Tap(run, "Arrow_Down");
		Assert.Equal("GUI/large_ak47", Texture("ItemPicture"));
		// Viewing a card sets its remind entry to 2, and its badge turns from new to buy.
		Assert.Equal(2, ConstInstance.GunRemindData[0][1]);
		Assert.Equal("GUI/card_buy", Badge(0, 1));
		run.Player.Run("hold 770 355 1.6");
		run.Player.Run("drag 770 355 770 600 0.3");
		run.Wait(1);
		Assert.Equal("GUI/large_remington", Texture("ItemPicture"));
		// The long press before the drag turned the cards' shrinking off.
		Assert.Equal(240f, GameObject.Find("ItemPrefab_0_2").transform.Find("Item").guiTexture.pixelInset.width, 2);
		Tap(run, "Arrow_Up");
		Assert.Equal("GUI/large_mp5", Texture("ItemPicture"));
		Tap(run, "Tab_Armor");
		Assert.Equal("GUI/large_vest", Texture("ItemPicture"));
		// A tab change removes the old tab's cards and builds the new tab's cards.
		Assert.Null(GameObject.Find("ItemPrefab_0_0"));
		Assert.True(GameObject.Find("ItemPrefab_3_0").active);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void AWeaponIsBoughtOnlyWithTheMoneyForItAndAnOwnedOneEquipsFree()
	{
		GameRun run = Store(() => ConstInstance.setPlayerMoney(2000));
		Tap(run, "Arrow_Down");
		Assert.Equal("GUI/btn_buy2", Texture("BuyButton"));
		Tap(run, "BuyButton");
		// 2000 - 1500 = 500; buying also equips the weapon and gives it a reserve of 120.
		Assert.Equal(500, Money);
		Assert.Equal("500", Text("Money"));
		Assert.Equal(1, ConstInstance.getEquipmentIndex(0));
		Assert.Equal(new int[] { 0, 2, 120 }, ConstInstance.StoreItemData[0][1]);
		Assert.Equal(1, ConstInstance.StoreItemData[0][0][1]);
		Assert.False(GameObject.Find("BuyButton").guiTexture.enabled);
		Tap(run, "Arrow_Down");
		Tap(run, "BuyButton");
		Assert.Equal(500, Money);
		Assert.Equal(0, ConstInstance.StoreItemData[0][2][1]);
		// The next weapon stays unbought with 500 left, and the refused sound plays.
		Assert.Equal("Sound/refused", LastSound());
		Tap(run, "Arrow_Up");
		Tap(run, "Arrow_Up");
		Assert.Equal("GUI/btn_equip", Texture("BuyButton"));
		Tap(run, "BuyButton");
		Assert.Equal(500, Money);
		Assert.Equal(0, ConstInstance.getEquipmentIndex(0));
		Assert.Equal(1, ConstInstance.StoreItemData[0][1][1]);
		// Equipping a weapon already owned costs nothing.
		Assert.Equal("Sound/equip", LastSound());
	}

	[Fact]
	public void AmmoGrenadesAndRepairsAreBoughtUntilFullOrTooPoor()
	{
		GameRun run = Store(() =>
		{
			ConstInstance.setPlayerMoney(350);
			ConstInstance.StoreItemData[0][0][2] = 200;
			ConstInstance.StoreItemData[3][0] = new int[] { 0, 2, 40 };
			ConstInstance.playerInfo.EquipmentIndex[3] = 0;
		});
		Assert.Equal("$100/60", Text("SubItemPrice"));
		Tap(run, "BuyAmmo");
		Assert.Equal(240, ConstInstance.StoreItemData[0][0][2]);
		// One buy raises 200 to 240 and costs 100, as the 250 left below shows; the second tap is
		// refused and charges nothing.
		Assert.Equal("240", Text("SubItemCount"));
		Assert.Equal(Color.blue, GameObject.Find("SubItemCount").guiText.material.color);
		Tap(run, "BuyAmmo");
		Assert.Equal(250, Money);
		Assert.Equal("Sound/refused", LastSound());
		Tap(run, "Tab_Grenade");
		Tap(run, "BuyAmmo");
		Assert.Equal(6, ConstInstance.StoreItemData[2][0][2]);
		// Grenades go from 3 to 6 for 150, leaving 100.
		Assert.Equal(100, Money);
		Tap(run, "Tab_Armor");
		Assert.Equal("$180", Text("SubItemPrice"));
		Tap(run, "BuyAmmo");
		Assert.Equal(40, ConstInstance.StoreItemData[3][0][2]);
		// The repair is priced at $180 and refused with 250 left.
		Assert.Equal("Sound/refused", LastSound());
		ConstInstance.setPlayerMoney(100);
		Tap(run, "BuyAmmo");
		Assert.Equal(100, ConstInstance.StoreItemData[3][0][2]);
		// With 100, the repair still goes through, armour 40 to 100 for 80, leaving 20.
		Assert.Equal(20, Money);
		Tap(run, "Tab_Pistol");
		// The pistol tab has no ammo to buy, so the button is hidden.
		Assert.False(GameObject.Find("BuyAmmo").guiTexture.enabled);
	}

	[Fact]
	public void PlayLoadsTheChosenLevelAndBackReturnsAfterSavingTheStore()
	{
		GameRun run = Store(() => ConstInstance.setPlayerMoney(2000));
		Tap(run, "Arrow_Down");
		Tap(run, "BuyButton");
		Tap(run, "Back");
		run.Wait(1.5f);
		Assert.Equal("GameLevelSelect", run.Scene);
		// The restart reads back what leaving the store saved: the money, the equipped weapon, its
		// data and its seen mark.
		run = run.Restart();
		Assert.Equal(500, Money);
		Assert.Equal(1, ConstInstance.getEquipmentIndex(0));
		Assert.Equal(new int[] { 0, 2, 120 }, ConstInstance.StoreItemData[0][1]);
		Assert.Equal(2, ConstInstance.GunRemindData[0][1]);
		run.Wait(2);
		LevelLoadFade.FadeAndLoadLevel("StoreMenu", 0.5f);
		run.Wait(1.5f);
		Assert.Equal("500", Text("Money"));
		Tap(run, "Next");
		run.Wait(1.5f);
		// Next starts the level, Stage01.
		Assert.Equal("Stage01", run.Scene);
	}

	[Fact]
	public void OnlyItemsNotBoughtThatCanBeAffordedAndWereNotSeenAreMarkedNew()
	{
		new GameRun();
		ConstInstance.setPlayerMoney(1500);
		ConstInstance.GunRemindData[0][2] = 2;
		ConstInstance.StoreItemData[3][0][1] = 1;
		ConstInstance.setAllNewGunRemindData();
		// With 1500 money, the first and fourth weapons get 0, the second gets 1 as affordable and
		// unseen, and the third keeps the 2 that marks it as seen.
		Assert.Equal(new int[] { 0, 1, 2, 0 }, new int[] { ConstInstance.GunRemindData[0][0], ConstInstance.GunRemindData[0][1], ConstInstance.GunRemindData[0][2], ConstInstance.GunRemindData[0][3] });
		Assert.Equal(1, ConstInstance.GunRemindData[1][1]);
		// The armour marked as bought gets no new mark.
		Assert.Equal(0, ConstInstance.GunRemindData[3][0]);
		Assert.Equal(new bool[] { true, true, true, false }, ConstInstance.getGunRemindState());
	}
}
