using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's global state: the build's settings, the level and store tables, the player, the options
/// and the save file. storeData stages a section of the save and writeFile writes every staged section
/// to one text file; the file is read when the class is first used, so a new run goes on where the
/// last one saved.
/// </summary>
[Serializable]
public class ConstInstance
{
	//############# Build settings: the en_US international Android build.
	public static Local buildLocal = Local.en_US;
	public static OperatorChannel operatorChannel = OperatorChannel.AndroidMarket;
	public static bool useAdMob = true;
	public static bool useAdwo;
	public static bool useUmeng;
	public static bool useUmengExchange;
	public static bool useDianJinOfferBanner;
	public static bool useDianJinOfferWall;
	public static bool useYijifenOfferWall;
	public static bool useTapJoy = true;
	public static bool useAppBrain = true;
	public static bool useSMAAD;
	public static bool useAndroidIAB = true;
	public static bool isXperiaPlayPaid;
	public static bool showAdMobDebug;
	public static bool unDeadMode;
	public static bool isNoRatingReward;

	//############# Run state.
	public static bool isPlaytomicInit;
	public static bool isFadeLoadingLevel;
	// False until the main menu has been shown once.
	public static bool isFirstInGame;
	public static bool isShowingAppBrain;
	public static int mainMenuSelectIndex;
	public static bool openStorefromGame;
	public static string beforeSceneName = "";

	//############# Levels.
	public static int MAX_LEVEL = 2;
	public static int MAX_SUBLEVEL = 3;
	public static GameMode gameMode = GameMode.Campaign;
	public static int[] mainLevelSelectIndex = new int[3];
	public static int subLevelSelectIndex;
	// [game mode][chapter]: the scene of each chapter.
	public static string[][] mainLevelName = new string[][] {
		new string[] { "Stage01", "Stage02" },
		new string[] { "Survival01" },
		new string[] { "MiniGame01" }
	};
	public static string teachingLevelName = "Teaching";
	// [game mode][chapter]: 1 unlocked, 0 locked.
	public static int[][] MainLevelData = new int[][] { new int[] { 1, 0 }, new int[] { 1 }, new int[] { 1 } };
	// [game mode][chapter][sub-level]: { 1 unlocked / 0 locked, stars (waves reached in survival, the
	// best shoot-down count in the mini game) }.
	public static int[][][][] SubLevelData = new int[][][][] {
		new int[][][] { SubLevels(MAX_SUBLEVEL), SubLevels(MAX_SUBLEVEL) },
		new int[][][] { SubLevels(1) },
		new int[][][] { SubLevels(1) }
	};

	//############# The player and the store.
	public static PlayerInfo playerInfo = new PlayerInfo();
	// [tab][item]: { unused, 0 not bought / 1 bought / 2 equipped, count (reserve ammo, grenades, armour) }.
	public static int[][][] StoreItemData = DefaultStoreItemData();
	// [tab][item]: 0 nothing, 1 NEW mark, 2 seen.
	public static int[][] GunRemindData = DefaultGunRemindData();
	public static int hasTeaching;
	public static int hasRatingBonus;
	public static long initProduct;
	public static int purchaseProductData;

	//############# The OpenFeint service (sign-in and dashboard).
	public static OpenFeintFacade openFeint = new OpenFeintFacade();

	//############# The Xperia Play's keypad: handed out only while the device is connected.
	public static XperiaPlayInput xPlayInput;
	static XperiaPlayUI xPlayUI = new XperiaPlayUI();

	//############# Records kept in the Achievement section.
	public static int bestGunComboKill;
	public static int bestBombComboKill;
	public static int bestFlashedComboKill;
	public static int totalHeadShotKill;

	//############# Options kept in the GameSettings section.
	public static Game_Control controlMode = Game_Control.Touch;
	// 1 to 10.
	public static int controlSensitivity = 5;
	// 0 off, 1 to 3.
	public static int shakeLevel = 0;
	public static float soundVolume = 1f;
	public static float musicVolume = 1f;
	public static Effect_Level effectLevel = Effect_Level.Normal;

	static string[] loadingTips = new string[] {
		"Shoot an item to pick it up: medic kits heal, ammo boxes refill your primary gun.",
		"A head shot kills most enemies at once.",
		"A flash bang stuns the enemies around it for a few seconds.",
		"The pistol never runs out of ammunition.",
		"Repair your armour in the store between levels.",
		"Shoot the red barrels: their blast hurts every enemy around them."
	};

