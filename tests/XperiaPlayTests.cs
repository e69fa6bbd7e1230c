using System;
using UnityEngine;
using Paladin.Util;
using Xunit;

// The Xperia Play's keypad, connected: each page run from the start with the keys alone (the arrows
// move the highlight over the buttons as the page registers them, X presses, Back goes back), a level
// played with them, and the focus grid's rules the pages rest on. The device is off again after each.
public class XperiaPlayTests : IDisposable
{
	public void Dispose() { XperiaPlayInput.DeviceConnected = false; }

	static GameRun Run()
	{
		GameRun run = new GameRun();
		XperiaPlayInput.DeviceConnected = true;
		return run;
	}

	static void Keys(GameRun run, params string[] keys) { foreach (string k in keys) run.Player.Run("key " + k); }
	// The tint of a shown texture, by its name or as "parent/child".
	static Color Tint(string name)
	{
		string[] p = name.Split('/');
		Transform t = GameObject.Find(p[0]).transform;
		return (p.Length > 1 ? t.Find(p[1]) : t).guiTexture.color;
	}
	static bool Focused(string name) { return Tint(name) == ConstParameter.COLOR_FOCUSED; }
	static XperiaPlayUI UI { get { return ConstInstance.GetXPlayUIObject(); } }

	[Fact]
	public void TheMenuPagesAreUsedWithTheKeys()
	{
		GameRun run = Run();
		run.Wait(6);
		Assert.True(Focused("Play"));
		Keys(run, "DownArrow");
		Assert.True(Focused("Quit") && !Focused("Play"));
		run.Player.Run("key UpArrow 0.5");
		Assert.True(Focused("Play"));
		Keys(run, "UpArrow", "X");
		Assert.True(Focused("Option_Control"));
		Keys(run, "Escape");
		Assert.True(Focused("Options") && Player.Find("OptionPage") == null);
		Keys(run, "LeftArrow", "UpArrow", "UpArrow");
		Assert.True(Focused("RemoveAds"));
		Keys(run, "RightArrow", "DownArrow", "DownArrow", "DownArrow", "X");
		Assert.True(Focused("Link_1"));
		Keys(run, "DownArrow", "DownArrow", "DownArrow", "X", "RightArrow", "X");
		run.Wait(0.2f);
		Assert.Equal(10000, ConstInstance.getPlayerMoney());
		Assert.True(Focused("Link_1"));
		Keys(run, "Escape", "LeftArrow", "X");
		run.Wait(0.2f);
		Assert.Equal("MainMenuHelp", run.Scene);
		Keys(run, "RightArrow", "DownArrow");
		Assert.Equal("2/5", LevelTests.Text("HelpPage"));
		Assert.True(Focused("HelpQuit"));
		run.Tap("HelpUpPage");
		Assert.True(UI.Kind == 0 && UI.Index == 0);
		Keys(run, "DownArrow", "X");
		run.Wait(1);
		Keys(run, "Escape");
		Assert.True(EngineHost.QuitRequested);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// The tabs and the chapter row, then a chapter's sub-levels, where the arrows pass over the
	// sub-levels it does not have; the tutorial offer answered with the keys.
	[Fact]
	public void TheLevelSelectIsUsedWithTheKeys()
	{
		GameRun run = Run();
		run.Wait(6);
		Keys(run, "X");
		run.Wait(2);
		Assert.True(Focused("Tab_campaign"));
		Keys(run, "RightArrow");
		Assert.Equal(GameMode.Minigame, ConstInstance.gameMode);
		Keys(run, "LeftArrow", "DownArrow", "RightArrow");
		Assert.True(Focused("Chapter2/GameStageTexture") && Focused("Chapter2/StatusBar"));
		Keys(run, "X", "LeftArrow");
		Assert.True(Focused("Chapter1/GameStageTexture") && !Focused("Chapter2/StatusBar"));
		Keys(run, "X");
		Assert.True(Focused("subLevelGroup0/LevelFrame"));
		Keys(run, "RightArrow", "RightArrow", "RightArrow");
		Assert.True(UI.Kind == 2 && UI.Index == 0);
		Keys(run, "DownArrow");
		Assert.True(Focused("Back"));
		Keys(run, "UpArrow");
		Assert.True(UI.Kind == 2 && UI.Index == 0);
		Keys(run, "X");
		Assert.True(Focused("TeachingYes"));
		Keys(run, "LeftArrow", "X");
		run.Wait(1.5f);
		Assert.Equal("StoreMenu", run.Scene);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// X on the equipped item changes nothing; on the next one it buys and equips it, then its ammo.
	[Fact]
	public void TheStoreBuysWithTheKeys()
	{
		GameRun run = Run();
		ConstInstance.hasTeaching = 1;
		run.Wait(6);
		Keys(run, "X");
		run.Wait(2);
		Keys(run, "DownArrow", "X", "X");
		run.Wait(2);
		ConstInstance.setPlayerMoney(10000);
		Assert.True(Focused("Next"));
		Keys(run, "DownArrow", "X");
		Assert.Equal(2, ConstInstance.StoreItemData[0][0][1]);
		Keys(run, "RightArrow", "X");
		Assert.Equal(new[] { 1, 2, 1 }, new[] { ConstInstance.StoreItemData[0][0][1], ConstInstance.StoreItemData[0][1][1], ConstInstance.playerInfo.EquipmentIndex[0] });
		Keys(run, "DownArrow", "DownArrow", "X");
		Assert.Equal("180", LevelTests.Text("SubItemCount"));
		Assert.Equal(10000 - 1500 - 120, ConstInstance.getPlayerMoney());
		Keys(run, "DownArrow", "X");
		run.Wait(1.5f);
		Assert.Equal("Stage01", run.Scene);
	}

	static Vector2 AimPivot(string aim) { return GameObject.Find(aim).guiTexture.pixelInset.center; }

	// The d-pad and the stick aim; X fires, triangle reloads, square switches (once a press, held or
	// not), circle throws a grenade, start pauses; then the pause, result and in-game store pages with the keys.
	[Fact]
	public void ALevelIsPlayedWithTheKeys()
	{
		GameRun run = Run();
		run.Wait(2);
		LevelLoadFade.FadeAndLoadLevel("Stage01", 0.5f);
		run.Wait(4.5f);
		Vector2 aim = AimPivot("AimA");
		run.Player.Run("key LeftArrow 0.5");
		Assert.True(AimPivot("AimA").x < aim.x - 20 && AimPivot("AimA").y == aim.y);
		run.Player.Run("key I 0.3");
		Assert.True(AimPivot("AimA").y > aim.y + 20);
		Keys(run, "X");
		Assert.Equal("29/90", LevelTests.Text("BulletA"));
		Keys(run, "T");
		run.Wait(2);
		Assert.Equal("30/89", LevelTests.Text("BulletA"));
		run.Player.Run("key S 0.2");
		Assert.NotNull(Player.Find("AimB"));
		int grenades = ConstInstance.getPlayerInfo().bulletCurrentTotal[2];
		Keys(run, "C");
		run.Wait(1);
		Assert.Equal(grenades - 1, ConstInstance.getPlayerInfo().bulletCurrentTotal[2]);
		Keys(run, "Return");
		Assert.True(Focused("Resume"));
		Keys(run, "DownArrow", "DownArrow", "X");
		run.Wait(4);
		Assert.True(Focused("TryAgain"));
		Keys(run, "RightArrow", "RightArrow", "X");
		Assert.True(Focused("GS_Texture_Buy"));
		Keys(run, "Escape", "DownArrow");
		Assert.True(Focused("ResultQuit"));
		Keys(run, "X");
		run.Wait(1.5f);
		Assert.Equal("GameLevelSelect", run.Scene);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void TheMiniGamePagesAreUsedWithTheKeys()
	{
		GameRun run = Run();
		run.Wait(6);
		Keys(run, "X");
		run.Wait(2);
		Keys(run, "RightArrow", "DownArrow", "X");
		run.Wait(4);
		Keys(run, "Space");
		Assert.True(Focused("Resume"));
		Keys(run, "UpArrow", "X");
		run.Wait(4);
		Assert.True(Focused("TryAgain"));
		Keys(run, "RightArrow", "DownArrow");
		Assert.True(Focused("ResultQuit") && !Focused("Store"));
		Keys(run, "X");
		run.Wait(1.5f);
		Assert.Equal("GameLevelSelect", run.Scene);
	}

	// The grid: an index move passes over disabled and hidden entries and wraps around; a kind
	// change passes over an empty kind and keeps the index where the kind has it; a button made of a
	// group is tinted through its children; a button left gets its own tint back.
	[Fact]
	public void TheFocusGridSkipsDisabledEntriesWrapsAroundAndChangesKind()
	{
		new GameRun();
		GameObject[] b = new GameObject[5];
		for (int i = 0; i < b.Length; i++) b[i] = Build.Texture("B" + i, 0, 0, 10, 10).gameObject;
		GameObject group = Build.Object("Group");
		GUITexture part = Build.Texture("Part", 0, 0, 10, 10, group.transform);
		XperiaPlayUI ui = new XperiaPlayUI();
		ui.Init();
		ui.Add(b[0], 0, 0);
		ui.Add(b[1], 0, 1, false);
		ui.Add(b[2], 0, 2);
		ui.Add(b[3], 0, 3);
		ui.Add(b[4], 2, 0);
		ui.Add(group, 2, 1);
		b[2].active = false;
		ui.SetObjectMaxKind();
		ui.SetObjectMaxIndex(0);
		ui.SetShowEffectObject(0, 0);
		Color own = part.color;
		ui.ShowEffect(true);
		ui.NextIndexShowEffectObject(true);
		ui.ShowEffect(true);
		Assert.Equal(3, ui.Index);
		Assert.Equal(new[] { own, ConstParameter.COLOR_FOCUSED }, new[] { b[0].guiTexture.color, b[3].guiTexture.color });
		ui.NextIndexShowEffectObject(true);
		Assert.Equal(0, ui.Index);
		ui.NextIndexShowEffectObject(false);
		ui.NextKindShowEffectObject(true);
		ui.ShowEffect(true);
		Assert.True(ui.Kind == 2 && ui.Index == 1 && part.color == ConstParameter.COLOR_FOCUSED);
		ui.NextKindShowEffectObject(true);
		Assert.True(ui.Kind == 0 && ui.Index == 3 && part.color == own);
	}
}
