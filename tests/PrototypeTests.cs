using Paladin.Util;
using UnityEngine;
using Xunit;

// The loading screen's tip.
public class PrototypeTests
{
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
}
