using System;
using UnityEngine;

/// <summary>
/// The game's data tables: the store's items and the weapons' data, the levels and their waves, the
/// enemies, the stage texts, the drops and the timing constants.
/// </summary>
public partial class LevelData : MonoBehaviour
{
	// Unit types.
	public static int ENEMY_UNIT_FLY;
	public static int ENEMY_UNIT_BOSS;
	public static int ENEMY_UNIT_ITEMDROP;

	// Fields of an enemy row (index 5 is the EnemyKind that waypoints match).
	public static int ENEMY_DATA_MODEL_ID;
	public static int ENEMY_DATA_UNIT_TYPE;
	public static int ENEMY_DATA_AI_TYPE;
	public static int ENEMY_DATA_AI_DATA;
	public static int ENEMY_DATA_FLASHED_ENABLED;
	public static int ENEMY_DATA_FLASHED_TIME_MIN;
	public static int ENEMY_DATA_FLASHED_TIME_REDUCTION;

	// Fields of an item row: texts, texture names (under "GUI/"), and numbers written as plain digits.
	public static int ITEM_ITEM_NAME;
	public static int ITEM_CARD_TEXTURE;
	public static int ITEM_MINI_TEXTURE;
	public static int ITEM_SUBITEM_TEXTURE;
	public static int ITEM_AIM_TEXTURE;
	public static int ITEM_COST;
	public static int ITEM_DAMAGE;
	public static int ITEM_FIRERATE;
	public static int ITEM_ACCURACY;
	public static int ITEM_SUBITEM_TEXT1;
	public static int ITEM_SUBITEM_TEXT2;
	public static int ITEM_SUBITEM_LIMIT;
	public static int ITEM_SUBITEM_COST;
	public static int ITEM_SUBITEM_BUYCOUNT;
	public static int ITEM_SUBITEM_BONUS;
	public static int ITEM_SUBITEM_SUPPLY;
	public static int ITEM_SUBITEM_BLOCK;

	/// <summary>
	/// [tab][item][field]: tab 0 primary guns, 1 pistols, 2 grenades, 3 armour.
	/// </summary>
	public static string[][][] ItemFullData;

	/// <summary>
	/// [slot][item][field] for the weapon tabs: 0 magazine, 1 shoot mode (0 single, 1 automatic, 2 scope,
	/// 4 automatic scope, 3 and 5-99 pellets, 100 rocket, 101 automatic projectile), 2 shoot time,
	/// 3 accuracy deviation, 4 recoil, 5 power, 6 power reduction, 7 reload time, 8 recovery unit,
	/// 9 recovery time, 10 hit-fly power.
	/// </summary>
	public static float[][][] Weapons_Data_List;

	/// <summary>
	/// The enemies' AI data sets (ENEMY_AI_*_DATA_1), by set: the AI's numbers laid out by its class's
	/// ITEM_ID_* indices, its wait actions { action, fade, hold } and its attack actions { action, fade,
	/// hold, fire time, weapon kind, direct damage }; actions are AIAnimation_Forward's.
	/// </summary>
	public static float[][] AI_Data_List;
	public static float[][][] AI_Wait_Action_List;
	public static float[][][] AI_Attack_Action_List;

	public static string[] Enemy_Model_Prefab;
	public static string[] Enemy_AI_Type_Name;
	public static string[] Drop_Item_Prefab;
	public static int[][] DropItemWeight;

	public static string[][] Stage_Name;
	public static string[][] Stage_Name_Texture;
	public static string[][][] Stage_Description;
	public static string[][][] Stage_Description_Texture;

	public static float BIG_HEAD_TIME;
	public static float SLOW_MOTION_TIME;
	public static float SLOW_MOTION_NUMBER;
	public static int START_WAVE_ITEMDROP;
	public static int START_WAVE_BOSS;
	public static float Grenade_Damage_Min;

