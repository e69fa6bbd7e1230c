/*
 * Starts the program through GameRun, taps the main menu's buttons by name and checks the pages,
 * the saved settings and the calls logged by the host and the plugin log. Menu waits until the
 * cover is gone. Shown asks the Player for an on-screen position of the named object. Restart
 * begins a new run that reads back what the last one saved, which is how saving is checked.
 * Several tests change flags right after the run starts, before the menu finishes its start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The main menu and its pages, run from the start through the host's scenes.
public class MenuTests
{
	static GameRun Menu()
	{
		GameRun run = new GameRun();
		// By 5 s the cover has gone and the buttons are up, as the first test checks.
		run.Wait(5);
		return run;
	}

	/// <summary>
	/// Find gives a nullable position, which is empty when the object is not on screen.
	/// </summary>
	static bool Shown(string name) { return Player.Find(name).HasValue; }
	/// <summary>
	/// FindLast gives the newest matching call, or null when there is none.
	/// </summary>
	static string Last(string prefix) { return PluginLog.Calls.FindLast(c => c.StartsWith(prefix)); }
	static string Texture(string name) { return GameObject.Find(name).guiTexture.texture.name; }

	[Fact]
	public void TheCoverRevealsTheButtonsOfflineAfterThreeSecondsAndGameCenterStaysHidden()
	{
		GameRun run = new GameRun();
		run.Wait(2);
		// At 2 s only the cover shows; 3 s later every button is up, the cover is gone, and
		// GameCenter stays hidden.
		Assert.True(Shown("MenuCover"));
		Assert.False(Shown("Play"));
		run.Wait(3);
		foreach (string b in new[] { "Play", "Options", "Help", "OpenFeint", "Quit", "Links", "RemoveAds", "MoreCash", "MoreGames" })
			Assert.True(Shown(b), b);
		Assert.False(Shown("GameCenter"));
		Assert.False(Shown("MenuCover"));
		Assert.Equal(new Vector2(70, 570), Player.Find("RemoveAds").Value);
		Assert.Equal("AdMob banner shown", Last("AdMob"));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void PlayLoadsTheLevelSelectAndHidesTheBanner()
	{
		GameRun run = Menu();
		run.Tap("Play");
		// The banner is hidden at the tap, before the scene loads 1.5 s later.
		Assert.Equal("AdMob banner hidden", Last("AdMob"));
		run.Wait(1.5f);
		Assert.Equal("GameLevelSelect", run.Scene);
	}

	[Fact]
	public void OptionsAcceptKeepsAndSavesTheChoicesAndTheSavedMusicVolumeAppliesAtTheNextStart()
	{
		GameRun run = Menu();
		run.Tap("Options");
		Assert.Equal("AdMob banner hidden", Last("AdMob"));
		run.Tap("Control_Relative");
		run.Tap("Shake_3");
		run.Tap("Option_Effect");
		run.Tap("Effect_High");
		// A tap at (450, 320) sets the music slider to 50%; Accept is what keeps and saves the
		// choices.
		run.Player.Run("tap 450 320");
		Assert.Equal("50%", GameObject.Find("MusicValue").guiText.text);
		run.Tap("Option_Accept");
		Assert.False(Shown("OptionPage"));
		Assert.Equal("AdMob banner shown", Last("AdMob"));
		Assert.Equal(Game_Control.Relative, ConstInstance.controlMode);
		Assert.Equal(3, ConstInstance.shakeLevel);
		Assert.Equal(Effect_Level.High, ConstInstance.effectLevel);
		// Restart reads the saved settings at once, and the Music source takes the 0.5 volume once
		// its scene is up 1.5 s later.
		GameRun next = run.Restart();
		Assert.Equal(0.5f, ConstInstance.musicVolume);
		Assert.Equal(Game_Control.Relative, ConstInstance.controlMode);
		next.Wait(1.5f);
		Assert.Equal(0.5f, GameObject.Find("Music").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void HelpTurnsPagesWithTheButtonsAndSwipesAndItsQuitButtonReturnsToTheMenu()
	{
		GameRun run = Menu();
		run.Tap("Help");
		run.Wait(0.1f);
		Assert.Equal("MainMenuHelp", run.Scene);
		GUIText page = GameObject.Find("HelpPage").guiText;
		Assert.Equal("1/5", page.text);
		run.Tap("HelpDownPage");
		Assert.Equal("2/5", page.text);
		run.Tap("HelpUpPage");
		// From page 2, the first UpPage goes back to 1 and the second wraps around to 5.
		run.Tap("HelpUpPage");
		Assert.Equal("5/5", page.text);
		Assert.Equal("GUI/help_5", Texture("HelpPicture"));
		// Dragging right turns back one page, and dragging left turns forward one.
		run.Player.Run("drag 300 300 700 300");
		Assert.Equal("4/5", page.text);
		run.Player.Run("drag 700 300 300 300");
		Assert.Equal("5/5", page.text);
		run.Tap("HelpQuit");
		run.Wait(0.1f);
		Assert.Equal("MainMenu+MainMenuButton", run.Scene);
		// A later visit shows the buttons at once.
		Assert.True(Shown("Play"));
	}

	[Fact]
	public void LinksOpenTheirAddressesAndThePageClosesWithItsButtonOrATapOutsideIt()
	{
		GameRun run = Menu();
		run.Tap("Links");
		Assert.True(Shown("WebPage"));
		run.Tap("Link_1");
		run.Tap("Link_3");
		// Link_1 and Link_3 open entries 0 and 2 of the link table, so link n opens entry n - 1;
		// the opening of the third link is also reported as a Link event.
		Assert.Equal(new[] { GameWebHandler.webURL[0], GameWebHandler.webURL[2] }, EngineHost.OpenedUrls);
		Assert.Contains("Link: " + GameWebHandler.webURL[2] + ", Website, MyLinks", Playtomic.Sent);
		run.Tap("WebQuit");
		Assert.False(Shown("WebPage"));
		Assert.Equal("AdMob banner shown", Last("AdMob"));
		run.Tap("Links");
		// A tap at (300, 110) lands inside the page and keeps it open, while (50, 50) is outside
		// it and closes it.
		run.Player.Run("tap 300 110");
		Assert.True(Shown("WebPage"));
		run.Player.Run("tap 50 50");
		Assert.False(Shown("WebPage"));
	}

	[Fact]
	public void AnEmptyLinkIsGreyedAndOpensNothing()
	{
		string store = GameWebHandler.webURL[3];
		// The table is static and outlives the test, so the entry is put back in finally. An empty
		// entry greys Link_4, and tapping it neither asks for a rating nor opens anything.
		GameWebHandler.webURL[3] = string.Empty;
		try
		{
			GameRun run = Menu();
			run.Tap("Links");
			Assert.Equal(GameRun.Find<GameWebHandler>().greyBtnColor, GameObject.Find("Link_4").guiTexture.color);
			run.Tap("Link_4");
			Assert.False(Shown("RatingOK"));
			Assert.Empty(EngineHost.OpenedUrls);
		}
		finally { GameWebHandler.webURL[3] = store; }
	}

	[Fact]
	public void RatingOKGivesTheRewardOnceSavesItAndOpensTheStore()
	{
		GameRun run = Menu();
		run.Tap("Links");
		// Link_4 first replaces the links with the rating prompt; OK opens the store entry once
		// and returns to the links.
		run.Tap("Link_4");
		Assert.True(Shown("RatingOK"));
		Assert.False(Shown("WebPage"));
		run.Tap("RatingOK");
		run.Wait(0.1f);
		Assert.Equal(new[] { GameWebHandler.webURL[3] }, EngineHost.OpenedUrls);
		Assert.True(Shown("WebPage"));
		Assert.False(Shown("RatingOK"));
		// After Restart the reward of 10000 has been kept, and a second Link_4 neither asks again
		// nor pays again.
		GameRun next = run.Restart();
		Assert.Equal(10000, ConstInstance.getPlayerMoney());
		next.Wait(5);
		next.Tap("Links");
		next.Tap("Link_4");
		Assert.False(Shown("RatingOK"));
		Assert.Equal(new[] { GameWebHandler.webURL[3] }, EngineHost.OpenedUrls);
		Assert.Equal(10000, ConstInstance.getPlayerMoney());
	}

	[Fact]
	public void RatingCancelGivesNothingButCountsAsAnsweredAndReturnsToTheLinks()
	{
		GameRun run = Menu();
		run.Tap("Links");
		run.Tap("Link_4");
		// Cancel pays and opens nothing, but hasRatingBonus is saved as 1, so the prompt counts as
		// answered after Restart.
		run.Tap("RatingCancel");
		Assert.True(Shown("WebPage"));
		Assert.Empty(EngineHost.OpenedUrls);
		Assert.Equal(0, ConstInstance.getPlayerMoney());
		run.Restart();
		Assert.Equal(1, ConstInstance.hasRatingBonus);
	}

	[Fact]
	public void RemoveAdsPurchaseDoesNotGoThroughUnpaidAndTheAdsStay()
	{
		GameRun run = Menu();
		// initProduct is 1 by the time the menu is up. Buy shows the loading mark for under 0.5 s,
		// then the unpaid purchase is logged and Buy comes back with purchaseProductData still 0.
		Assert.Equal(1, ConstInstance.initProduct);
		run.Tap("RemoveAds");
		run.Tap("IAPBuy");
		Assert.True(Shown("IAPLoading"));
		Assert.False(Shown("IAPBuy"));
		run.Wait(0.5f);
		Assert.True(Shown("IAPBuy"));
		Assert.False(Shown("IAPLoading"));
		Assert.Equal("IAB purchase ad_remove not paid", Last("IAB purchase"));
		run.Tap("IAPCancel");
		Assert.False(Shown("IAPPage(Clone)"));
		Assert.True(Shown("RemoveAds"));
		Assert.Equal("AdMob banner shown", Last("AdMob"));
		Assert.Equal(0, ConstInstance.purchaseProductData);
	}

	[Fact]
	public void AnOwnedItemRemovesTheAdsForGoodWhenBought()
	{
		GameRun run = Menu();
		// Owning the ad-remove id makes the purchase go through: the page closes, the button goes
		// and ads are disabled. After Restart no store call is logged at all, so the saved
		// purchase alone keeps the ads off.
		MyIABAndroidEventHandler.OwnedItems.Add(MyIABAndroidEventHandler.ItemID_AD_REMOVE);
		run.Tap("RemoveAds");
		run.Tap("IAPBuy");
		run.Wait(0.5f);
		Assert.False(Shown("IAPPage(Clone)"));
		Assert.False(Shown("RemoveAds"));
		Assert.Equal("AdMob ads disabled", Last("AdMob"));
		GameRun next = run.Restart();
		next.Wait(5);
		Assert.False(Shown("RemoveAds"));
		Assert.Null(Last("IAB"));
		Assert.Equal("AdMob ads disabled", Last("AdMob"));
	}

	[Fact]
	public void AnOwnedItemFoundByTheRestoreAtTheFirstStartRemovesTheAds()
	{
		GameRun run = new GameRun();
		// Added before the 5 s wait, so the restore at the first start finds the item and sets
		// purchaseProductData to 1.
		MyIABAndroidEventHandler.OwnedItems.Add(MyIABAndroidEventHandler.ItemID_AD_REMOVE);
		run.Wait(5);
		Assert.False(Shown("RemoveAds"));
		Assert.Equal("AdMob ads disabled", Last("AdMob"));
		Assert.Equal(1, ConstInstance.purchaseProductData);
	}

	[Fact]
	public void OpenFeintRevealsTheMenuWhenSignedInAndItsIconAndButtonFollowTheLogin()
	{
		GameRun run = new GameRun();
		// Signing in shows the buttons by 1.2 s, and the button's icon and its tap follow the
		// sign-in state.
		ConstInstance.openFeint.SignIn(true);
		run.Wait(1.2f);
		Assert.True(Shown("Play"));
		Assert.Equal("OpenFeint/icon", Texture("OpenFeint"));
		run.Wait(1);
		run.Tap("OpenFeint");
		Assert.Equal("OpenFeint dashboard opened", Last("OpenFeint"));
		ConstInstance.openFeint.SignIn(false);
		run.Wait(0.1f);
		Assert.Equal("OpenFeint/icon_disable", Texture("OpenFeint"));
		run.Tap("OpenFeint");
		Assert.Equal("OpenFeint init offline", Last("OpenFeint"));
	}

	[Fact]
	public void MoreCashAndMoreGamesOpenTheOfferWallsOfTheBuild()
	{
		GameRun run = Menu();
		run.Tap("MoreCash");
		run.Wait(1.1f);
		run.Tap("MoreGames");
		// The calls must come in this order: MoreCash starts the first wall, shows it and asks for
		// points, then MoreGames shows the second wall; the store's FreeMoney shows the first wall
		// again.
		Assert.Equal(new[] { "TapJoy init", "TapJoy offer wall shown", "TapJoy points asked", "AppBrain offer wall shown" },
			PluginLog.Calls.Where(c => c.StartsWith("TapJoy") || c.StartsWith("AppBrain")));
		Assert.True(ConstInstance.isShowingAppBrain);
		FreeMoney(run);
		Assert.Equal("TapJoy offer wall shown", Last("TapJoy"));
	}

	// The store's free-money button, shown with an offer wall.
	static void FreeMoney(GameRun run)
	{
		// Loads the store directly; 1.5 s covers the 0.5 s fade.
		LevelLoadFade.FadeAndLoadLevel("StoreMenu", 0.5f);
		run.Wait(1.5f);
		run.Tap("FreeMoney");
	}

	// An offer wall beside the AdMob banner has a viewer of its own in the menu and the store.
	[Fact]
	public void AnOfferWallBesideTheAdMobBannerOpensFromMoreCashAndTheStore()
	{
		GameRun run = new GameRun();
		// With these flags, MoreCash and the store's FreeMoney show the same other wall, which is
		// set up only once.
		ConstInstance.useTapJoy = false;
		ConstInstance.useDianJinOfferWall = true;
		run.Wait(5);
		run.Tap("MoreCash");
		FreeMoney(run);
		Assert.Equal(new[] { "DianJin init", "DianJin offer wall shown", "DianJin offer wall shown" }, PluginLog.Calls.Where(c => c.StartsWith("DianJin")));
	}

	[Fact]
	public void AnUmengAndDianJinBuildUsesTheirBannerOfferWallAndExchange()
	{
		GameRun run = new GameRun();
		// The other banner and exchange replace the defaults, and Quit destroys the wall last.
		ConstInstance.useAdMob = ConstInstance.useTapJoy = ConstInstance.useAppBrain = false;
		ConstInstance.useUmeng = ConstInstance.useDianJinOfferWall = ConstInstance.useUmengExchange = true;
		run.Wait(5);
		run.Tap("MoreCash");
		run.Tap("MoreGames");
		run.Tap("Quit");
		Assert.Equal(new[] { "DianJin init", "Umeng banner shown", "DianJin offer wall shown", "Umeng exchange shown", "DianJin destroyed" },
			PluginLog.Calls.Where(c => c.StartsWith("Umeng") || c.StartsWith("DianJin")));
	}

	[Fact]
	public void QuitEndsTheProgramAndStopsTheMusic()
	{
		GameRun run = Menu();
		// Quit asks the host to end, stops the music and clears the sign-in object.
		run.Tap("Quit");
		Assert.True(EngineHost.QuitRequested);
		Assert.False(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
		Assert.Null(ConstInstance.openFeint);
	}

	[Fact]
	public void BackClosesEachPageWithoutChangesAndOnTheMenuEndsTheProgram()
	{
		GameRun run = Menu();
		run.Tap("Links");
		// Escape closes each page in turn and discards the option change, so the control mode
		// stays Touch. From Help it returns to the menu within 0.3 s, and only Escape on the menu
		// itself asks to quit.
		run.Player.Run("key Escape");
		Assert.False(Shown("WebPage"));
		run.Tap("Options");
		run.Tap("Control_Relative");
		run.Player.Run("key Escape");
		Assert.False(Shown("OptionPage"));
		Assert.Equal(Game_Control.Touch, ConstInstance.controlMode);
		run.Tap("RemoveAds");
		run.Player.Run("key Escape");
		Assert.False(Shown("IAPCancel"));
		run.Tap("Help");
		run.Wait(0.1f);
		run.Player.Run("key Escape");
		run.Wait(0.3f);
		Assert.Equal("MainMenu+MainMenuButton", run.Scene);
		Assert.False(EngineHost.QuitRequested);
		run.Player.Run("key Escape");
		Assert.True(EngineHost.QuitRequested);
	}
}
