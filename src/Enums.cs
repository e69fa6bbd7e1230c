/*
 * Declares the enumerations shared across the game: game modes and controls, enemy kinds and IDs,
 * model names, per-screen UI button indexes, sound lists, option settings, store-data records and
 * tutorial steps. Many UI enums pack several independent button groups into one type, each group
 * restarting at zero. Distinct names can therefore share a number, and the enum alone cannot tell
 * which group a value belongs to. Several enums end with a Max member equal to the count of the
 * members before it, such as RANGE_KIND.MAX at 2 and TeachingStepKind.Max at 19.
 */
using UnityEngine;
public enum GameMode
{
    Campaign,
    Survival,
    Minigame
}
public enum Game_Control
{
	Relative,
	Touch
}

/// <summary>
/// Values are grouped by hundreds. The forward kinds run 0 to 7, and the up kinds continue from
/// 100, so UP_SHORT_MIDDLE is 101 and UP_RPG7 is 104. Each later kind takes its own hundred, except
/// ANIMAL_FLY, which is 401 next to ANIMAL_RUN at 400.
/// </summary>
public enum EnemyKind 
{
	FORWARD_All_DISTANCE,
	FORWARD_SHORT_MIDDLE,
	FORWARD_MIDDLE_LONG,
	FORWARD_GRENADE,
	FORWARD_RPG7,
	FORWARD_All_DISTANCE_KNEEL,
	FORWARD_SHORT_MIDDLE_KNEEL,
	FORWARD_MIDDLE_LONG_KNEEL,
	UP_All_DISTANCE = 100,
	UP_SHORT_MIDDLE,
	UP_MIDDLE_LONG,
	UP_GRENADE,
	UP_RPG7,
	ZOMBIE = 200,
	HOSTAGE = 300,
	ANIMAL_RUN = 400,
	ANIMAL_FLY = 401,
	FLY = 500,
	BOSS = 600,
	BOMB_BOSS = 700
}
public enum RANGE_KIND {
	FAILURE,
	SUCCESS,
	MAX
}
public enum localTexturesID
{
	Hurt,
	Accuracy,
	Kill,
	TotalScore,
	CashBonus,
	BestScore,
	StageName,
	HiWave
}

public enum smallLocalTexturesID
{
	Point,
	Accuracy,
	HIWave,
	TotalScore,
	CashBonus,
	BestScore,
	StageName
}
/// <summary>
/// Two button groups share this type. TryAgain, Store and BuyBullet are 0 to 2, then Quit restarts
/// at 0 and Play is 1. So Quit equals TryAgain and Play equals Store, and ToString on such a value
/// may return either name.
/// </summary>
public enum GRH_UI {
	TryAgain,	
	Store,
	BuyBullet,
	Quit = 0,
	Play
}
/// <summary>
/// Numbered member for member like GRH_UI, and SGRH2_UI below matches it as well.
/// </summary>
public enum SGRH_UI {
	TryAgain,	
	Store,
	BuyBullet,
	Quit = 0,
	Play
}
public enum SGRH2_UI {
	TryAgain,	
	Store,
	BuyBullet,
	Quit = 0,
	Play
}
public enum SGRH_KIND {
	FunctionButton,
	SystemButton
}
public enum SGRH2_KIND {
	FunctionButton,
	SystemButton
}
/// <summary>
/// Four groups each restart at zero: the modes are 0 to 2, MainLevel1 to MainLevel10 are 0 to 9,
/// SubLevel1 to SubLevel10 are 0 to 9, and Quit and Store are 0 and 1. For example, Survival,
/// MainLevel3 and SubLevel3 all equal 2.
/// </summary>
public enum GLS_UI
{
	Campaign,
	MiniGame,
	Survival,

	MainLevel1 = 0,
	MainLevel2,
	MainLevel3,
	MainLevel4,
	MainLevel5,
	MainLevel6,
	MainLevel7,
	MainLevel8,
	MainLevel9,
	MainLevel10,
	
	SubLevel1 = 0,
	SubLevel2,
	SubLevel3,
	SubLevel4,
	SubLevel5,
	SubLevel6,
	SubLevel7,
	SubLevel8,
	SubLevel9,
	SubLevel10,
	
    Quit = 0,
	Store
}
public enum GSH_UI
{
	PrimaryGun,
	Grenade,
	Equipment,
	Quit = 0,
	Play
}
public enum OTHER_SOUND_LIST
{
  Button,
  Back,
  BuyBullet,
  Error,
  Buy,
  Armor,
  Max
}

