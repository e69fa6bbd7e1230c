/*
 * Plays the mini game from the menu. Start taps Play, the Minigame tab and the chapter; each test
 * then shoots, pauses or waits and reads the HUD, SmallGameControl's fields and the player's
 * counters. Launched objects are the Tag_Enemy objects, counted alive while their EnemyDoing HP is
 * above 0. Shoot converts a target's world position into touch-panel coordinates and fires, and
 * Quit ends the game through the pause page.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The mini game run from the start (menu Play, the level select's Minigame tab, the chapter) through
// the host's scene: the banner, the waves the troop points launch, shots, escapes, the game over, the
// result page and the pause page.
public class MiniGameTests
{
	static string Text(string name) { return LevelTests.Text(name); }
	static SmallGameControl Control { get { return GameRun.Find<SmallGameControl>(); } }
	static GameObject[] Launched() { return GameObject.FindGameObjectsWithTag("Tag_Enemy"); }
	/// <summary>
	/// A shot object has HP -1, so it no longer counts as alive.
	/// </summary>
	static bool Alive(GameObject o) { return o.GetComponent<EnemyDoing>().HP > 0; }

	static GameRun Start(float wait = 1.5f)
	{
		GameRun run = new GameRun();
		run.Wait(6);
		run.Tap("Play");
		run.Wait(2);
		run.Tap("Tab_minigame");
		run.Wait(1);
		// Taps the chapter's place on the level select.
		run.Player.Run("tap 480 375");
		run.Wait(wait);
		return run;
	}

	// Waits for a launched object near the top of its flight, aims at it by touch and fires.
	static GameObject Shoot(GameRun run)
	{
		GameObject target = null;
		// Waits up to 600 frames for a live object that is still rising but slower than 1.5, so it
		// is near the top of its flight and moves least between the aim and the shot.
		for (int i = 0; i < 600 && target == null; i++)
		{
			run.Player.Frames(1);
			target = Launched().FirstOrDefault(o => Alive(o) && o.rigidbody.velocity.y > 0 && o.rigidbody.velocity.y < 1.5f);
		}
		Assert.NotNull(target);
		// WorldToScreenPoint gives screen pixels, and k is the screen width over the touch panel's
		// width. For example, a screen of 1920 and a panel of 960 give k 2, so pixel (800, 600) is
		// tapped at (400, 300); InvariantCulture keeps a dot as the decimal sign.
		Vector3 s = Camera.main.WorldToScreenPoint(target.transform.position);
		float k = Screen.width / GameObject.Find("TouchPanel").guiTexture.pixelInset.width;
		run.Player.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", s.x / k, s.y / k));
		run.Tap("Fire");
		return target;
	}

	// Ends the game from the pause page; the result page comes 3 s later.
	static void Quit(GameRun run)
	{
		run.Tap("PauseButton");
		run.Tap("Quit");
		// 3.5 s covers the 3 s before the result page.
		run.Wait(3.5f);
	}

	[Fact]
	public void TheMiniGameStartsWithItsBannerThenTheTroopPointsLaunchTheFirstWave()
	{
		GameRun run = Start();
		Assert.Equal("MiniGame01", run.Scene);
		Assert.Equal(GameMode.Minigame, ConstInstance.gameMode);
		Assert.Equal("SHOOT THEM DOWN!", Text("StageTitle"));
		Assert.Empty(Launched());
		Assert.Null(Player.Find("AimA"));
		Assert.True(LevelTests.Until(run, () => Launched().Length > 0, 4));
		Assert.NotNull(Player.Find("AimA"));
		Assert.Null(GameObject.Find("StageTitle"));
		GameObject o = Launched()[0];
		float y = o.transform.position.y;
		// Launched objects rise, so y must grow within 0.3 s.
		run.Wait(0.3f);
		Assert.True(o.transform.position.y > y);
		// The HUD shows wave 001, none shot down and 10 of 10 escapes left.
		Assert.Equal(new[] { "001", "000", "10/10" }, new[] { "Wave", "ShootDown", "PlayerHP" }.Select(Text));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void AShotBringsALaunchedObjectDownAndCountsItAsAKillNotAsAnEscape()
	{
		GameRun run = Start();
		GameObject target = Shoot(run);
		// The shot sets HP to -1 and counts one kill, one hit and one shot.
		Assert.Equal(-1, target.GetComponent<EnemyDoing>().HP);
		Assert.Equal("001", Text("ShootDown"));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { ConstInstance.getPlayerInfo().kill, ConstInstance.getPlayerInfo().hitCount, ConstInstance.getPlayerInfo().totalShotCount });
		// It falls off the field shot: every object of the wave is a kill, an escape or still up.
		run.Wait(3);
		Assert.True(target == null);
		// The first wave of 3 must be accounted for: 1 kill plus the escapes plus the objects
		// still up. PlayerHP drops once per escape, so 2 escapes show 8/10.
		int escapes = (int)LevelTests.Field(Control, "enemyExitCount");
		Assert.Equal(new[] { 1, 3 }, new[] { Control.realWaveNumCnt, 1 + escapes + Launched().Count(Alive) });
		Assert.Equal(new[] { "001", (10 - escapes) + "/10" }, new[] { "ShootDown", "PlayerHP" }.Select(Text));
	}

	// A wave begins once the last one's objects are all launched and gone and waitNextWaveTime has
	// passed; it launches WaveNumbers' count; past the list the last wave comes again.
	[Fact]
	public void EachWaveWaitsForAnEmptyFieldLaunchesItsCountAndTheLastWaveRepeats()
	{
		GameRun run = Start();
		Dictionary<GameObject, int> wave = new Dictionary<GameObject, int>();
		// emptySince keeps the last frame time with objects on the field. When the wave count
		// rises, the time since then is the empty gap, which must be at least waitNextWaveTime.
		float emptySince = 0, shortestGap = 99;
		for (int i = 0; i < 1500 && !(bool)LevelTests.Field(Control, "isGameOver"); i++)
		{
			int before = Control.realWaveNumCnt;
			run.Player.Frames(1);
			if (Control.realWaveNumCnt > before && before > 0) shortestGap = Mathf.Min(shortestGap, Time.time - emptySince);
			if (Launched().Length > 0) emptySince = Time.time;
			// Each object is tagged with the wave that is current when it is first seen.
			foreach (GameObject o in Launched())
				if (!wave.ContainsKey(o)) wave[o] = Control.realWaveNumCnt;
		}
		// Waves 1, 2 and 3 launched 3, 5 and 5 objects.
		Assert.Equal(new[] { 3, 5, 5 }, new[] { 1, 2, 3 }.Select(w => wave.Values.Count(v => v == w)));
		Assert.True(shortestGap >= Control.waitNextWaveTime);
		Assert.Equal("003", Text("Wave"));
	}

	[Fact]
	public void ObjectsThatFallOffTheFieldAreEscapesAndTheGameIsOverAtExitCount()
	{
		GameRun run = Start();
		GameObject first = null;
		// The first object falls off unshot, leaving 9/10. Each further escape lowers the count
		// until it reaches 0 or below; then GAME OVER shows, and the result page follows 3.5 s
		// later with time stopped.
		Assert.True(LevelTests.Until(run, () => (first = Launched().FirstOrDefault()) != null, 4));
		Assert.True(LevelTests.Until(run, () => first == null, 5));
		Assert.Equal("9/10", Text("PlayerHP"));
		Assert.True(LevelTests.Until(run, () => Text("PlayerHP").StartsWith("0/") || Text("PlayerHP").StartsWith("-"), 60));
		Assert.Equal("GAME OVER", Text("StageTitle"));
		Assert.Null(Player.Find("ResultPage"));
		run.Wait(3.5f);
		Assert.NotNull(Player.Find("ResultPage"));
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void TheResultPageShowsTheResultsKeepsTheRecordAndTheAmmoAndItsButtonsLeave()
	{
		GameRun run = Start();
		Shoot(run);
		Shoot(run);
		Quit(run);
		// Two shots and two kills set the record 2 in SubLevelData[2][0][0][1]. A later game with
		// one kill shows no new record and leaves the stored record unchanged.
		Assert.Equal(new[] { "LEVEL CLEAR", "Hits: 2", "Shoot down: 2", "Shots: 2", "New record: 2!" }, new[] { "ResultTitle", "Result_0", "Result_1", "Result_2", "UnlockText" }.Select(Text));
		Assert.Equal(2, ConstInstance.SubLevelData[2][0][0][1]);
		run.Tap("TryAgain");
		run.Wait(2);
		Assert.Equal("MiniGame01", run.Scene);
		Assert.Equal(1f, Time.timeScale);
		Shoot(run);
		Quit(run);
		Assert.False(Player.Find("UnlockText").HasValue);
		Assert.Equal(2, ConstInstance.SubLevelData[2][0][0][1]);
		run.Tap("Store");
		run.Wait(2);
		Assert.Equal("StoreMenu", run.Scene);
		run.Tap("Next");
		run.Wait(2);
		Assert.Equal("MiniGame01", run.Scene);
		Quit(run);
		run.Tap("ResultQuit");
		run.Wait(2);
		Assert.Equal("GameLevelSelect", run.Scene);
		// After Restart, both the record and StoreItemData[0][0][2] at 117 have been read back
		// from the save.
		run.Restart();
		Assert.Equal(2, ConstInstance.SubLevelData[2][0][0][1]);
		Assert.Equal(117, ConstInstance.StoreItemData[0][0][2]);
	}

	[Fact]
	public void PauseResumesOpensTheOptionsAndComesBackAndQuitEndsTheGame()
	{
		// Start(5) waits out the banner. Pausing sets timeScale to 0, Options replaces the pause
		// page and Accept brings it back, Escape toggles the pause page, and Quit shows GAME OVER
		// at once.
		GameRun run = Start(5);
		run.Tap("PauseButton");
		Assert.Equal(0f, Time.timeScale);
		run.Tap("Option");
		Assert.NotNull(Player.Find("OptionPage"));
		Assert.Null(Player.Find("PausePage"));
		run.Tap("Option_Accept");
		Assert.NotNull(Player.Find("PausePage"));
		run.Tap("Resume");
		Assert.Null(Player.Find("PausePage"));
		Assert.Equal(1f, Time.timeScale);
		run.Player.Run("key Escape");
		Assert.NotNull(Player.Find("PausePage"));
		run.Player.Run("key Escape");
		Assert.Null(Player.Find("PausePage"));
		run.Tap("PauseButton");
		run.Tap("Quit");
		Assert.Equal("GAME OVER", Text("StageTitle"));
		run.Wait(3.5f);
		Assert.NotNull(Player.Find("ResultPage"));
	}

	[Fact]
	public void ResumingDuringTheBannerDoesNotLetThePlayerFireBeforeItIsGone()
	{
		GameRun run = Start();
		// The banner is still up, so a shot after Resume must leave the ammo at 30/90; 2 s later,
		// with the banner gone, a shot takes it to 29/90.
		Assert.NotNull(GameObject.Find("StageTitle"));
		run.Tap("PauseButton");
		run.Tap("Resume");
		run.Player.Run("tap 300 300");
		run.Tap("Fire");
		Assert.Equal("30/90", Text("BulletA"));
		run.Wait(2);
		run.Player.Run("tap 300 300");
		run.Tap("Fire");
		Assert.Equal("29/90", Text("BulletA"));
	}
}
