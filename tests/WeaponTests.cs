/*
 * Checks the player's weapons by starting a run, equipping store items, loading Stage01 and acting
 * through GameRun taps, holds and drags. It then reads HUD texts, PlayerInfo counters and enemy
 * HP. Level takes item triples that Equip writes before the level loads, and Standing waits for a
 * forward enemy to stop so AimAt can tap its screen point. Blast drops a blast prefab straight
 * into the scene to check damage without throwing a grenade.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The player's weapons in a campaign level (1-1 unless said), run from the start through the host's
// level scene: aiming, firing, reloading, switching, grenades, the scope, the M134 and the barrels.
public class WeaponTests
{
	static PlayerInfo Info { get { return ConstInstance.getPlayerInfo(); } }
	static string Text(string name) { return LevelTests.Text(name); }

	// Buys and equips an item before the level, as the store does.
	static void Equip(int tab, int item, int count)
	{
		// A negative item empties the slot and writes no store data, as Level(1, -1, 0) does to
		// leave nothing to switch to.
		ConstInstance.playerInfo.EquipmentIndex[tab] = item;
		if (item >= 0) ConstInstance.StoreItemData[tab][item] = new int[] { 0, 2, count };
	}

	static GameRun Level(params int[] equip)
	{
		GameRun run = new GameRun();
		// Reads tab, item, count triples, all written before the level loads.
		for (int i = 0; i + 2 < equip.Length; i += 3) Equip(equip[i], equip[i + 1], equip[i + 2]);
		run.Wait(2);
		LevelLoadFade.FadeAndLoadLevel("Stage01", 0.5f);
		run.Wait(4.5f);
		return run;
	}

	// Touches the panel where it maps to the screen point of the world point (Touch mode).
	static void AimAt(GameRun run, Vector3 world)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(world);
		// k scales a screen point down to panel coordinates; the aim test shows the reverse, where
		// a tap at panel (100, 100) puts the pivot at (210, 210) on screen.
		float k = Screen.width / GameObject.Find("TouchPanel").guiTexture.pixelInset.width;
		run.Player.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", s.x / k, s.y / k));
	}

	static Vector2 AimPivot(string aim) { return GameObject.Find(aim).guiTexture.pixelInset.center; }

	// A forward enemy standing at its place to fight.
	static EnemyAI_Forward Standing(GameRun run)
	{
		EnemyAI_Forward enemy = LevelTests.Next<EnemyAI_Forward>(run);
		Assert.True(LevelTests.Until(run, () => enemy.Stop(), 12));
		return enemy;
	}

	static Vector3 Body(Component enemy) { return enemy.transform.position + new Vector3(0, 0.9f, 0); }
	static float HP(Component enemy) { return enemy.GetComponent<EnemyDoing>().HP; }

	[Fact]
	public void TouchAimMapsThePanelToTheScreenAndRelativeAimFollowsADragAtTheOptionsSensitivity()
	{
		GameRun run = Level();
		run.Player.Run("tap 100 100");
		Assert.True(Vector2.Distance(new Vector2(210, 210), AimPivot("AimA")) < 0.01f);
		run.Tap("PauseButton");
		run.Tap("Option");
		run.Tap("Control_Relative");
		run.Player.Run("tap 699 310");
		run.Tap("Option_Accept");
		run.Tap("Resume");
		run.Player.Run("drag 500 300 550 320 0.2");
		// A drag of (50, 20) moves the pivot from (210, 210) to (360, 270), three times the drag,
		// at the sensitivity just set.
		Assert.True(Vector2.Distance(new Vector2(360, 270), AimPivot("AimA")) < 0.01f);
	}

	[Fact]
	public void AShotHurtsTheEnemyItHitsAKillPaysAndTheHudCountsShotsAndHits()
	{
		GameRun run = Level();
		EnemyAI_Forward enemy = Standing(run);
		string left = Text("PlayerKill");
		AimAt(run, Body(enemy));
		run.Tap("Fire");
		// One body hit takes 40 of the enemy's 100 HP.
		Assert.Equal(60, HP(enemy));
		run.Tap("Fire");
		run.Wait(0.2f);
		run.Tap("Fire");
		// The third hit kills; a killed enemy's HP reads -1 in these tests.
		Assert.Equal(-1, HP(enemy));
		Assert.Equal(new[] { "TS:3", "TH:3", "HR:100%", "27/90" }, new[] { "TotalShot", "TotalHit", "HitRate", "BulletA" }.Select(Text));
		Assert.NotEqual(left, Text("PlayerKill"));
		Assert.Equal(new[] { 1, 100, 30 }, new[] { Info.kill, Info.killScore, Info.killMoney });
	}

	[Fact]
	public void AShotgunFiresSeveralPelletsAtOnce()
	{
		GameRun run = Level(0, 3, 16);
		EnemyAI_Forward enemy = Standing(run);
		AimAt(run, Body(enemy));
		run.Tap("Fire");
		// More than the 40 damage a rifle shot does, from what counts as one shot and one hit,
		// means several pellets struck.
		Assert.True(HP(enemy) < 100 - 40);
		Assert.Equal(new[] { "TS:1", "TH:1", "7/8" }, new[] { "TotalShot", "TotalHit", "BulletA" }.Select(Text));
	}

	[Fact]
	public void ReloadFillsTheMagazineFromTheReserveByButtonAndWhenEmptyButNotThePistols()
	{
		GameRun run = Level();
		run.Tap("Fire");
		run.Wait(0.2f);
		run.Tap("Reload");
		run.Wait(1.6f);
		// One shot and then a reload take one round from the reserve; emptying the magazine then
		// reloads on its own, taking 30 of the 89.
		Assert.Equal("30/89", Text("BulletA"));
		run.Player.Run("hold Fire 3.2");
		Assert.Equal("0/89", Text("BulletA"));
		run.Wait(1.6f);
		Assert.Equal("30/59", Text("BulletA"));
		run.Tap("WeaponA");
		run.Wait(0.1f);
		run.Tap("Fire");
		run.Tap("Reload");
		run.Wait(1.3f);
		// The pistol reloads while its reserve stays at 999.
		Assert.Equal("12/999", Text("BulletB"));
	}

	[Fact]
	public void SwitchingTellsWhenTheOtherWeaponIsMissingOrOutOfAmmo()
	{
		GameRun run = Level(1, -1, 0);
		run.Tap("WeaponA");
		// With slot 1 empty, the switch is refused and the first weapon's aim stays.
		Assert.StartsWith("Cannot change!!!\nYou just have", Text("WeaponTips"));
		Assert.NotNull(Player.Find("AimA"));
		run = Level(0, 0, 30);
		run.Player.Run("hold Fire 3.2");
		// Running dry switches to the second weapon on its own and shows a tip.
		Assert.StartsWith("Current weapon's bullet has run", Text("WeaponTips"));
		Assert.NotNull(Player.Find("AimB"));
		run.Wait(2.1f);
		run.Tap("WeaponB");
		Assert.StartsWith("Cannot change!!!\nAnother weapon", Text("WeaponTips"));
	}

	[Fact]
	public void AGrenadeBlastKillsNearEnemiesForABombComboAndAFlashBangStunsThem()
	{
		GameRun run = Level();
		EnemyAI_Forward enemy = Standing(run);
		AimAt(run, Body(enemy));
		run.Tap("Grenade");
		Assert.True(LevelTests.Until(run, () => HP(enemy) < 0, 2));
		// The grenade kill alone sets the best bomb combo to 1.
		Assert.Equal(1, Info.bestBombKillCombo);
		Assert.Equal("1", Text("BulletC"));
		run = Level(2, 1, 3);
		enemy = Standing(run);
		// The flash bang, tab 2 item 1, stuns the enemy, leaves its HP at 100 and plays the
		// flashed animation.
		AimAt(run, enemy.transform.position);
		run.Tap("Grenade");
		Assert.True(LevelTests.Until(run, () => enemy.isFlashed, 2));
		Assert.Equal(100, HP(enemy));
		Assert.True(enemy.animation.IsPlaying("flashed"));
	}

	[Fact]
	public void AScopedRifleShowsTheScopeThatFollowsTheAimAndShootsThroughIt()
	{
		GameRun run = Level(0, 4, 40);
		Assert.NotNull(Player.Find("SniperAim"));
		Assert.Null(Player.Find("AimA"));
		EnemyAI_Forward enemy = Standing(run);
		AimAt(run, Body(enemy));
		Camera scope = GameObject.Find("SniperCamera").camera;
		Vector3 at = Camera.main.WorldToScreenPoint(Body(enemy));
		// The scope camera is on and centred within a pixel of the aimed point's screen position.
		Assert.True(scope.enabled && Vector2.Distance(scope.pixelRect.center, new Vector2(at.x, at.y)) < 1);
		run.Tap("Fire");
		Assert.Equal(-1, HP(enemy));
	}

	[Fact]
	public void TheM134SpinsUpForHalfASecondBeforeItFires()
	{
		GameRun run = Level(0, 15, 400);
		run.Player.Run("hold Fire 0.4");
		// Holding for 0.4 seconds is short of the half-second spin-up; 0.3 more brings it to 0.7,
		// and shots follow.
		Assert.Equal("TS:0", Text("TotalShot"));
		run.Player.Run("hold Fire 0.3");
		Assert.NotEqual("TS:0", Text("TotalShot"));
		Assert.Equal("GUI/Aim/aim_m134_3", GameObject.Find("AimA").guiTexture.texture.name);
	}

	[Fact]
	public void AShotBarrelBlowsUpChainsToTheNextHurtsEnemiesAndComesBack()
	{
		GameRun run = Level();
		GameObject barrel = GameObject.Find("Barrel1"), next = GameObject.Find("Barrel2");
		EnemyAI_Forward enemy = Standing(run);
		// Moves the enemy next to the second barrel so that the chained blast reaches it.
		enemy.transform.position = next.transform.position + new Vector3(1, -0.5f, 0);
		AimAt(run, barrel.transform.position);
		run.Tap("Fire");
		Assert.False(barrel.active || next.active);
		// The enemy's damage shows one frame after the barrels go off.
		run.Player.Frames(1);
		Assert.True(HP(enemy) < 100);
		run.Wait(3.2f);
		Assert.True(barrel.active && next.active);
	}

	[Fact]
	public void AWeaponFiresAgainOnlyAfterItsShootTime()
	{
		GameRun run = Level();
		run.Tap("WeaponA");
		run.Wait(0.1f);
		run.Tap("Fire");
		run.Tap("Fire");
		// Two taps at the same moment fire once; 0.2 seconds later the shoot time has passed.
		Assert.Equal("TS:1", Text("TotalShot"));
		run.Wait(0.2f);
		run.Tap("Fire");
		Assert.Equal("TS:2", Text("TotalShot"));
	}

	[Fact]
	public void AGrenadesReloadCostsAGrenadeWhateverWeaponIsHeld()
	{
		GameRun run = Level(0, 0, 35);
		run.Tap("WeaponA");
		run.Wait(0.1f);
		run.Tap("Grenade");
		run.Wait(0.6f);
		Assert.NotNull(Player.Find("AimB"));
		// Although the second weapon is held, the throw takes from slot 2, leaving one grenade in
		// both count and total.
		Assert.Equal(new[] { 1, 1 }, new[] { Info.bulletCurrentCount[2], Info.bulletCurrentTotal[2] });
	}

	[Fact]
	public void SwitchingWeaponsBreaksOffAReload()
	{
		GameRun run = Level();
		run.Tap("Fire");
		run.Tap("Reload");
		run.Tap("WeaponA");
		run.Wait(2);
		Assert.NotNull(Player.Find("AimB"));
		run.Tap("WeaponB");
		run.Wait(0.1f);
		// The reload cut off by the switch never finished, so the magazine still holds 29 after
		// two seconds away.
		Assert.Equal("29/90", Text("BulletA"));
	}

	// Blast damage falls from the full damage at the centre to nothing at the radius (3.5); a blast
	// of Grenade_Damage_Min (10) or less only stuns.
	static void Blast(Vector3 at, float damage)
	{
		GameObject boom = (GameObject)Object.Instantiate(Resources.Load("Prefab/Boom"), at, Quaternion.identity);
		boom.GetComponent<Boom_Remover>().SetbombDamage(damage);
	}

	[Fact]
	public void BlastDamageFallsWithDistanceAndAWeakBlastOnlyStuns()
	{
		GameRun run = Level();
		EnemyAI_Forward enemy = Standing(run);
		EnemyDoing life = enemy.GetComponent<EnemyDoing>();
		life.SetHP(1000);
		Blast(enemy.transform.position, 300);
		run.Player.Frames(1);
		Assert.Equal(700, life.HP, 3);
		Blast(enemy.transform.position + new Vector3(1.75f, 0, 0), 300);
		run.Player.Frames(1);
		// A 300 blast at the centre took all 300; at 1.75, half of the 3.5 radius, it takes half,
		// so 700 falls to 550.
		Assert.Equal(550, life.HP, 3);
		Blast(enemy.transform.position, 10);
		run.Player.Frames(1);
		// A blast of 10 only stuns; 11 is above the minimum and takes the full 11.
		Assert.True(enemy.isFlashed);
		Assert.Equal(550, life.HP, 3);
		Blast(enemy.transform.position, 11);
		run.Player.Frames(1);
		Assert.Equal(539, life.HP, 3);
	}

	[Fact]
	public void AHeadShotDoesThreeTimesTheDamageAndCountsAsAHeadShot()
	{
		GameRun run = Level();
		EnemyAI_Forward enemy = Standing(run);
		InputControl input = GameRun.Find<InputControl>();
		AimAt(run, Body(enemy));
		input.FireOneShot(Vector2.zero, 60, 100, 40, 20, 1);
		Assert.Equal(60, HP(enemy));
		Assert.Equal(0, Info.headShotCount);
		enemy.GetComponent<EnemyDoing>().SetHP(121);
		// A head shot does three times 40, which is 120, so 121 HP leaves 1.
		AimAt(run, enemy.transform.position + new Vector3(0, 1.65f, 0));
		input.FireOneShot(Vector2.zero, 60, 100, 40, 20, 1);
		Assert.Equal(1, HP(enemy));
		input.FireOneShot(Vector2.zero, 60, 100, 40, 20, 1);
		// A killing head shot stops HP at -1 and counts a head-shot kill.
		Assert.Equal(-1, HP(enemy));
		Assert.Equal(new[] { 2, 1 }, new[] { Info.headShotCount, Info.headShotKill });
		// The kill's floating "Head Shot" shows, then goes.
		System.Func<int> shown = () => GameRun.AllActive<TextMesh>().Count(t => t.text == "Head Shot");
		Assert.Equal(1, shown());
		run.Wait(1.5f);
		Assert.Equal(0, shown());
	}
}
