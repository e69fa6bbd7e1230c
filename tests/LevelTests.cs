/*
 * Drives campaign levels end to end through GameRun. Level writes the campaign selection into the
 * shared ConstInstance state and fades into the chapter's scene. Each test then waits in steps of
 * simulated time and checks the banners, the counters and the enemy animations. Enemy lookups use
 * the Tag_Enemy tag filtered by AI component, and Until and Next poll every 0.1 s, so their times
 * are upper limits. Private GameControl tables are read and replaced by reflection through Field
 * and SetWave, which lets the wave tests feed chosen rows to chectWaveLimit, checkModelLimit and
 * InitWaves.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// A campaign level run from the start (the menu, then what the store's Play does) through the host's
// level scene: the banners, the waves and the six enemy AIs, the player's damage and the failed level.
public class LevelTests
{
	// Starts chapter/sub-level as the level select and the store's Play would, and waits out the intro.
	public static GameRun Level(int chapter, int sub, float wait = 4.5f)
	{
		GameRun run = new GameRun();
		// The 2 s wait lets the start scene settle before the selection is written and the level
		// is loaded.
		run.Wait(2);
		ConstInstance.gameMode = GameMode.Campaign;
		// mainLevelSelectIndex is indexed by game mode, so only the Campaign slot is set; chapter
		// also picks the scene name from mainLevelName below.
		ConstInstance.mainLevelSelectIndex[(int)GameMode.Campaign] = chapter;
		ConstInstance.subLevelSelectIndex = sub;
		LevelLoadFade.FadeAndLoadLevel(ConstInstance.mainLevelName[(int)GameMode.Campaign][chapter], 0.5f);
		// The default 4.5 s covers the 0.5 s fade and the stage banner, so enemies may already be
		// coming when the run is returned; tests that check the banner pass a shorter wait.
		run.Wait(wait);
		return run;
	}

	/// <summary>
	/// Control is looked up again on every read, so it follows the GameControl of whichever scene
	/// is loaded. Text throws when no object of that name exists, and Field throws when the private
	/// instance field is missing.
	/// </summary>
	public static GameControl Control { get { return GameRun.Find<GameControl>(); } }
	public static string Text(string name) { return GameObject.Find(name).guiText.text; }
	public static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

	/// <summary>
	/// Passing EnemyAI_Base gives every enemy; a narrower T keeps only the tagged objects that
	/// carry that AI component.
	/// </summary>
	public static T[] Enemies<T>() where T : EnemyAI_Base
	{
		return GameObject.FindGameObjectsWithTag("Tag_Enemy").Select(e => e.GetComponent<T>()).Where(e => e != null).ToArray();
	}

	// Waits until an enemy of the AI comes (or the time is out) and gives it.
	public static T Next<T>(GameRun run, float seconds = 40) where T : EnemyAI_Base
	{
		// Polls ten times a simulated second, so the default 40 s means at most 400 waits of 0.1
		// s; it gives null if no such enemy came.
		for (int i = 0; i < seconds * 10 && Enemies<T>().Length == 0; i++) run.Wait(0.1f);
		return Enemies<T>().FirstOrDefault();
	}

	// Runs until the test holds, at most the given time; gives whether it held.
	public static bool Until(GameRun run, System.Func<bool> test, float seconds)
	{
		// The test is checked before each wait and once more after the last, so a condition that
		// already holds returns without moving time. For example, seconds 4 gives 40 waits and 41
		// checks.
		for (int i = 0; i < seconds * 10; i++) { if (test()) return true; run.Wait(0.1f); }
		return test();
	}

	/// <summary>
	/// Also matches the ' - Queued Clone' state that Unity's legacy Animation creates for a clip
	/// started with PlayQueued.
	/// </summary>
	static bool Playing(Component c, string state) { return c.animation.IsPlaying(state) || c.animation.IsPlaying(state + " - Queued Clone"); }

	[Fact]
	public void TheStageBannerShowsTheLevelAndRemovesItselfBeforeTheEnemiesCome()
	{
		// The short 1.5 s wait keeps the banner up: Stage01 shows the number clones 1 and 2, with
		// no enemies and no aim marker yet.
		GameRun run = Level(0, 1, 1.5f);
		Assert.Equal("Stage01", run.Scene);
		Assert.Equal("STAGE", Text("StageTitle"));
		Assert.Equal(new[] { "1", "2" }, new[] { "Number_1(Clone)", "Number_2(Clone)" }.Select(Text));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Tag_Enemy"));
		Assert.Null(Player.Find("AimA"));
		// After 3 more seconds the banner has removed itself and the aim marker is shown; enemies
		// must then come within 4 s.
		run.Wait(3);
		Assert.Null(GameObject.Find("StageTitle"));
		Assert.NotNull(Player.Find("AimA"));
		Assert.True(Until(run, () => GameObject.FindGameObjectsWithTag("Tag_Enemy").Length > 0, 4));
		// No exception may have reached the host during the whole run.
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	// Kills the enemies of the other AIs (as shots would), so that the waves go on to the one awaited.
	public static T Next<T>(GameRun run, bool killOthers, float seconds = 60) where T : EnemyAI_Base
	{
		// The bool only selects this overload, and its value is not read. Every 0.1 s step kills
		// each enemy that is not a T with 9999 damage, so the waves advance until a T appears or
		// 60 s pass.
		for (int i = 0; i < seconds * 10 && Enemies<T>().Length == 0; i++)
		{
			foreach (EnemyAI_Base e in Enemies<EnemyAI_Base>())
				if (!(e is T)) e.GetComponent<EnemyDoing>().ApplyDamage(9999, true, true, false, false);
			run.Wait(0.1f);
		}
		return Enemies<T>().FirstOrDefault();
	}

	[Fact]
	public void WavesComeFromTheLevelRowAndTheCountersFollowTheKills()
	{
		// Level 0/0 holds five enemies over its first two waves, and the test reads the private
		// wave table instead of fixing how they split.
		GameRun run = Level(0, 0);
		Hashtable waves = (Hashtable)Field(Control, "current_level_waves_id");
		// Each wave entry is a UnityScript Array of enemy ids, so its length is that wave's enemy
		// count.
		int first = ((UnityScript.Lang.Array)waves[0]).length, second = ((UnityScript.Lang.Array)waves[1]).length;
		Assert.Equal(5, first + second);
		// PlayerKill shows the enemies left in the level with three digits. For example, with a
		// first wave of 3 and a second of 2 it reads 'En:3' and '005' before any kill, then 'En:0'
		// and '002' after the first wave dies.
		Assert.Equal(new[] { "W:1", "En:" + first, "005" }, new[] { "WaveCount", "LeftCount", "PlayerKill" }.Select(Text));
		// 2.5 s lets the whole first wave spawn before it is counted.
		run.Wait(2.5f);
		EnemyDoing[] wave = Enemies<EnemyAI_Base>().Select(e => e.GetComponent<EnemyDoing>()).ToArray();
		Assert.Equal(first, wave.Length);
		// Each 9999-damage call must report true.
		foreach (EnemyDoing e in wave) Assert.True(e.ApplyDamage(9999, true, true, false, false));
		Assert.Equal(new[] { "W:1", "En:0", "00" + second }, new[] { "WaveCount", "LeftCount", "PlayerKill" }.Select(Text));
		// Kills made directly through ApplyDamage count toward the player's kill total as well.
		Assert.Equal(first, ConstInstance.getPlayerInfo().kill);
		run.Wait(2.5f);
		Assert.Equal(new[] { "W:2", "En:" + second }, new[] { "WaveCount", "LeftCount" }.Select(Text));
	}

	[Fact]
	public void AForwardEnemyWalksInAttacksWalksBackAndLeavesWithoutScore()
	{
		GameRun run = Level(0, 0);
		EnemyAI_Forward enemy = Next<EnemyAI_Forward>(run);
		// Forward enemies advance toward smaller z, so z is recorded to see them move in.
		float z = enemy.transform.position.z;
		run.Wait(1);
		Assert.True(Playing(enemy, "walk") && enemy.transform.position.z < z);
		Assert.True(Until(run, () => Playing(enemy, "attack"), 12));
		Assert.True(Until(run, () => Playing(enemy, "walk_back"), 8));
		// The counter is read before the enemy leaves. An enemy that walks off still changes the
		// remaining count, but killScore stays 0 because no shot killed it.
		string left = Text("PlayerKill");
		// enemy == null turns true once Unity destroys the object, through UnityEngine.Object's
		// equality.
		Assert.True(Until(run, () => enemy == null, 12));
		Assert.NotEqual(left, Text("PlayerKill"));
		Assert.Equal(0, ConstInstance.getPlayerInfo().killScore);
	}

	[Fact]
	public void AnUpEnemyRisesFromBelowAttacksAndSinksAway()
	{
		GameRun run = Level(0, 0);
		EnemyAI_UP enemy = Next<EnemyAI_UP>(run);
		// An UP enemy spawns below ground. It must reach exactly y 0 and attack within 4 s, sink
		// below 0 within 8 s and be destroyed within 4 s more.
		Assert.True(enemy.transform.position.y < 0);
		Assert.True(Until(run, () => enemy.transform.position.y == 0 && Playing(enemy, "attack"), 4));
		Assert.True(Until(run, () => enemy.transform.position.y < 0, 8));
		Assert.True(Until(run, () => enemy == null, 4));
	}

	[Fact]
	public void AZombieWalksWaitsChargesAtThePlayerAndAttacksWithoutEnd()
	{
		GameRun run = Level(0, 1);
		// Other enemy types come first on this level, so they are killed to reach the zombie.
		EnemyAI_Zombie zombie = Next<EnemyAI_Zombie>(run, true);
		// The zombie idles once z is below 17, then runs and attacks once z is below 6.
		Assert.True(Until(run, () => Playing(zombie, "idle") && zombie.transform.position.z < 17, 12));
		Assert.True(Until(run, () => Playing(zombie, "run"), 2));
		Assert.True(Until(run, () => zombie.transform.position.z < 6 && Playing(zombie, "attack"), 8));
		// Over 10 s of attacks the player must lose at least 24 hp (6 * 4), and the zombie must
		// still be there, so it never leaves on its own.
		float hp = ConstInstance.getPlayerInfo().hp;
		run.Wait(10);
		Assert.True(zombie != null && ConstInstance.getPlayerInfo().hp <= hp - 6 * 4);
	}

	[Fact]
	public void AHelicopterFliesInAlongItsPathAttacksCirclesAndFliesOut()
	{
		GameRun run = Level(0, 2);
		EnemyAI_Fly fly = Next<EnemyAI_Fly>(run, true);
		// One frame passes so that the recorded position is the helicopter's spawn point.
		run.Player.Frames(1);
		Vector3 start = fly.transform.position;
		run.Wait(3.2f);
		// After 3.2 s it has dropped at least 0.9 and come more than 7 closer in z.
		Assert.True(fly.transform.position.y <= start.y - 0.9f && fly.transform.position.z < start.z - 7);
		Assert.True(Until(run, () => Playing(fly, "attack"), 3));
		Vector3 attack = fly.transform.position;
		// Circling takes it more than 3.9 sideways from the attack point, and a climb of more than
		// 9 above that point marks the flight out.
		Assert.True(Until(run, () => Mathf.Abs(fly.transform.position.x - attack.x) > 3.9f, 8));
		Assert.True(Until(run, () => fly.transform.position.y > attack.y + 9, 15));
		Assert.True(Until(run, () => fly == null, 2));
		Assert.Equal(0, EngineHost.ExceptionCount);
	}

	[Fact]
	public void AnAnimalRunsFromWayPointToWayPointStopsAndLeavesAtTheLast()
	{
		GameRun run = Level(0, 1);
		EnemyAI_Pathing dog = Next<EnemyAI_Pathing>(run, true);
		// The dog idles near x = -2 (within 0.5), then runs toward positive x and is destroyed
		// within 5 s.
		Assert.True(Until(run, () => Playing(dog, "idle") && Mathf.Abs(dog.transform.position.x + 2) < 0.5f, 5));
		Assert.True(Until(run, () => Playing(dog, "run") && dog.transform.position.x > 0, 3));
		Assert.True(Until(run, () => dog == null, 5));
	}

	[Fact]
	public void ABossGoesLegByLegItsAttackCanBeInterruptedAndThenItLeaves()
	{
		GameRun run = Level(0, 2);
		EnemyAI_Boss boss = Next<EnemyAI_Boss>(run, true);
		// Three 1-point hits during the attack must switch the boss to 'hit'. It then walks on to
		// idle near x = 4 and finally leaves past z 30.
		EnemyDoing life = boss.GetComponent<EnemyDoing>();
		Assert.True(Until(run, () => Playing(boss, "idle") && Mathf.Abs(boss.transform.position.x + 4) < 0.5f, 15));
		Assert.True(Until(run, () => Playing(boss, "attack"), 3));
		for (int i = 0; i < 3; i++) life.ApplyDamage(1, true, true, false, false);
		Assert.True(Until(run, () => Playing(boss, "hit"), 1));
		Assert.True(Until(run, () => Playing(boss, "walk") && boss.transform.position.x > -3, 2));
		Assert.True(Until(run, () => Mathf.Abs(boss.transform.position.x - 4) < 0.5f && Playing(boss, "idle"), 8));
		Assert.True(Until(run, () => boss.transform.position.z > 30, 30));
		Assert.True(Until(run, () => boss == null, 10));
	}

	[Fact]
	public void AFlashStunsAWaitingEnemyAndItGoesOnAfterwards()
	{
		GameRun run = Level(0, 0);
		EnemyAI_Forward enemy = Next<EnemyAI_Forward>(run);
		Assert.True(Until(run, () => Playing(enemy, "attack"), 12));
		// After one 0.1 s step the enemy is flashed. 2.2 s into the 3 s stun it is playing
		// flash_resume, and within 1 s more isFlashed clears and it goes back to attack or reload.
		enemy.setFlashTime(3);
		run.Wait(0.1f);
		Assert.True(Playing(enemy, "flashed") && enemy.isFlashed);
		run.Wait(2.1f);
		Assert.True(Playing(enemy, "flash_resume"));
		Assert.True(Until(run, () => !enemy.isFlashed && (Playing(enemy, "attack") || Playing(enemy, "reload")), 1));
		Assert.True(Until(run, () => Playing(enemy, "walk_back"), 8));
	}

	[Fact]
	public void AnAttackTakesArmourAndHpShowsThemAndFlashesTheScreen()
	{
		// A bare run is used instead of Level so that the equipment row can be changed before
		// Stage01 loads. Slot 3 is set to item 0, and that item's entry 2 is set to 100.
		GameRun run = new GameRun();
		ConstInstance.playerInfo.EquipmentIndex[3] = 0;
		ConstInstance.StoreItemData[3][0][2] = 100;
		run.Wait(2);
		LevelLoadFade.FadeAndLoadLevel("Stage01", 0.5f);
		run.Wait(4.5f);
		Assert.True(Until(run, () => ConstInstance.getPlayerInfo().hp < 100, 30));
		Assert.NotNull(Player.Find("HurtMask"));
		// The first hit lowers hp and armour alike, both showing 098.
		Assert.Equal(new[] { "098", "098" }, new[] { "PlayerHP", "PlayerArmor" }.Select(Text));
	}

	[Fact]
	public void HpGoneFailsTheLevelWithItsBannerAndThenTheResultPage()
	{
		GameRun run = Level(0, 0);
		// With hp set to 1, the first hit ends the level; the test treats hp below 0.5 as gone.
		ConstInstance.getPlayerInfo().hp = 1;
		Assert.True(Until(run, () => ConstInstance.getPlayerInfo().hp < 0.5f, 30));
		// 0.7 s later the MISSION FAILED banner shows under a black mask. After 3.5 s more the
		// result page is up with no Play button, and timeScale 0 freezes the game.
		run.Wait(0.7f);
		Assert.Equal("MISSION FAILED", Text("StageTitle"));
		Assert.NotNull(Player.Find("BlackMask"));
		run.Wait(3.5f);
		Assert.Equal("LEVEL FAILED", Text("ResultTitle"));
		Assert.Null(Player.Find("Play"));
		Assert.Equal(0f, Time.timeScale);
	}

	// The wave rules, on the rows of 1-2 (a dog that drops items) and 1-3 (3 waves of weight 6 and 3
	// models at most; weights: forward 1, helicopter 2 (one a wave), boss 3).
	static readonly int forward = (int)EnemyID.E01_RIFLE_STAND_FORWARD_2, fly = (int)EnemyID.E70_HELICOPTER_NORMAL_FLY_1;
	static readonly int boss = (int)EnemyID.E13_BOMB_BOSS, dog = (int)EnemyID.E91_ANIMAL_DOG;

	/// <summary>
	/// Replaces one wave's row in the private table with the ids boxed into a UnityScript Array,
	/// the same form that the wave table holds.
	/// </summary>
	static void SetWave(int wave, params int[] ids)
	{
		((Hashtable)Field(Control, "current_level_waves_id"))[wave] = new UnityScript.Lang.Array(ids.Cast<object>().ToArray());
	}

	[Fact]
	public void AWaveTakesAnEnemyWithinItsWeightLimitAndItsTypesCap()
	{
		// Only the loaded rules matter, so 1.5 s is enough. Traced with the weights above: three
		// forwards and a helicopter weigh 5, so a forward fits at 6. A helicopter and three
		// forwards (5) leave no room for a boss (3), and a second helicopter exceeds its cap. Two
		// forwards (2) leave room for a helicopter (2).
		Level(0, 2, 1.5f);
		SetWave(1, forward, forward, forward, fly);
		Assert.True(Control.chectWaveLimit(1, forward));
		SetWave(2, fly, forward, forward, forward);
		Assert.False(Control.chectWaveLimit(2, boss));
		Assert.False(Control.chectWaveLimit(2, fly));
		SetWave(2, forward, forward);
		Assert.True(Control.chectWaveLimit(2, fly));
		// Room for the weight, but the helicopter's cap is one a wave; the rifleman has no cap.
		SetWave(2, fly);
		Assert.False(Control.chectWaveLimit(2, fly));
		// Three forwards weigh 3, so a fourth fits.
		SetWave(2, forward, forward, forward);
		Assert.True(Control.chectWaveLimit(2, forward));
	}

	[Fact]
	public void ItemDropAndBossEnemiesComeOnlyFromTheirStartWaves()
	{
		Level(0, 1, 1.5f);
		// Empty waves isolate the start-wave rule: on 1-2 the dog is refused in wave 0 and taken
		// in wave 1.
		SetWave(0); SetWave(1);
		Assert.False(Control.chectWaveLimit(0, dog));
		Assert.True(Control.chectWaveLimit(1, dog));
		// Loading again gives a new GameControl, which Control finds afresh; on 1-3 the boss is
		// taken only from wave 2.
		Level(0, 2, 1.5f);
		SetWave(1); SetWave(2);
		Assert.False(Control.chectWaveLimit(1, boss));
		Assert.True(Control.chectWaveLimit(2, boss));
	}

	[Fact]
	public void AWaveHoldsNoMoreModelsThanItsLimitAndEveryBuildMarksTheModelsItPlaced()
	{
		Level(0, 2, 1.5f);
		GameControl control = Control;
		// There is one mark per model slot. With the three marks, the boss is refused while the
		// forward, whose model is already marked, passes; clearing the knife mark makes room for
		// the boss.
		int[] models = new int[LevelData.Enemy_Model_Prefab.Length];
		models[(int)Model.M01_RIFLE_STAND] = models[(int)Model.M70_HELICOPTER_NORMAL] = models[(int)Model.M03_KNIFE] = 1;
		((Hashtable)Field(control, "usedModel"))[0] = models;
		Assert.False(control.checkModelLimit(0, boss));
		Assert.True(control.checkModelLimit(0, forward));
		models[(int)Model.M03_KNIFE] = 0;
		Assert.True(control.checkModelLimit(0, boss));
		Assert.Equal(3, control.getModelCount(0));
		// Each of the 30 builds empties the four private tables and runs InitWaves again from
		// nothing.
		for (int build = 0; build < 30; build++)
		{
			foreach (string table in new[] { "current_level_enemys", "current_level_waves_id", "current_level_waves_data", "usedModel" })
				control.GetType().GetField(table, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(control, new Hashtable());
			control.InitWaves();
			Hashtable waves = (Hashtable)Field(control, "current_level_waves_id"), used = (Hashtable)Field(control, "usedModel");
			for (int w = 0; w < 3; w++)
			{
				// The distinct, sorted model ids of a wave's enemies must equal the indexes marked
				// 1 in that wave's usedModel, and no boss may be placed before wave 2.
				int[] placed = ((UnityScript.Lang.Array)waves[w]).Cast<object>().Select(id => LevelData.getEnemyData((int)id)[LevelData.ENEMY_DATA_MODEL_ID]).Distinct().OrderBy(m => m).ToArray();
				Assert.Equal(placed, Enumerable.Range(0, models.Length).Where(m => ((int[])used[w])[m] == 1).ToArray());
				Assert.True(w == 2 || !((UnityScript.Lang.Array)waves[w]).Contains(boss));
			}
		}
	}
}
