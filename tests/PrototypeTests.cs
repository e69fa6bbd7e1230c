using System.Linq;
using Paladin.Util;
using UnityEngine;
using Xunit;

// The loading screen's tip, and the OnGUI prototype menu (Layout_GameUI, started as with --prototype).
public class PrototypeTests
{
	static string[] Drawn() { return GUI.LastFrame.Select(d => d.text).ToArray(); }

	static GameRun Prototype()
	{
		GameRun run = new GameRun(null, "Prototype");
		run.Wait(0.1f);
		return run;
	}

	static void Click(GameRun run, params string[] texts)
	{
		foreach (string text in texts) run.Player.Run("click " + text);
	}

	// From the menu, the frames until the level select has loaded.
	static void LoadALevel(GameRun run)
	{
		LevelLoadFade.FadeAndLoadLevel("GameLevelSelect", 0.5f);
		for (int frames = 0; run.Scene != "GameLevelSelect" && frames < 30; frames++) run.Player.Frames(1);
		Assert.True(Player.Find("Loading(Clone)").HasValue);
	}

	// The level loads behind the loading screen, which shows a tip wrapped to 36 characters a line.
	[Fact]
	public void ALevelLoadsBehindTheLoadingScreenAndItsTip()
	{
		GameRun run = new GameRun();
		run.Wait(2);
		LoadALevel(run);
		GUIText tip = GameObject.Find("LoadingTip").guiText;
		Assert.True(Player.Find("LoadingTip").HasValue);
		Assert.False(GameObject.Find("LoadingTipImage").guiTexture.enabled);
		Assert.Equal(Utility.lineWrap(tip.text.Replace("\n", " "), 36, true), tip.text);
		Assert.Contains('\n', tip.text);
		run.Wait(1);
		Assert.False(Player.Find("Loading(Clone)").HasValue);
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// Other builds show the tip's picture in place of the text.
	[Fact]
	public void OtherLocalesShowTheTipPicture()
	{
		GameRun run = new GameRun();
		run.Wait(2);
		ConstInstance.buildLocal = Local.ja_JP;
		LoadALevel(run);
		GUITexture image = GameObject.Find("LoadingTipImage").guiTexture;
		Assert.True(image.enabled);
		Assert.StartsWith("GUI/tip_ja_JP_", image.texture.name);
		Assert.False(GameObject.Find("LoadingTip").guiText.enabled);
	}

	// Add and Del in the toolbar, a visit from the friend list and its dialog; a friend added after
	// a deletion does not take an existing friend's name.
	[Fact]
	public void TheFriendListAddsVisitsAndDeletesFriends()
	{
		GameRun run = Prototype();
		Click(run, "Add", "Add");
		Click(run, "Blake");
		Assert.Contains("visit = Blake", Drawn());
		Click(run, "OK", "Del", "Add");
		Assert.DoesNotContain("visit = Blake", Drawn());
		Assert.Equal(new[] { "Avery", "Casey", "Drew", "Friend 5", "Friend 6", "Friend 7" }, Drawn().Skip(1).Take(6));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// Build shows the buildings and their sub-buildings until Cancel; Control opens its window,
	// which stays beside a dialog, and a pick in it closes it with its own dialog.
	[Fact]
	public void BuildingsAndTheControlWindow()
	{
		GameRun run = Prototype();
		Click(run, "Build", "Terrain");
		Assert.Contains(GUI.LastFrame, d => d.kind == "Selected" && d.text == "Terrain");
		Assert.Contains("1x1.12", Drawn());
		Click(run, "Cancel");
		Assert.Contains("Avery", Drawn());
		Click(run, "Control", "Avery");
		Assert.Contains("Move", Drawn());
		Assert.Contains("visit = Avery", Drawn());
		Click(run, "OK", "Rotate");
		Assert.Contains("Rotate control", Drawn());
		Assert.DoesNotContain("Move", Drawn());
		Assert.Equal(0, EngineHost.ExceptionCount);
	}
}