	static LevelData()
	{
		ENEMY_UNIT_ARMY = 0;
		ENEMY_UNIT_FLY = 1;
		ENEMY_UNIT_BOSS = 2;
		ENEMY_UNIT_ITEMDROP = 3;

		ENEMY_DATA_MODEL_ID = 0;
		ENEMY_DATA_UNIT_TYPE = 1;
		ENEMY_DATA_AI_TYPE = 2;
		ENEMY_DATA_AI_DATA = 3;
		ENEMY_DATA_WEIGHT = 4;
		ENEMY_DATA_FLASHED_ENABLED = 6;
		ENEMY_DATA_FLASHED_TIME_MIN = 7;
		ENEMY_DATA_FLASHED_TIME_REDUCTION = 8;

		// Index of each AI in Enemy_AI_Type_Name, and of each AI's data set.
		Enemy_AI_Type_Name = new string[] { "EnemyAI_Forward", "EnemyAI_UP", "EnemyAI_Zombie", "EnemyAI_Fly", "EnemyAI_Pathing", "EnemyAI_Boss" };
		ENEMY_AI_FORWARD = 0;
		ENEMY_AI_FORWARD_DATA_1 = 0;
		ENEMY_AI_UP_DATA_1 = 1;
		ENEMY_AI_ZOMBIE_DATA_1 = 2;
		ENEMY_AI_FLY_DATA_1 = 3;
		ENEMY_AI_PATHING_CAMERA_1 = 4;
		ENEMY_AI_BOSS_DATA_M67 = 5;

		ITEM_ITEM_NAME = 0;
		ITEM_CARD_TEXTURE = 1;
		ITEM_LARGE_TEXTURE = 2;
		ITEM_MINI_TEXTURE = 3;
		ITEM_SUBITEM_TEXTURE = 4;
		ITEM_AIM_TEXTURE = 5;
		ITEM_COST = 6;
		ITEM_DAMAGE = 7;
		ITEM_FIRERATE = 8;
		ITEM_ACCURACY = 9;
		ITEM_SUBITEM_TEXT1 = 10;
		ITEM_SUBITEM_TEXT2 = 11;
		ITEM_SUBITEM_LIMIT = 12;
		ITEM_SUBITEM_COST = 13;
		ITEM_SUBITEM_BUYCOUNT = 14;
		ITEM_SUBITEM_BONUS = 15;
		ITEM_SUBITEM_SUPPLY = 16;
		ITEM_SUBITEM_BLOCK = 17;

		// name, texture, cost, damage, fire rate, accuracy, limit, refill cost, refill count, bonus, supply, block
		ItemFullData = new string[][][] {
			new string[][] {
				Item("M4A1", "m4a1", 0, 4, 5, 4, 240, 100, 60, 120, 60, 0),
				Item("AK47", "ak47", 1500, 5, 4, 3, 240, 120, 60, 120, 60, 0),
				Item("MP5", "mp5", 1200, 3, 6, 4, 300, 80, 60, 150, 60, 0),
				Item("Remington 870", "remington", 2000, 6, 2, 2, 64, 120, 16, 32, 16, 0),
				Item("AWP", "awp", 3000, 7, 1, 7, 40, 150, 10, 20, 10, 0),
				Item("SIG 550", "sig550", 3500, 5, 4, 6, 120, 150, 30, 60, 30, 0),
				Item("M32 MGL", "m32", 4000, 7, 2, 3, 24, 300, 6, 12, 6, 0),
				Item("FAMAS", "famas", 1800, 4, 6, 4, 240, 100, 60, 120, 60, 0),
				Item("AUG", "aug", 2200, 5, 5, 5, 240, 120, 60, 120, 60, 0),
				Item("P90", "p90", 1600, 3, 7, 3, 300, 90, 100, 150, 100, 0),
				Item("M249", "m249", 4500, 5, 7, 2, 400, 200, 100, 200, 100, 0),
				Item("SPAS-12", "spas12", 2600, 6, 3, 2, 64, 140, 16, 32, 16, 0),
				Item("Dragunov", "dragunov", 3800, 6, 2, 6, 60, 160, 20, 30, 20, 0),
				Item("Barrett M82", "m82", 5000, 7, 1, 7, 30, 200, 10, 15, 10, 0),
				Item("MG36", "mg36", 4200, 5, 6, 3, 300, 180, 100, 150, 100, 0),
				Item("M134", "m134", 6000, 6, 7, 1, 600, 300, 200, 300, 200, 0)
			},
			new string[][] {
				Item("Glock", "glock", 0, 2, 3, 4, 999, 0, 0, 999, 0, 0),
				Item("Desert Eagle", "deagle", 1000, 4, 2, 5, 999, 0, 0, 999, 0, 0)
			},
			new string[][] {
				Item("Grenade", "grenade", 0, 7, 1, 3, 10, 150, 3, 3, 2, 0),
				Item("Flash Bang", "flash", 500, 1, 1, 3, 10, 100, 3, 3, 2, 0),
				Item("M203", "m203", 2500, 6, 2, 4, 12, 250, 4, 4, 2, 0)
			},
			new string[][] {
				Item("Vest", "vest", 800, 0, 0, 40, 100, 300, 100, 100, 0, 40),
				Item("Heavy Vest", "heavyvest", 2400, 0, 0, 60, 200, 600, 200, 200, 0, 60)
			}
		};

		// magazine, mode, shoot time, deviation, recoil, power, reduction, reload, recovery unit, recovery time, hit-fly
		Weapons_Data_List = new float[][][] {
			new float[][] {
				new float[] { 30, 1, 0.1f, 6, 4, 40, 20, 1.5f, 2, 0.1f, 1 },
				new float[] { 30, 1, 0.12f, 8, 5, 50, 20, 1.6f, 2, 0.1f, 1 },
				new float[] { 30, 1, 0.08f, 6, 3, 30, 25, 1.4f, 2, 0.1f, 1 },
				new float[] { 8, 6, 0.8f, 10, 10, 40, 30, 2.0f, 4, 0.2f, 3 },
				new float[] { 10, 2, 1.2f, 0, 12, 200, 10, 2.2f, 6, 0.3f, 2 },
				new float[] { 20, 4, 0.25f, 2, 6, 90, 15, 2.0f, 3, 0.2f, 1 },
				new float[] { 6, 100, 0.9f, 0, 10, 250, 0, 2.5f, 4, 0.3f, 0 },
				new float[] { 30, 1, 0.09f, 6, 4, 40, 20, 1.5f, 2, 0.1f, 1 },
				new float[] { 30, 1, 0.1f, 5, 4, 48, 18, 1.6f, 2, 0.1f, 1 },
				new float[] { 50, 1, 0.07f, 7, 3, 30, 25, 1.5f, 2, 0.1f, 1 },
				new float[] { 100, 1, 0.08f, 9, 5, 45, 20, 3.0f, 2, 0.1f, 1 },
				new float[] { 8, 8, 0.6f, 10, 10, 40, 30, 2.2f, 4, 0.2f, 3 },
				new float[] { 10, 2, 0.8f, 0, 10, 160, 10, 2.2f, 5, 0.3f, 2 },
				new float[] { 5, 2, 1.5f, 0, 14, 300, 5, 2.8f, 7, 0.4f, 3 },
				new float[] { 100, 1, 0.08f, 7, 4, 50, 20, 3.0f, 2, 0.1f, 1 },
				new float[] { 200, 1, 0.05f, 8, 3, 45, 20, 3.5f, 1, 0.05f, 1 }
			},
			new float[][] {
				new float[] { 12, 0, 0.25f, 5, 5, 30, 30, 1.2f, 3, 0.15f, 1 },
				new float[] { 7, 0, 0.4f, 4, 8, 70, 20, 1.4f, 5, 0.2f, 2 }
			},
			new float[][] {
				new float[] { 1, 0, 1.0f, 0, 0, 300, 0, 0.5f, 0, 0, 0 },
				new float[] { 1, 0, 1.0f, 0, 0, 5, 0, 0.5f, 0, 0, 0 },
				new float[] { 1, 1, 1.0f, 0, 0, 250, 0, 0.8f, 0, 0, 0 }
			}
		};

		// model, unit, AI, AI data, weight, kind (EnemyKind), flashable, flashed time min, flashed time reduction
		Enemy_Level_Data = new int[21][][];
		Enemy((int)EnemyID.E01_RIFLE_STAND_FORWARD_2, (int)Model.M01_RIFLE_STAND, ENEMY_UNIT_ARMY, 0, ENEMY_AI_FORWARD_DATA_1, 1, (int)EnemyKind.FORWARD_All_DISTANCE, 1, 1, 1);
		Enemy((int)EnemyID.E01_RIFLE_STAND_UP_2, (int)Model.M01_RIFLE_STAND, ENEMY_UNIT_ARMY, 1, ENEMY_AI_UP_DATA_1, 1, (int)EnemyKind.UP_All_DISTANCE, 1, 1, 1);
		Enemy((int)EnemyID.E03_KNIFE_ZOMBIE_1, (int)Model.M03_KNIFE, ENEMY_UNIT_ARMY, 2, ENEMY_AI_ZOMBIE_DATA_1, 1, (int)EnemyKind.ZOMBIE, 1, 1, 1);
		Enemy((int)EnemyID.E70_HELICOPTER_NORMAL_FLY_1, (int)Model.M70_HELICOPTER_NORMAL, ENEMY_UNIT_FLY, 3, ENEMY_AI_FLY_DATA_1, 2, (int)EnemyKind.FLY, 0, 0, 0);
		Enemy((int)EnemyID.E91_ANIMAL_DOG, (int)Model.M91_ANIMAL_DOG, ENEMY_UNIT_ITEMDROP, 4, ENEMY_AI_PATHING_CAMERA_1, 1, (int)EnemyKind.ANIMAL_RUN, 1, 1, 1);
		Enemy((int)EnemyID.E13_BOMB_BOSS, (int)Model.M13_BOMB_BOSS, ENEMY_UNIT_BOSS, 5, ENEMY_AI_BOSS_DATA_M67, 3, (int)EnemyKind.BOSS, 1, 1, 1);

		// Forward, UP, Zombie, Fly, Pathing, Boss: the actions are 0 idle, 1 walk, 2 run, 3 attack, 4 reload, 7 hit.
		AI_Data_List = new float[][] {
			new float[] { 0, 1, 2f, 1f, 2f, 2, 1, 2f },
			new float[] { 0, 0, 3f, 0.5f, 2f, 2, 0, 3f },
			new float[] { 0, 1, 1.5f, 1f, 2, 4f, 1.5f },
			new float[] { 0, 0, 1f, 1f, 2f, 2, 2, 0, 1f },
			new float[] { 0, 2, 4f, 1f },
			new float[] { 0, 1, 1.5f, 1f, 3f, 2, 1, 1.5f, 2, 7 }
		};
		float[][] idle = new float[][] { new float[] { 0, 0.3f, 0, 0, 0 } };
		AI_Wait_Action_List = new float[][][] { idle, idle, idle, idle, idle, idle };
		float[][] shootAndReload = new float[][] { new float[] { 3, 0.2f, 0, 0.3f, 0, 1 }, new float[] { 4, 0.2f, 0, 0, 0, 0 } };
		float[][] shoot = new float[][] { new float[] { 3, 0.2f, 0, 0.3f, 0, 1 } };
		AI_Attack_Action_List = new float[][][] {
			shootAndReload, shoot, shoot, shoot, new float[0][],
			new float[][] { new float[] { 3, 0.2f, 0, 0.5f, 2, 1 }, new float[] { 4, 0.2f, 0, 0, 2, 0 } }
		};

		// A level row: waves, models per wave, wave weight limit, spawn delay, type count, then for each
		// type: enemy ID, count, per-wave cap (0 none), HP, damage, score, money. Each chapter has its
		// sub-levels' rows and then the survival row, which lists every enemy of the chapter.
		int forward = (int)EnemyID.E01_RIFLE_STAND_FORWARD_2, up = (int)EnemyID.E01_RIFLE_STAND_UP_2, zombie = (int)EnemyID.E03_KNIFE_ZOMBIE_1;
		int fly = (int)EnemyID.E70_HELICOPTER_NORMAL_FLY_1, dog = (int)EnemyID.E91_ANIMAL_DOG, boss = (int)EnemyID.E13_BOMB_BOSS;
		Level_Data = new object[][][] {
			new object[][] {
				new object[] { 2, 2, 4, 2, 2, forward, 3, 0, 100, 4, 100, 30, up, 2, 0, 100, 4, 120, 40 },
				new object[] { 3, 3, 5, 3, 3, forward, 4, 0, 100, 4, 100, 30, zombie, 3, 0, 120, 6, 150, 40, dog, 1, 1, 50, 0, 50, 0 },
				new object[] { 3, 3, 6, 3, 3, forward, 3, 0, 100, 5, 100, 30, fly, 2, 1, 300, 6, 300, 100, boss, 1, 1, 1500, 10, 1000, 500 },
				new object[] { 3, 4, 8, 3, 6, forward, 4, 0, 100, 5, 100, 30, up, 2, 0, 100, 5, 120, 40, zombie, 2, 0, 120, 6, 150, 40, fly, 1, 1, 300, 6, 300, 100, dog, 1, 1, 50, 0, 50, 0, boss, 1, 1, 1500, 10, 1000, 500 }
			},
			new object[][] {
				new object[] { 2, 2, 4, 2, 2, forward, 3, 0, 150, 6, 150, 40, zombie, 2, 0, 180, 8, 180, 50 },
				new object[] { 3, 3, 5, 3, 3, up, 3, 0, 150, 6, 150, 50, fly, 2, 1, 400, 8, 350, 120, dog, 1, 1, 60, 0, 60, 0 },
				new object[] { 3, 3, 6, 3, 3, forward, 3, 0, 150, 7, 150, 40, zombie, 3, 0, 180, 8, 180, 50, boss, 1, 1, 2000, 12, 1500, 800 },
				new object[] { 3, 4, 8, 3, 6, forward, 4, 0, 150, 7, 150, 40, up, 2, 0, 150, 7, 150, 50, zombie, 2, 0, 180, 8, 180, 50, fly, 1, 1, 400, 8, 350, 120, dog, 1, 1, 60, 0, 60, 0, boss, 1, 1, 2000, 12, 1500, 800 }
			}
		};

		Enemy_Model_Prefab = Enum.GetNames(typeof(Model));
		Drop_Item_Prefab = new string[] { "Medic", "Ammo", "Grenade", "Scope", "SlowMotion", "Cash", "Gold" };
		// [game mode][DropItem]: an item-drop enemy's pool (Medic..SlowMotion), and the money a kill may drop (Cash, Gold)
		DropItemWeight = new int[][] {
			new int[] { 30, 25, 20, 15, 10, 3, 1 },
			new int[] { 35, 30, 20, 10, 5, 3, 1 },
			new int[] { 0, 0, 0, 50, 50, 0, 0 }
		};

		// [game mode][chapter]; descriptions are [unlocked text, locked text].
		Stage_Name = new string[][] {
			new string[] { "Harbour", "Old Town" },
			new string[] { "Last Stand" },
			new string[] { "Target Range" }
		};
		Stage_Name_Texture = new string[][] {
			new string[] { "GUI/stage_name_01", "GUI/stage_name_02" },
			new string[] { "GUI/stage_name_S01" },
			new string[] { "GUI/stage_name_M01" }
		};
		Stage_Description = new string[][][] {
			new string[][] {
				new string[] { "Clear the harbour of the gang and its boss before the ship leaves.", "Clear the previous stage to unlock it." },
				new string[] { "The gang has fallen back into the old town. Hunt them down street by street.", "Clear the harbour to unlock it." }
			},
			new string[][] {
				new string[] { "Wave after wave comes at you. Hold out as long as you can.", "Locked." }
			},
			new string[][] {
				new string[] { "Shoot down everything that flies before too many get away.", "Locked." }
			}
		};
		Stage_Description_Texture = new string[][][] {
			new string[][] { new string[] { "GUI/stage_info_01", "GUI/stage_info_01l" }, new string[] { "GUI/stage_info_02", "GUI/stage_info_02l" } },
			new string[][] { new string[] { "GUI/stage_info_S01", "GUI/stage_info_S01l" } },
			new string[][] { new string[] { "GUI/stage_info_M01", "GUI/stage_info_M01l" } }
		};

		BIG_HEAD_TIME = 10f;
		SLOW_MOTION_TIME = 5f;
		SLOW_MOTION_NUMBER = 0.5f;
		START_WAVE_ITEMDROP = 30;
		START_WAVE_BOSS = 60;
		Grenade_Damage_Min = 10f;
	}

	// One store row; texture names follow the item's base name.
	static string[] Item(string name, string tex, int cost, int damage, int fireRate, int accuracy, int limit, int subCost, int buyCount, int bonus, int supply, int block)
	{
		return new string[] {
			name, "card_" + tex, "large_" + tex, "mini_" + tex, "ammo_" + tex, "aim_" + tex,
			"" + cost, "" + damage, "" + fireRate, "" + accuracy,
			block > 0 ? "Blocks " + block + "% of the damage." : "Ammunition for the " + name + ".",
			block > 0 ? "Repair the armour to full." : "Buy " + buyCount + " at a time.",
			"" + limit, "" + subCost, "" + buyCount, "" + bonus, "" + supply, "" + block
		};
	}

	// Puts an enemy row at its ID's place: [ID / 100][ID % 100].
	static void Enemy(int id, params int[] row)
	{
		int family = id / 100, index = id % 100;
		int[][] rows = Enemy_Level_Data[family] ?? new int[0][];
		if (rows.Length <= index) Array.Resize(ref rows, index + 1);
		rows[index] = row;
		Enemy_Level_Data[family] = rows;
	}
}