	static ConstInstance instance = new ConstInstance();
	static Dictionary<string, string> savedSections = new Dictionary<string, string>();

	static ConstInstance()
	{
		readFile();
	}

	public static ConstInstance getInstance()
	{
		return instance;
	}

	static int[][] SubLevels(int count)
	{
		int[][] subs = new int[count][];
		for (int i = 0; i < count; i++) subs[i] = new int[] { i == 0 ? 1 : 0, 0 };
		return subs;
	}

	// The first item of each weapon tab is owned and equipped with its bonus count; no armour.
	static int[][][] DefaultStoreItemData()
	{
		int[][][] data = new int[4][][];
		for (int tab = 0; tab < 4; tab++)
		{
			data[tab] = new int[LevelData.ItemFullData[tab].Length][];
			for (int i = 0; i < data[tab].Length; i++)
			{
				bool owned = i == 0 && tab < 3;
				data[tab][i] = new int[] { 0, owned ? 2 : 0, owned ? int.Parse(LevelData.ItemFullData[tab][i][LevelData.ITEM_SUBITEM_BONUS]) : 0 };
			}
		}
		return data;
	}

	static int[][] DefaultGunRemindData()
	{
		int[][] data = new int[4][];
		for (int tab = 0; tab < 4; tab++) data[tab] = new int[LevelData.ItemFullData[tab].Length];
		return data;
	}

	public static XperiaPlayInput GetXPlayInputObject()
	{
		if (!XperiaPlayInput.IsXperiaPlayDeviceConnect()) return null;
		if (xPlayInput == null)
		{
			if (XperiaPlayInput.instance == null)
			{
				GameObject device = new GameObject("XperiaPlayInput");
				UnityEngine.Object.DontDestroyOnLoad(device);
				XperiaPlayInput.instance = device.AddComponent<XperiaPlayInput>();
			}
			xPlayInput = XperiaPlayInput.instance;
		}
		return xPlayInput;
	}

	public static XperiaPlayUI GetXPlayUIObject()
	{
		return XperiaPlayInput.IsXperiaPlayDeviceConnect() ? xPlayUI : null;
	}

	//############# Levels.
	public static bool VersionLevelCheck(int chapter)
	{
		// This build holds every chapter.
		return true;
	}

	public static int CheckTotalStar()
	{
		int total = 0;
		foreach (int[][] chapter in SubLevelData[(int)GameMode.Campaign])
			foreach (int[] sub in chapter) total += sub[1];
		return total;
	}

	public static string getCurrentLevelString()
	{
		return levelString(mainLevelSelectIndex[(int)gameMode], subLevelSelectIndex);
	}

	public static string getNextLevelString()
	{
		int[] next = getNextLevel();
		return levelString(next[0], next[1]);
	}

	static string levelString(int main, int sub)
	{
		return (main + 1) + "-" + (sub + 1);
	}

	/// <summary>
	/// { chapter, sub-level } of the level after this one: the next sub-level, then the first of the next
	/// chapter; the last level, and the other modes, stay where they are.
	/// </summary>
	public static int[] getNextLevel()
	{
		int main = mainLevelSelectIndex[(int)gameMode];
		int sub = subLevelSelectIndex;
		if (gameMode == GameMode.Campaign)
		{
			if (sub + 1 < SubLevelData[(int)gameMode][main].Length) sub++;
			else if (main + 1 < MainLevelData[(int)gameMode].Length) { main++; sub = 0; }
		}
		return new int[] { main, sub };
	}

	public static void setLevelIndex(int[] level)
	{
		mainLevelSelectIndex[(int)gameMode] = level[0];
		subLevelSelectIndex = level[1];
	}

	//############# The player.
	public static PlayerInfo getPlayerInfo()
	{
		return playerInfo;
	}

	public static int getPlayerMoney()
	{
		return playerInfo.money;
	}

	// Both add: callers pass -cost for a purchase, a reward, or 0 to refresh.
	public static void setPlayerMoney(int money)
	{
		playerInfo.updatePlayerMoney(money);
	}

	// A reward, staged at once: its caller writes the file next.
	public static void updatePlayerMoney(int money)
	{
		playerInfo.updatePlayerMoney(money);
		storeData(StoreDataType.PlayerInfo, true);
	}

	public static int getEquipmentIndex(int tab)
	{
		return playerInfo.EquipmentIndex[tab];
	}

