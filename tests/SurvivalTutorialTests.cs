/*
 * Drives the game through its menus with GameRun taps and waits to check survival waves and the
 * tutorial. Chapter and SubLevel walk from the menu to a picked level and can continue a restarted
 * run, so a test can see what a restart keeps. Waits go through LevelTests.Until, which watches
 * either KillAll's progress or the tutorial's teachingStep.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Survival and the tutorial, run from the start: the menu's Play, the level select, then the store or
// the tutorial offer; enemies are shot as the other level tests shoot them, or aimed at and fired on.
public class SurvivalTutorialTests
{
	static bool Shown(string name) { return Player.Find(name).HasValue; }
	static string Text(string name) { return LevelTests.Text(name); }
	static int Step { get { return LevelTests.Control.teachingStep; } }
	static bool Until(GameRun run, System.Func<bool> test, float seconds) { return LevelTests.Until(run, test, seconds); }

	/// <summary>
	/// Puts 9999 damage on every enemy LevelTests.Enemies finds, so each wave ends as soon as its
	/// enemies have come in.
	/// </summary>
	static void KillAll()
	{
		foreach (EnemyAI_Base e in LevelTests.Enemies<EnemyAI_Base>()) e.GetComponent<EnemyDoing>().ApplyDamage(9999, true, true, false, false);
	}

	// The main menu's Play, then the chapter in the middle of the level select (of the tab, if any).
	static GameRun Chapter(string tab = null, GameRun run = null)
	{
		run = run ?? new GameRun();
		run.Wait(6);
		run.Tap("Play");
		run.Wait(1.5f);
		if (tab != null) { run.Tap(tab); run.Wait(0.5f); }
		run.Player.Run("tap 480 375");
		run.Wait(0.5f);
		return run;
	}

	// The first campaign sub-level picked.
	static GameRun SubLevel(GameRun run = null)
	{
		run = Chapter(null, run);
		run.Player.Run("tap 110 490");
		run.Wait(1);
		return run;
	}

	static GameRun Tutorial()
	{
		GameRun run = SubLevel();
		run.Tap("TeachingYes");
		run.Wait(1.5f);
		Assert.Equal("Teaching", run.Scene);
		return run;
	}

	static void Touch(GameRun run) { run.Player.Run("tap 200 150"); }

	[Fact]
	public void SurvivalPlaysTheLastWaveOfEachRowThenEveryWaveOfTheLastAndKeepsTheWavesReached()
	{
		GameRun run = Chapter("Tab_survival");
		run.Wait(1);
		run.Tap("Next");
		run.Wait(4);
		Assert.Equal("Survival01", run.Scene);
		List<string> waves = new List<string>();
		Assert.True(Until(run, () =>
		{
			// Logs each new count and left pair once, because the callback runs many times within
			// a wave; KillAll then lets the next wave start.
			string wave = Text("WaveCount") + " " + Text("WaveLeft");
			if (waves.LastOrDefault() != wave) waves.Add(wave);
			KillAll();
			return Shown("RatingPage");
		}, 200));
		Assert.Equal(new[] { "W:2 001", "W:3 002", "W:3 003", "W:1 004", "W:2 005", "W:3 006" }, waves);
		run.Tap("RatingCancel");
		Assert.Equal(new[] { "LEVEL CLEAR", "Waves: 6" }, new[] { "ResultTitle", "Result_0" }.Select(Text));
		// Index 1 holds the best number of waves; the next test stores 4 there and sees that a
		// shorter run leaves it.
		Assert.Equal(new[] { 1, 6 }, ConstInstance.SubLevelData[1][0][0]);
		run.Tap("BuyBullet");
		Assert.True(Shown("GameStore") && !Shown("StoreNext"));
		run.Tap("StoreMenu");
		run.Tap("TryAgain");
		run.Wait(2);
		Assert.Equal(new[] { "W:2", "001" }, new[] { "WaveCount", "WaveLeft" }.Select(Text));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void ASurvivalDeathCountsTheWavesFinishedAndTheBestNumberStays()
	{
		GameRun run = new GameRun();
		run.Wait(2);
		ConstInstance.gameMode = GameMode.Survival;
		ConstInstance.SubLevelData[1][0][0][1] = 4;
		LevelLoadFade.FadeAndLoadLevel("Survival01", 0.5f);
		run.Wait(4.5f);
		// WaveLeft at 003 means the third wave has begun, so quitting now counts two waves.
		Assert.True(Until(run, () => { KillAll(); return Text("WaveLeft") == "003"; }, 30));
		run.Tap("PauseButton");
		run.Tap("Quit");
		run.Wait(4.5f);
		Assert.Equal("Waves: 2", Text("Result_0"));
		Assert.Equal(4, ConstInstance.SubLevelData[1][0][0][1]);
	}

	[Fact]
	public void TheTutorialIsOfferedInsteadOfTheStoreUntilNoOrBackAnswersIt()
	{
		GameRun run = SubLevel();
		Assert.Equal("GameLevelSelect", run.Scene);
		Assert.True(Shown("TeachingYes") && Shown("TeachingNo"));
		run.Tap("TeachingNo");
		run.Wait(1.5f);
		Assert.Equal("StoreMenu", run.Scene);
		Assert.Equal(0, EngineHost.ExceptionCount);
		// A restarted run keeps the No answer, so the same pick goes straight to the store.
		run = SubLevel(run.Restart());
		run.Wait(0.5f);
		Assert.Equal("StoreMenu", run.Scene);
		run = SubLevel();
		// Escape, the Back key, also answers the offer with the store.
		run.Player.Run("key Escape");
		run.Wait(1.5f);
		Assert.Equal("StoreMenu", run.Scene);
		run.Restart();
		Assert.Equal(1, ConstInstance.hasTeaching);
	}

	[Fact]
	public void TheTutorialTeachesAimFireReloadSwitchAndGrenadeStepByStepThenPlaysTheChosenLevel()
	{
		GameRun run = Tutorial();
		Assert.Equal(0, Step);
		Assert.True(Until(run, () => Step == 2, 4));
		Assert.Equal("GUI/teaching_step1", GameObject.Find("TeachingStep").guiTexture.texture.name);
		// Waits out the delay before a touch counts; the next test shows that an earlier touch
		// leaves the step at 2.
		run.Wait(1.1f);
		Touch(run);
		Assert.True(Step == 4 && Shown("TeachingAim") && !Shown("TeachingStep"));
		// A long drag is the aim this step waits for; a short one, as in the next test, leaves it
		// at 4.
		run.Player.Run("drag 50 50 400 250 0.5");
		Assert.True(Until(run, () => Step == 6, 10));
		Assert.True(Shown("TeachingFire") && Shown("TeachingEnemy") && !Shown("TeachingAim"));
		// Takes a stopped enemy and checks that it keeps still for a second, so its screen point
		// still holds when it is tapped.
		EnemyAI_Base enemy = LevelTests.Enemies<EnemyAI_Base>().First(e => e.Stop());
		Vector3 at = enemy.transform.position, s = Camera.main.WorldToScreenPoint(enemy.collider.bounds.center);
		run.Wait(1);
		Assert.Equal(at, enemy.transform.position);
		// Taps the enemy's screen point scaled down by 2.1, then holds Fire until the enemy is
		// dead at step 7.
		run.Player.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", s.x / 2.1f, s.y / 2.1f));
		run.Player.Run("hold Fire 1");
		Assert.Equal(7, Step);
		Assert.True(enemy.GetComponent<EnemyDoing>().HP <= 0);
		run.Wait(2.2f);
		Assert.True(Step == 8 && !Shown("TeachingFire"));
		Assert.Equal("GUI/teaching_step2", GameObject.Find("TeachingStep").guiTexture.texture.name);
		run.Wait(1);
		Touch(run);
		Assert.True(Step == 10 && Shown("TeachingReload"));
		run.Tap("Reload");
		run.Wait(2.2f);
		Assert.True(Step == 12 && Shown("TeachingSwitch"));
		Assert.Equal("30/90", Text("BulletA"));
		run.Tap("WeaponA");
		Assert.True(Step == 14 && Shown("TeachingGrenade"));
		run.Tap("Grenade");
		Assert.Equal(15, Step);
		Assert.Equal("1", Text("BulletC"));
		run.Wait(3.2f);
		Assert.Equal(16, Step);
		run.Wait(2.1f);
		Touch(run);
		run.Wait(2);
		// The last touch ends the tutorial and loads the level picked before it, leaving the step
		// at 19.
		Assert.Equal("Stage01", run.Scene);
		Assert.Equal("STAGE", Text("StageTitle"));
		Assert.Equal(19, Step);
		Assert.Equal(0, EngineHost.ExceptionCount);
		run.Restart();
		// Read after Restart: the finished tutorial leaves hasTeaching at 1 and showHelpCnt at 0.
		Assert.Equal(new[] { 1, 0 }, new[] { ConstInstance.hasTeaching, ConstInstance.getPlayerInfo().showHelpCnt });
	}

	// Before its step nothing fires and an early touch or a short aim does not go on; pause ends it.
	[Fact]
	public void TutorialStepsWaitForTheirOwnActionAndThePauseButtonEndsTheTutorial()
	{
		GameRun run = Tutorial();
		Assert.True(Until(run, () => Step == 2, 4));
		// Fire and a touch before the first step's delay is over leave the step at 2.
		run.Tap("Fire");
		Touch(run);
		Assert.Equal(2, Step);
		run.Wait(1);
		Touch(run);
		run.Player.Run("hold Fire 0.5");
		run.Player.Run("drag 50 50 60 55 0.3");
		Assert.Equal(4, Step);
		// No shot is counted and the magazine is full, so the Fire held at step 4 did not shoot.
		Assert.Equal(new[] { "TS:0", "30/90" }, new[] { "TotalShot", "BulletA" }.Select(Text));
		// Pause ends the tutorial and goes on to the chosen level at step 19.
		run.Tap("PauseButton");
		run.Wait(2);
		Assert.Equal("Stage01", run.Scene);
		Assert.Equal(19, Step);
		Assert.Equal(1, ConstInstance.hasTeaching);
	}
}
