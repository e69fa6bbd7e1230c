/*
 * Each test reaches an end of a level through the host. LevelTests.Level starts a chapter and
 * sub-level, and then taps by object name, waits in game seconds and reads of GUI texts drive and
 * check the scene. Cleared polls with LevelTests.Until, shooting every enemy on each check, while
 * Failed quits from the pause page; both then wait for the result page or the rating prompt.
 * Assertions read the save state in ConstInstance and the player's PlayerInfo. Several tests call
 * GameControl and GameResultHandler directly to make drops, pickups and results without playing to
 * them.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The end of a level and what comes with it, run from the start through the host's level scene: the
// result page and its buttons, the rating prompt, the in-game store, the pause page, dropped items.
public class EndOfLevelTests
{
	static PlayerInfo Info { get { return ConstInstance.getPlayerInfo(); } }
	static string Text(string name) { return LevelTests.Text(name); }
	/// <summary>
	/// An object counts as shown when Player.Find gives a value for its name.
	/// </summary>
	static bool Shown(string name) { return Player.Find(name).HasValue; }
	static GameResultHandler Results { get { return LevelTests.Control.gameResultObject.GetComponent<GameResultHandler>(); } }

	static void KillAll()
	{
		// 9999 damage kills each enemy at once; this runs inside the polled condition, so enemies
		// that appear later are shot as well.
		foreach (EnemyAI_Base e in LevelTests.Enemies<EnemyAI_Base>()) e.GetComponent<EnemyDoing>().ApplyDamage(9999, true, true, false, false);
	}

	// Plays the level to its clear (every enemy shot as it comes) and waits for the result page.
	static GameRun Cleared(int chapter, int sub)
	{
		GameRun run = LevelTests.Level(chapter, sub);
		// The condition shoots every enemy and is true once a StageTitle object exists and reads
		// MISSION CLEAR.
		Assert.True(LevelTests.Until(run, () => { KillAll(); return GameObject.Find("StageTitle") != null && Text("StageTitle") == "MISSION CLEAR"; }, 120));
		// 3.1 s covers the clear banner before the result page or the rating prompt is shown.
		run.Wait(3.1f);
		return run;
	}

	// Quits the level from the pause page and waits for the result page.
	static GameRun Failed()
	{
		GameRun run = LevelTests.Level(0, 0);
		run.Tap("PauseButton");
		run.Tap("Quit");
		// The failed banner appears within 0.7 s of Quit, as the pause test shows; 4.5 s also
		// takes the scene on to the results.
		run.Wait(4.5f);
		return run;
	}

	[Fact]
	public void AClearShowsItsBannerTheResultsAndTheNextLevelAndKeepsTheMoneyStarsAndUnlock()
	{
		GameRun run = Cleared(0, 0);
		// A first clear shows the rating prompt before the results, so the prompt is dismissed
		// first.
		run.Tap("RatingCancel");
		Assert.Equal(new[] { "LEVEL CLEAR", "Kills: 5", "Score: 540", "Money: 170" }, new[] { "ResultTitle", "Result_2", "Result_5", "Result_6" }.Select(Text));
		Assert.True(Shown("UnlockText"));
		Assert.Equal("Level 1-2 unlocked!", Text("UnlockText"));
		Assert.Equal(170, ConstInstance.getPlayerMoney());
		// Cleared without a shot: no accuracy star.
		Assert.Equal(new[] { 1, 2 }, ConstInstance.SubLevelData[0][0][0]);
		run.Tap("BuyBullet");
		// After clearing 1-1, the in-game store names the next level, 1-2.
		Assert.Equal("1-2", Text("StoreNextLevel"));
		run.Tap("StoreNext");
		run.Wait(2);
		Assert.Equal("Lv:1-2", Text("LevelCount"));
		run.Restart();
		Assert.Equal(170, ConstInstance.getPlayerMoney());
		// Read back from the save, the next sub-level is unlocked with no stars.
		Assert.Equal(new[] { 1, 0 }, ConstInstance.SubLevelData[0][0][1]);
	}

	[Fact]
	public void AFailureShowsTheResultsWithoutTheNextLevelOrTheRatingPrompt()
	{
		GameRun run = Failed();
		Assert.Equal("LEVEL FAILED", Text("ResultTitle"));
		Assert.False(Shown("Play") || Shown("RatingPage"));
		// A failure leaves this level's pair at {1, 0} and the next sub-level locked.
		Assert.Equal(new[] { 1, 0 }, ConstInstance.SubLevelData[0][0][0]);
		Assert.Equal(0, ConstInstance.SubLevelData[0][0][1][0]);
	}

	[Fact]
	public void TheLastLevelShowsTheAllPassBannerBeforeTheResults()
	{
		// Chapter 1, sub-level 2 is the last level, so no next level is offered.
		GameRun run = LevelTests.Level(1, 2);
		Assert.True(LevelTests.Until(run, () => { KillAll(); return Shown("Banner4"); }, 120));
		Assert.False(Shown("ResultPage"));
		run.Wait(2.6f);
		// Either page may be shown at this point, so both are accepted.
		Assert.True(Shown("ResultPage") || Shown("RatingPage"));
		Assert.False(Results.isShowNextLevel);
	}

	[Fact]
	public void TheRatingPromptComesAfterAClearAndOnceAnsweredNoMore()
	{
		GameRun run = Cleared(0, 0);
		Assert.True(Shown("RatingPage") && !Shown("ResultPage"));
		run.Tap("RatingOK");
		run.Wait(0.5f);
		Assert.True(Shown("ResultPage") && !Shown("RatingPage"));
		// This is the 170 from the clear plus 10000 more after tapping OK.
		Assert.Equal(10170, ConstInstance.getPlayerMoney());
		run.Tap("TryAgain");
		run.Wait(2);
		Assert.True(LevelTests.Until(run, () => { KillAll(); return GameObject.Find("StageTitle") != null && Text("StageTitle") == "MISSION CLEAR"; }, 120));
		run.Wait(3.1f);
		// The prompt was answered, so the second clear goes straight to the results.
		Assert.True(Shown("ResultPage") && !Shown("RatingPage"));
	}

	[Fact]
	public void TheResultButtonsPlayAgainOpenTheStoresAndQuitToTheLevelSelect()
	{
		GameRun run = Failed();
		run.Tap("BuyBullet");
		Assert.True(Shown("GameStore") && !Shown("ResultPage"));
		run.Tap("StoreMenu");
		Assert.True(Shown("ResultPage") && !Shown("GameStore"));
		run.Tap("TryAgain");
		run.Wait(2);
		Assert.Equal("Stage01", run.Scene);
		Assert.False(Shown("ResultPage"));
		// Try Again leaves time at full speed, although the pause had set it to 0.
		Assert.Equal(1f, Time.timeScale);
		run = Failed();
		run.Tap("Store");
		run.Wait(2);
		Assert.Equal("StoreMenu", run.Scene);
		// The flag records that the store was opened from a level.
		Assert.True(ConstInstance.openStorefromGame);
		run = Failed();
		run.Tap("ResultQuit");
		run.Wait(2);
		Assert.Equal("GameLevelSelect", run.Scene);
	}

	/// <summary>
	/// The buy buttons sit at x 740, with y 495, 365 and 235 for slots 0, 1 and 2.
	/// </summary>
	static void TapBuy(GameRun run, int slot) { run.Player.Run("tap 740 " + (495 - 130 * slot)); }

	[Fact]
	public void TheInGameStoreSellsAmmoGrenadesAndArmourForTheEquippedItemsWhileRoomAndMoneyLast()
	{
		GameRun run = new GameRun();
		ConstInstance.playerInfo.EquipmentIndex[3] = 0;
		ConstInstance.StoreItemData[3][0] = new int[] { 0, 2, 100 };
		// Armour at 100 and 350 money are set before the level loads, so the store reads them.
		ConstInstance.playerInfo.money = 350;
		run.Wait(2);
		ConstInstance.subLevelSelectIndex = 1;
		LevelLoadFade.FadeAndLoadLevel("Stage01", 0.5f);
		run.Wait(4.5f);
		run.Tap("PauseButton");
		run.Tap("Quit");
		run.Wait(4.5f);
		run.Tap("BuyBullet");
		Assert.Equal(new[] { "120", "3", "100" }, new[] { "GS_Count0", "GS_Count1", "GS_Count2" }.Select(Text));
		TapBuy(run, 0);
		TapBuy(run, 2);
		TapBuy(run, 1);
		TapBuy(run, 1);
		run.Wait(0.1f);
		// Money goes from 350 to 100, which fits 100 for 60 ammo (120 to 180) and 150 for one
		// grenade buy (3 to 6); the armour already at 100 changes nothing, and the second grenade
		// tap finds 100 less than 150.
		Assert.Equal(new[] { "180", "6", "100" }, new[] { "GS_Count0", "GS_Count1", "GS_Count2" }.Select(Text));
		Assert.Equal("100", Text("StoreMoney"));
		run.Tap("StoreMenu");
		Assert.True(Shown("ResultPage") && !Shown("GameStore"));
		// Leaving the store saved the primary's new reserve of 180.
		Assert.Contains("Equipments=0,2,180", File.ReadAllText(ConstInstance.saveFilePath));
	}

	[Fact]
	public void PauseStopsTimeEnemiesAndInputOptionsComeBackToItAndQuitFailsTheLevel()
	{
		GameRun run = LevelTests.Level(0, 0);
		EnemyAI_Base enemy = LevelTests.Next<EnemyAI_Base>(run);
		run.Player.Run("key Escape");
		// Escape pauses the game: time stops and the enemy is marked paused.
		Assert.True(Shown("PausePage") && Time.timeScale == 0 && enemy.isPaused);
		Vector3 at = enemy.transform.position;
		run.Tap("Fire");
		run.Wait(1);
		Assert.Equal(at, enemy.transform.position);
		// Fire while paused neither moves the enemy nor counts a shot.
		Assert.Equal("TS:0", Text("TotalShot"));
		run.Tap("Option");
		Assert.True(Shown("OptionPage") && !Shown("PausePage"));
		run.Tap("Option_Cancel");
		Assert.True(Shown("PausePage"));
		run.Tap("Resume");
		run.Wait(0.5f);
		Assert.True(Time.timeScale == 1 && !Shown("PausePage") && enemy.transform.position != at);
		// Back pauses and resumes again after that.
		run.Player.Run("key Escape");
		Assert.True(Shown("PausePage"));
		run.Player.Run("key Escape");
		Assert.False(Shown("PausePage"));
		run.Tap("PauseButton");
		run.Tap("Quit");
		run.Wait(0.7f);
		// Quit from the pause page shows the failed banner within 0.7 s.
		Assert.Equal("MISSION FAILED", Text("StageTitle"));
	}

	[Fact]
	public void AnItemDropEnemyLeavesAnItemThatAShotPicksUp()
	{
		GameRun run = LevelTests.Level(0, 1);
		EnemyAI_Pathing dog = LevelTests.Next<EnemyAI_Pathing>(run, true);
		// The kill waits for the dog's idle animation, with a limit of 5.
		Assert.True(LevelTests.Until(run, () => dog.animation.IsPlaying("idle"), 5));
		dog.GetComponent<EnemyDoing>().ApplyDamage(9999, true, true, false, false);
		ItemHandler item = (ItemHandler)Object.FindObjectOfType(typeof(ItemHandler));
		Vector3 s = Camera.main.WorldToScreenPoint(item.transform.position);
		// The tap puts the aim on the item's screen position, so the Fire that follows shoots it.
		run.Player.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", s.x / 2.1f, s.y / 2.1f));
		run.Tap("Fire");
		run.Wait(0.2f);
		Assert.True(item == null);
		Assert.Equal(1, Info.hitItemCount);
	}

	[Fact]
	public void AClearGivesAStarForEachOfTheClearTheAimAndTheHpUnlocksTheNextChapterCreditsOnceAndPlayGoesThere()
	{
		GameRun run = LevelTests.Level(0, 2, 1.5f);
		Results.updateResults(new int[] { 60, 1, 3, 0, 4, 300, 90, 0 }, false);
		// The results are given twice, yet the money is credited once, 90 in all.
		Results.updateResults(new int[] { 60, 1, 3, 0, 4, 300, 90, 0 }, false);
		Assert.Equal(90, ConstInstance.getPlayerMoney());
		Assert.Equal(1, ConstInstance.SubLevelData[0][0][2][1]);
		// The next chapter and its first sub-level are unlocked.
		Assert.Equal(new[] { 1, 1 }, new[] { ConstInstance.MainLevelData[0][1], ConstInstance.SubLevelData[0][1][0][0] });
		Results.showGameResult(true);
		run.Tap("Play");
		run.Wait(2);
		Assert.Equal("Stage02", run.Scene);
		// Play moved the selection to chapter 1, sub-level 0.
		Assert.Equal(new[] { 1, 0 }, new[] { ConstInstance.mainLevelSelectIndex[0], ConstInstance.subLevelSelectIndex });
	}

	static GameObject Item(DropItem type)
	{
		// Drop_Item_Prefab gives each DropItem its prefab name under Prefab/Item.
		return (GameObject)Object.Instantiate(Resources.Load("Prefab/Item/Item_" + LevelData.Drop_Item_Prefab[(int)type]));
	}

	[Fact]
	public void PickupsHealRefillPayAndGiveBigHeadsAndSlowMotionForTheirTime()
	{
		GameRun run = LevelTests.Level(0, 0);
		GameControl control = LevelTests.Control;
		EnemyAI_Base enemy = LevelTests.Next<EnemyAI_Base>(run);
		run.Player.Frames(1);
		Transform head = enemy.transform.Find("Head");
		Info.hp = 50;
		foreach (DropItem type in new[] { DropItem.Medic, DropItem.Ammo, DropItem.Grenade, DropItem.Cash, DropItem.Gold, DropItem.Scope, DropItem.SlowMotion })
			control.hitItem(type, Item(type), 30);
		// hp 50 healed to 90 shows as 090, with ammo at 30/150 and 3 grenades after the refills.
		Assert.Equal(new[] { "090", "30/150", "3" }, new[] { "PlayerHP", "BulletA", "BulletC" }.Select(Text));
		// killMoney 150 is 60 for Cash plus 90 for Gold at a worth of 30, as the money test below
		// pays; 7 items were picked up.
		Assert.Equal(new[] { 150, 7 }, new[] { Info.killMoney, Info.hitItemCount });
		Assert.Equal(Vector3.one * 2, head.localScale);
		// Scope doubled the head's scale and slow motion halved time.
		Assert.Equal(0.5f, Time.timeScale);
		run.Wait(5.1f);
		Assert.Equal(1f, Time.timeScale);
		// Slow motion has ended after 5.1 s, but the big head lasts until 5 more seconds have
		// passed.
		Assert.Equal(Vector3.one * 2, head.localScale);
		run.Wait(5);
		Assert.Equal(Vector3.one, head.localScale);
	}

	[Fact]
	public void AnItemDropGivesWhatThePlayerLacksOrScopeAndSlowMotionAndAMoneyDropPaysItsWorthInABlast()
	{
		GameRun run = LevelTests.Level(0, 0);
		GameControl control = LevelTests.Control;
		EnemyAI_Base enemy = LevelTests.Next<EnemyAI_Base>(run);
		Info.bulletCurrentTotal[0] = 240;
		Info.bulletCurrentTotal[2] = 10;
		for (int i = 0; i < 10; i++) control.generateItem(enemy.gameObject);
		ItemHandler[] items = Object.FindObjectsOfType(typeof(ItemHandler)).Cast<ItemHandler>().ToArray();
		Assert.Equal(10, items.Length);
		// With the primary reserve at 240 and 10 grenades, every drop is Scope or SlowMotion, and
		// each is named after its type.
		Assert.All(items, item => Assert.True(item.name == "Item_" + item.itemType && (item.itemType == DropItem.Scope || item.itemType == DropItem.SlowMotion)));
		foreach (ItemHandler item in items) Object.Destroy(item.gameObject);
		control.generateMoneyItem(enemy.gameObject, 30);
		run.Player.Frames(1);
		ItemHandler money = (ItemHandler)Object.FindObjectOfType(typeof(ItemHandler));
		// A money drop of worth 30 pays 60 as Cash and 90 otherwise.
		int pay = money.itemType == DropItem.Cash ? 60 : 90;
		GameObject boom = (GameObject)Object.Instantiate(Resources.Load("Prefab/Boom"), money.transform.position, Quaternion.identity);
		boom.GetComponent<Boom_Remover>().SetbombDamage(100);
		run.Wait(0.2f);
		Assert.Equal(pay, Info.killMoney);
		// The blast of 100 at the drop collected it and paid its worth.
		Assert.True(money == null);
	}
}