	public static bool[] getGunRemindState()
	{
		bool[] state = new bool[GunRemindData.Length];
		for (int tab = 0; tab < GunRemindData.Length; tab++)
			foreach (int remind in GunRemindData[tab]) if (remind == 1) state[tab] = true;
		return state;
	}

	public static void setGunRemindData(int tab, int item, int remind)
	{
		GunRemindData[tab][item] = remind;
	}

	// Marks NEW every item not bought yet that the player can now afford and has not been shown.
	public static void setAllNewGunRemindData()
	{
		for (int tab = 0; tab < GunRemindData.Length; tab++)
			for (int i = 0; i < GunRemindData[tab].Length; i++)
				if (GunRemindData[tab][i] == 0 && StoreItemData[tab][i][1] == 0
					&& int.Parse(LevelData.ItemFullData[tab][i][LevelData.ITEM_COST]) <= getPlayerMoney())
					GunRemindData[tab][i] = 1;
	}

	public static Texture2D getWeaponNoramlAim(int slot)
	{
		return (Texture2D)Resources.Load("GUI/Aim/" + LevelData.ItemFullData[slot][getEquipmentIndex(slot)][LevelData.ITEM_AIM_TEXTURE], typeof(Texture2D));
	}

	public static Texture2D getWeaponSniperAim(int slot)
	{
		return (Texture2D)Resources.Load("GUI/Aim/" + LevelData.ItemFullData[slot][getEquipmentIndex(slot)][LevelData.ITEM_AIM_TEXTURE] + "_sniper", typeof(Texture2D));
	}

	public static string getLoadingTip()
	{
		return loadingTips[UnityEngine.Random.Range(0, loadingTips.Length)];
	}

	public static Texture2D getLoadingTipTexture()
	{
		return (Texture2D)Resources.Load("GUI/tip_" + buildLocal + "_" + UnityEngine.Random.Range(0, loadingTips.Length), typeof(Texture2D));
	}

	//############# Kill records: the level's in PlayerInfo, the best ever in the Achievement section.
	public static void updateGunComboKill(int kills)
	{
		playerInfo.bestGunKillCombo = Mathf.Max(playerInfo.bestGunKillCombo, kills);
		bestGunComboKill = Mathf.Max(bestGunComboKill, kills);
		storeData(StoreDataType.Achievement, true);
	}

	public static void updateBombComboKill(int kills)
	{
		playerInfo.bestBombKillCombo = Mathf.Max(playerInfo.bestBombKillCombo, kills);
		bestBombComboKill = Mathf.Max(bestBombComboKill, kills);
		storeData(StoreDataType.Achievement, true);
	}

	public static void updateHeadShotKill()
	{
		playerInfo.headShotKill++;
		totalHeadShotKill++;
		storeData(StoreDataType.Achievement, true);
	}

	// A flash is over (or a new one starts): its kills make one combo.
	public static void refreshFlashedComboKill()
	{
		playerInfo.bestFlashedKillCombo = Mathf.Max(playerInfo.bestFlashedKillCombo, playerInfo.currentFlashedKillCombo);
		bestFlashedComboKill = Mathf.Max(bestFlashedComboKill, playerInfo.currentFlashedKillCombo);
		playerInfo.currentFlashedKillCombo = 0;
		storeData(StoreDataType.Achievement, true);
	}

	//############# Options.
	public static Game_Control getControlMode() { return controlMode; }
	public static int getControlSensitivity() { return controlSensitivity; }
	public static int getShakeLevel() { return shakeLevel; }
	public static Effect_Level getEffectLevel() { return effectLevel; }