/// <summary>
/// All three members are 0, so their values cannot be told apart at run time.
/// </summary>
public enum GHH_UI
{
	DownPage = 0,
	UpPage = 0,
	Quit = 0
}
public enum GWH_UI
{
	Button1,
	Button2,
	Button3,
	Button4,
	Quit = 0
}
public enum GUP_UI
{
	Quit
}
public enum GP_UI
{
	Resume,
	Option,
	Quit
}
public enum SGP_UI
{
	Resume,
	Option,
	Quit
}
public enum SGP2_UI
{
	Resume,
	Option,
	Quit
}

public enum GRP_UI
{
	Cancel,
	OK
}

/// <summary>
/// Only the tab group counts up: PrimaryGun 0, SecondaryGun 1, Grenade 2, Equipment 3. Play,
/// BuyGun, BuyBullet and Quit each stand alone at 0.
/// </summary>
public enum SM_UI
{
	Play = 0,
	BuyGun = 0,
	PrimaryGun = 0,
	SecondaryGun,
	Grenade,
	Equipment,
	BuyBullet = 0,
	Quit = 0
}
public enum SM_KIND
{
	Play,
	BuyGun,
	SelectTab,
	BuyBullet,
	Return
}

public enum GOH_KIND
{
  Page,
	Quit,
	Page1Action,
	Page1Sensitivity,
	Page1Shake,
	Page2Sound,
	Page2Music,
	Page2Effect
}
/// <summary>
/// Each option control has its own zero-based group: the two tabs, Cancel and Accept, the two
/// control pictures, ShakeOff to Shake3 as 0 to 3, and the two effect levels. Sensitivity, SoundV
/// and MusicV stand alone at 0.
/// </summary>
public enum GOH_UI
{
	Control,
	Effect,
	Cancel = 0,
	Accept,
	RelativePic = 0,
	TouchPic,
	Sensitivity = 0,
	ShakeOff = 0,
	Shake1,
	Shake2,
	Shake3,
	SoundV = 0,
	MusicV = 0,
	EffectNormal = 0,
	EffectHigh
}
public enum OptionButton
{
	Tab_Control,
	Tab_Effect,
	Cancel,
	Accept
}
public enum OptionMode
{
	MainPage,
	GamePage,
	SmallGamePage1,
	SmallGamePage2
}
public enum Page1Button
{
	Control_Relative,
	Control_Touch,
	Shake_Off,
	Shake_1,
	Shake_2,
	Shake_3
}
public enum Page2Button
{
	Effect_Normal,
	Effect_High
}
public enum Local {
	en_US,
	ja_JP,
	zh_CN,
zh_TW
}
internal enum GL_SOUND_LIST {
  Button, 
  Back, 
  Max
}
internal enum MH_SOUND_LIST
{
	Button,
	Back,
	Max
}
internal enum MM_SOUND_LIST
{
	Button,
	Back,
	Max
}

public enum HitType
{
	CONCRETE,
	WOOD,
	METAL,
	OLD_METAL,
	GLASS,
	GENERIC,
	FRUIT_WHITE,
	FRUIT_RED,
	FRUIT_YELLOW
}

