/*
 * Checks the save cycle and the player's per-level gear. Values changed through ConstInstance,
 * staged section by section with storeData and written with writeFile, must come back after
 * GameRun.Restart, while a section that was not staged does not come back. Other tests move
 * equipment from StoreItemData into a PlayerInfo with resetGameInfo and back with
 * updateEquipmentInfo, and split damage between armour and hp with applyDamage.
 */
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void ASavedRunIsReadByTheNextRun()
	{
		GameRun run = new GameRun();
		ConstInstance.setPlayerMoney(1234);
		ConstInstance.StoreItemData[0][1] = new int[] { 0, 2, 120 };
		ConstInstance.StoreItemData[0][0][1] = 1;
		ConstInstance.playerInfo.EquipmentIndex[0] = 1;
		ConstInstance.MainLevelData[0][1] = 1;
		ConstInstance.SubLevelData[0][0][1] = new int[] { 1, 2 };
		ConstInstance.controlMode = Game_Control.Relative;
		ConstInstance.shakeLevel = 2;
		ConstInstance.storeData(StoreDataType.PlayerInfo, true);
		ConstInstance.storeData(StoreDataType.Equipments, true);
		ConstInstance.storeData(StoreDataType.StageStatus, true);
		ConstInstance.storeData(StoreDataType.LevleStatus, true);
		ConstInstance.storeData(StoreDataType.GameSettings, true);
		ConstInstance.writeFile();
		// This change is made only in memory after the write, so reading 1234 after the restart
		// shows the value came from the file.
		ConstInstance.setPlayerMoney(1000);

		run.Restart();
		Assert.Equal(1234, ConstInstance.getPlayerMoney());
		Assert.Equal(1, ConstInstance.getEquipmentIndex(0));
		Assert.Equal(new int[] { 0, 2, 120 }, ConstInstance.StoreItemData[0][1]);
		Assert.Equal(1, ConstInstance.StoreItemData[0][0][1]);
		Assert.Equal(1, ConstInstance.MainLevelData[0][1]);
		Assert.Equal(new int[] { 1, 2 }, ConstInstance.SubLevelData[0][0][1]);
		// The total of 2 matches the second entry of the {1, 2} pair stored above for that
		// sub-level.
		Assert.Equal(2, ConstInstance.CheckTotalStar());
		Assert.Equal(Game_Control.Relative, ConstInstance.getControlMode());
		Assert.Equal(2, ConstInstance.getShakeLevel());
	}

	[Fact]
	public void ASectionThatIsNotStagedIsNotWritten()
	{
		GameRun run = new GameRun();
		ConstInstance.hasTeaching = 1;
		ConstInstance.setPlayerMoney(500);
		ConstInstance.storeData(StoreDataType.Teaching, true);
		ConstInstance.writeFile();
		run.Restart();
		Assert.Equal(1, ConstInstance.hasTeaching);
		// Money was set but its section was not staged, so the restart reads 0 rather than 500.
		Assert.Equal(0, ConstInstance.getPlayerMoney());
	}

	[Fact]
	public void EquipmentGoesIntoTheLevelAndBack()
	{
		new GameRun();
		PlayerInfo p = ConstInstance.getPlayerInfo();
		ConstInstance.StoreItemData[3][0] = new int[] { 0, 2, 80 };
		p.EquipmentIndex[3] = 0;
		p.resetGameInfo();
		// Primary: 120 in reserve loads a magazine of 30; the pistol keeps its reserve.
		Assert.Equal(new int[] { 30, 12, 1 }, p.bulletCurrentCount);
		Assert.Equal(new int[] { 90, 999, 2 }, p.bulletCurrentTotal);
		Assert.Equal(80f, p.defent);
		Assert.Equal(new bool[] { false, true, true }, p.checkSupplyInfo());

		p.bulletCurrentCount[0] = 10;
		p.defent = 100;
		// Written back as magazine plus reserve, 10 + 90 = 100 for the primary, with the armour's
		// 100 and the pistol's 999 as they stand.
		Assert.True(p.updateEquipmentInfo());
		Assert.Equal(100, ConstInstance.StoreItemData[0][0][2]);
		Assert.Equal(100, ConstInstance.StoreItemData[3][0][2]);
		Assert.Equal(999, ConstInstance.StoreItemData[1][0][2]);
		p.addSupplyBullet(0);
		p.addSupplyBullet(2);
		// 150 is the 90 left in reserve plus 60 from one supply of the primary.
		Assert.Equal(150, p.bulletCurrentTotal[0]);
		Assert.Equal(3, p.bulletCurrentCount[2]);
	}

	[Fact]
	public void ArmourAbsorbsWhatItHasLeftAndHpTakesTheRest()
	{
		new GameRun();
		PlayerInfo p = ConstInstance.getPlayerInfo();
		p.EquipmentIndex[3] = 0;
		p.resetGameInfo(100, 20);
		// With 20 armour, 50 damage empties the armour and hp takes the other 30, so 100 - 30 =
		// 70; with 19.9 armour hp takes 30.1 and is left at 69.9.
		Assert.True(p.applyDamage(50));
		Assert.Equal(0f, p.defent);
		Assert.Equal(70f, p.hp, 3);
		p.resetGameInfo(100, 19.9f);
		p.applyDamage(50);
		Assert.Equal(0f, p.defent);
		Assert.Equal(69.9f, p.hp, 3);
		p.resetGameInfo(100, 0);
		Assert.False(p.applyDamage(99.6f));
		// totalHurt records the whole 99.6 even with no armour.
		Assert.Equal(99.6f, p.totalHurt, 3);
	}
}