	//############# The save file.
	public static string saveFilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "save.txt"); }
	}

	/// <summary>
	/// Stages a section of the save with the current values; writeFile writes it.
	/// </summary>
	public static void storeData(StoreDataType section, bool isChanged)
	{
		if (!isChanged) return;
		savedSections[section.ToString()] = sectionText(section);
	}

	public static void writeFile()
	{
		savedSections[StoreDataType.DataHeader.ToString()] = sectionText(StoreDataType.DataHeader);
		List<string> lines = new List<string>();
		foreach (StoreDataType section in Enum.GetValues(typeof(StoreDataType)))
		{
			string text;
			if (savedSections.TryGetValue(section.ToString(), out text)) lines.Add(section + "=" + text);
		}
		File.WriteAllLines(saveFilePath, lines.ToArray());
	}

	static void readFile()
	{
		savedSections = new Dictionary<string, string>();
		if (!File.Exists(saveFilePath)) return;
		foreach (string line in File.ReadAllLines(saveFilePath))
		{
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			string name = line.Substring(0, eq);
			StoreDataType section;
			if (!Enum.TryParse(name, out section)) continue;
			savedSections[name] = line.Substring(eq + 1);
			readSection(section, line.Substring(eq + 1).Split(';'));
		}
	}

	static string sectionText(StoreDataType section)
	{
		switch (section)
		{
			case StoreDataType.DataHeader: return "1";
			case StoreDataType.StageStatus: return join(MainLevelData);
			case StoreDataType.LevleStatus: return join(SubLevelData);
			case StoreDataType.GameSettings:
				return string.Join(";", new string[] { "" + (int)controlMode, "" + controlSensitivity, "" + shakeLevel,
					soundVolume.ToString(CultureInfo.InvariantCulture), musicVolume.ToString(CultureInfo.InvariantCulture), "" + (int)effectLevel });
			case StoreDataType.PlayerInfo: return playerInfo.money + ";" + playerInfo.showHelpCnt;
			case StoreDataType.Equipments: return join(StoreItemData) + ";" + join(playerInfo.EquipmentIndex);
			case StoreDataType.Achievement: return bestGunComboKill + ";" + bestBombComboKill + ";" + bestFlashedComboKill + ";" + totalHeadShotKill;
			case StoreDataType.Product: return initProduct + ";" + purchaseProductData;
			case StoreDataType.Rating: return "" + hasRatingBonus;
			case StoreDataType.GunRemind: return join(GunRemindData);
			case StoreDataType.Teaching: return "" + hasTeaching;
		}
		return "";
	}

	static void readSection(StoreDataType section, string[] v)
	{
		switch (section)
		{
			case StoreDataType.StageStatus: fill(MainLevelData, v[0]); break;
			case StoreDataType.LevleStatus: fill(SubLevelData, v[0]); break;
			case StoreDataType.GameSettings:
				controlMode = (Game_Control)int.Parse(v[0]);
				controlSensitivity = int.Parse(v[1]);
				shakeLevel = int.Parse(v[2]);
				soundVolume = float.Parse(v[3], CultureInfo.InvariantCulture);
				musicVolume = float.Parse(v[4], CultureInfo.InvariantCulture);
				effectLevel = (Effect_Level)int.Parse(v[5]);
				break;
			case StoreDataType.PlayerInfo:
				playerInfo.money = int.Parse(v[0]);
				playerInfo.showHelpCnt = int.Parse(v[1]);
				break;
			case StoreDataType.Equipments:
				fill(StoreItemData, v[0]);
				fill(playerInfo.EquipmentIndex, v[1]);
				break;
			case StoreDataType.Achievement:
				bestGunComboKill = int.Parse(v[0]);
				bestBombComboKill = int.Parse(v[1]);
				bestFlashedComboKill = int.Parse(v[2]);
				totalHeadShotKill = int.Parse(v[3]);
				break;
			case StoreDataType.Product:
				initProduct = long.Parse(v[0]);
				purchaseProductData = int.Parse(v[1]);
				break;
			case StoreDataType.Rating: hasRatingBonus = int.Parse(v[0]); break;
			case StoreDataType.GunRemind: fill(GunRemindData, v[0]); break;
			case StoreDataType.Teaching: hasTeaching = int.Parse(v[0]); break;
		}
	}

	// Nested int tables are written flat, in order, and read back into tables of the same shape.
	static string join(System.Array table)
	{
		List<string> values = new List<string>();
		flatten(table, values);
		return string.Join(",", values.ToArray());
	}

	static void flatten(System.Array table, List<string> values)
	{
		foreach (object o in table)
		{
			if (o is System.Array) flatten((System.Array)o, values);
			else values.Add(Convert.ToString(o, CultureInfo.InvariantCulture));
		}
	}

	static void fill(System.Array table, string text)
	{
		string[] values = text.Split(',');
		int pos = 0;
		fill(table, values, ref pos);
	}

	static void fill(System.Array table, string[] values, ref int pos)
	{
		for (int i = 0; i < table.Length; i++)
		{
			object o = table.GetValue(i);
			if (o is System.Array) fill((System.Array)o, values, ref pos);
			else if (pos < values.Length) table.SetValue(int.Parse(values[pos++]), i);
		}
	}
}