/// <summary>
/// Each block starts at a multiple of 100 and counts up within it. The hundreds follow the order of
/// the blocks rather than the prefix number: E70 starts at 300, the camera and person block at 400,
/// and E04 at 600.
/// </summary>
public enum EnemyID
{
  E01_BOMB_FORWARD_1 = 0,
  E01_RIFLE_STAND_FORWARD_2 = 1,
  E01_RIFLE_AIM_FORWARD_3 = 2,
  E01_RIFLE_KNEEL_FORWARD_4 = 3,
  E01_RIFLE_ROLL_FORWARD_5 = 4,
  E01_BOMB_UP_1 = 5,
  E01_RIFLE_STAND_UP_2 = 6,
  E01_RIFLE_AIM_UP_3 = 7,
  E01_RIFLE_KNEEL_UP_4 = 8,
  E02_M249_FORWARD_6 = 100,
  E02_M249_KNEEL_FORWARD_7 = 101,
  E02_SNIPER_FORWARD_8 = 102,
  E02_M249_UP_5 = 103,
  E02_SNIPER_UP_6 = 104,
  E03_KNIFE_ZOMBIE_1 = 200,
  E03_KNIFE_ZOMBIE_2 = 201,
  E03_RPG7_FORWARD_9 = 202,
  E03_RPG7_UP_7 = 203,
  E70_HELICOPTER_NORMAL_FLY_1 = 300,
  E70_HELICOPTER_NORMAL_FLY_2 = 301,
  E80_CAMERA = 400,
  M81_OFFICER = 401,
  M82_PAJAMAS = 402,
  E83_CAMERA = 403,
  E84_CAMERA = 404,
  E90_ANIMAL_BIRD_FLY = 500,
  E90_ANIMAL_BIRD_RUN = 501,
  E91_ANIMAL_DOG = 502,
  E92_ANIMAL_DEER = 503,
  E93_ANIMAL_DOG2 = 504,
  E94_ANIMAL_Android = 505,
  E04_AK47_STAND = 600,
  E04_AK47_AIM = 601,
  E04_AK47_KNEEL = 602,
  E04_EAGLE_STAND = 603,
  E04_EAGLE_KNEEL = 604,
  E04_AK47_STAND_UP_2 = 605,
  E04_EAGLE_STAND_UP_2 = 606,
  E05_AWP = 700,
  E05_SHOTGUN = 701,
  E05_AWP_UP_5 = 702,
  E05_SHOTGUN_UP_5 = 703,
  E06_BAT_ZOMBIE_1 = 800,
  E06_GRENADE_FORWARD_1 = 801,
  E06_RPG7_FORWARD_9 = 802,
  E06_RPG7_UP_7 = 803,
  E07_EAGLE_KNEEL = 900,
  E07_EAGLE_STAND = 901,
  E07_GRENADE = 902,
  E07_RIFLE_AIM = 903,
  E07_RIFLE_KNEEL = 904,
  E07_RIFLE_AIM_UP = 905,
  E07_EAGLE_STAND_UP = 906,
  E08_THOMPSON = 1000,
  E08_SHOTGUN = 1001,
  E08_THOMPSON_UP = 1002,
  E08_SHOTGUN_UP = 1003,
  E09_AXE = 1100,
  E09_RPG7 = 1101,
  E09_RPG7_UP = 1102,
  E10_SAW_ZOMBIE_1 = 1200,
  E10_GRENADE_FORWARD_1 = 1201,
  E10_RPG7_FORWARD_9 = 1202,
  E10_RPG7_UP_7 = 1203,
  E11_M249_FORWARD_6 = 1300,
  E11_M249_KNEEL_FORWARD_7 = 1301,
  E11_SNIPER_FORWARD_8 = 1302,
  E11_M249_UP_5 = 1303,
  E11_SNIPER_UP_6 = 1304,
  E12_AK47_STAND = 1400,
  E12_AK47_AIM = 1401,
  E12_AK47_KNEEL = 1402,
  E12_EAGLE_STAND = 1403,
  E12_EAGLE_KNEEL = 1404,
  E12_AK47_STAND_UP_2 = 1405,
  E12_EAGLE_STAND_UP_2 = 1406,
  E13_BOMB_FORWARD_1 = 1500,
  E13_RIFLE_STAND_FORWARD_2 = 1501,
  E13_RIFLE_AIM_FORWARD_3 = 1502,
  E13_RIFLE_KNEEL_FORWARD_4 = 1503,
  E13_RIFLE_ROLL_FORWARD_5 = 1504,
  E13_BOMB_UP_1 = 1505,
  E13_RIFLE_STAND_UP_2 = 1506,
  E13_RIFLE_AIM_UP_3 = 1507,
  E13_RIFLE_KNEEL_UP_4 = 1508,
  E13_BOMB_BOSS = 1509,
  E14_M249_FORWARD_6 = 1600,
  E14_M249_KNEEL_FORWARD_7 = 1601,
  E14_SNIPER_FORWARD_8 = 1602,
  E14_M249_UP_5 = 1603,
  E14_SNIPER_UP_6 = 1604,
  E14_M249_BOSS = 1605,
  E15_KNIFE_ZOMBIE_1 = 1700,
  E15_KNIFE_ZOMBIE_2 = 1701,
  E15_RPG7_FORWARD_9 = 1702,
  E15_RPG7_UP_7 = 1703,
  E15_RPG7_BOSS = 1704,
  E16_BOMB_FORWARD_1 = 1800,
  E16_RIFLE_STAND_FORWARD_2 = 1801,
  E16_RIFLE_AIM_FORWARD_3 = 1802,
  E16_RIFLE_KNEEL_FORWARD_4 = 1803,
  E16_RIFLE_ROLL_FORWARD_5 = 1804,
  E16_BOMB_UP_1 = 1805,
  E16_RIFLE_STAND_UP_2 = 1806,
  E16_RIFLE_AIM_UP_3 = 1807,
  E16_RIFLE_KNEEL_UP_4 = 1808,
  E16_BOMB_BOSS = 1809,
  E17_M249_FORWARD_6 = 1900,
  E17_M249_KNEEL_FORWARD_7 = 1901,
  E17_SNIPER_FORWARD_8 = 1902,
  E17_M249_UP_5 = 1903,
  E17_SNIPER_UP_6 = 1904,
  E17_M249_BOSS = 1905,
  E18_KNIFE_ZOMBIE_1 = 2000,
  E18_KNIFE_ZOMBIE_2 = 2001,
  E18_RPG7_FORWARD_9 = 2002,
  E18_RPG7_UP_7 = 2003,
  E18_RPG7_BOSS = 2004,
}
/// <summary>
/// No values are set, so members number from 0 in declaration order, starting with M01_BOMB at 0.
/// Inserting or reordering a member changes the number of every member after it.
/// </summary>
public enum Model
{
	M01_BOMB,
	M01_RIFLE_STAND,
	M01_RIFLE_AIM,
	M01_RIFLE_KNEEL,
	M01_RIFLE_ROLL,
	M02_SNIPER,
	M02_M249,
	M02_M249_KNEEL,
	M03_KNIFE,
	M03_RPG7,
	M04_AK47_STAND,
	M04_AK47_AIM,
	M04_AK47_KNEEL,
	M04_EAGLE_STAND,
	M04_EAGLE_KNEEL,
	M05_AWP,
	M05_SHOTGUN,
	M06_BAT,
	M06_GRENADE,
	M06_RPG7,
	M07_EAGLE_KNEEL,
	M07_EAGLE_STAND,
	M07_GRENADE,
	M07_RIFLE_AIM,
	M07_RIFLE_KNEEL,
	M08_THOMPSON,
	M08_SHOTGUN,
	M09_AXE,
	M09_RPG7,
	M10_SAW,
	M10_GRENADE,
	M10_RPG7,
	M11_SNIPER,
	M11_M249,
	M11_M249_KNEEL,
	M12_AK47_STAND,
	M12_AK47_AIM,
	M12_AK47_KNEEL,
	M12_EAGLE_STAND,
	M12_EAGLE_KNEEL,
	M13_BOMB,
	M13_BOMB_BOSS,
	M13_RIFLE_AIM,
	M13_RIFLE_KNEEL,
	M13_RIFLE_ROLL,
	M13_RIFLE_STAND,
	M14_M249,
	M14_M249_BOSS,
	M14_M249_KNEEL,
	M14_SNIPER,
	M15_KNIFE,
	M15_RPG7,
	M15_RPG7_BOSS,
	M16_BOMB,
	M16_BOMB_BOSS,
	M16_RIFLE_AIM,
	M16_RIFLE_KNEEL,
	M16_RIFLE_ROLL,
	M16_RIFLE_STAND,
	M17_M249,
	M17_M249_BOSS,
	M17_M249_KNEEL,
	M17_SNIPER,
	M18_KNIFE,
	M18_RPG7,
	M18_RPG7_BOSS,
	M70_HELICOPTER_NORMAL,
	M70_HELICOPTER_BOSS,
	M80_CAMERA,
	M81_OFFICER,
	M82_PAJAMAS,
	M83_CAMERA,
	M84_CAMERA,
	M90_ANIMAL_BIRD_FLY,
	M90_ANIMAL_BIRD_RUN,
	M91_ANIMAL_DOG,
	M92_ANIMAL_DEER,
	M93_ANIMAL_DOG2,
	M94_ANIMAL_Android
}
/// <summary>
/// ADCN to Anzhi take 0 to 12 in order. UnOffical is pinned at 99, and ASUS, HTC and Unalis at 100
/// to 102.
/// </summary>
public enum OperatorChannel
{
	ADCN,
	Adwo,
	Amazon,
	AndroidMarket,
	APKxyz,
	AppChina,
	GetJar,
	SMart,
	Umeng,
	Samsung,
	SJ91,
	Jifeng,
	Anzhi,
	UnOffical = 99,
	ASUS = 100,
	HTC = 101,
	Unalis = 102
}

/// <summary>
/// Implicit values 0 to 10 in declaration order, so inserting a member renumbers every later one.
/// </summary>
public enum StoreDataType
{
	DataHeader,
	StageStatus,
	LevleStatus,
	GameSettings,
	PlayerInfo,
	Equipments,
	Achievement,
	Product,
	Rating,
	GunRemind,
	Teaching
}
/// <summary>
/// Each StepN has the value N.
/// </summary>
[HideInInspector]
public enum TeachingStepKind
{
	Step0,
	Step1,
	Step2,
	Step3,
	Step4,
	Step5,
	Step6,
	Step7,
	Step8,
	Step9,
	Step10,
	Step11,
	Step12,
	Step13,
	Step14,
	Step15,
	Step16,
	Step17,
	Step18,
	Max
}
public enum TP_UI
{
	No,
	Yes	
}
public enum IAP_UI
{
	Cancel,
	Buy
}
