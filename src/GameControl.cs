/*
 * Runs one shooting level as a Unity component: it builds a wave plan from LevelData, spawns each
 * wave's enemies on a timer, tracks kills, escapes, drops and player damage, and drives the HUD,
 * pause, tutorial and end screens. Start picks the intro overlay, then builds the plan with
 * InitWaves (Campaign, once) or InitSurvivalNextWaves (Survival, one sub-level at a time), and
 * calls setNextWave; from then on Update advances the game each frame. The plan lives in tables
 * keyed by 0-based wave index (current_level_waves_id, current_level_waves_data, usedModel), which
 * setNextWave, preGenerateEnemy and generateEnemy read with the 1-based currentWaveIndex minus
 * one. killEnemy, eraseEnemy, applyDamage and hitItem take in deaths, escapes, damage and pickups
 * and update the counters that Update tests to start the next wave or end the level.
 */
using System;
using System.Collections;
using Boo.Lang;
using Paladin.GUI;
using Paladin.Util;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
using Random = UnityEngine.Random;

/// <summary>
/// Holds all per-level state in instance fields and overrides GameControlBase members; the static
/// index fields give the layout of a level data row and are shared by every instance.
/// </summary>
[Serializable]
public class GameControl : GameControlBase
{
    /// <summary>
    /// HUD labels: those tested with if before use may be left unassigned, but gui_playerKill,
    /// gui_waveLeft, gui_playerHP and gui_playerDefent are written without a test and must be
    /// assigned.
    /// </summary>
    public GUIText gui_levelCount;
    public GUIText gui_waveCount;
    public GUIText gui_leftCount;
    public GUIText gui_totalShot;
    public GUIText gui_totalHit;
    public GUIText gui_headShot;
    public GUIText gui_hitRate;
    public GUIText gui_playerKill;
    public GUIText gui_waveLeft;
    public GUIText gui_playerDefent;
    public GUIText gui_playerHP;
    /// <summary>
    /// Templates kept hidden by resetGUI; updateKill and hitItem clone them for floating text or an
    /// image over an enemy or item.
    /// </summary>
    public TextMesh gui_hitMoney;
    public TextMesh gui_hitScore;
    public MeshFilter gui_hitTexture;

    /// <summary>
    /// Texture resource names for the floating images in non-en_US builds: index 0 is used for a
    /// head shot, 1 for the Scope pickup and 2 for SlowMotion.
    /// </summary>
    private string[] hitTexture_Name = new string[]{"font_game01",
												   		"font_game02",
												   		"font_game03",
												   	};

    /// <summary>
    /// Animator of the latest pickup label made in hitItem; each call overwrites it.
    /// </summary>
    protected Animated3DText animated3DText;

    /// <summary>
    /// Each panel object must carry its handler component, which Start looks up once and then uses
    /// to show or hide the panel.
    /// </summary>
    public GameObject gameStoreObject;
    protected GameStoreHandler gameStoreHandler;

    public GameObject gamePauseObject;
    protected GamePauseHandler gamePauseHandler;

    public GameObject gameResultObject;
    protected GameResultHandler gameResultHandler;

    /// <summary>
    /// Start builds one CustomButton per texture; a click on any of them opens the pause menu from
    /// Update.
    /// </summary>
    public GUITexture[] menuTextures;
    protected CustomButton[] menuButtons;

    /// <summary>
    /// Consecutive indices from 0, each one past the last, so ENEMY_POINT_D is 3 and
    /// ENEMY_POINT_COUNT is 4.
    /// </summary>
    protected static int ENEMY_POINT_A = 0;
    protected static int ENEMY_POINT_B= ENEMY_POINT_A+1;
    protected static int ENEMY_POINT_C =ENEMY_POINT_B+1;
    protected static int ENEMY_POINT_D =ENEMY_POINT_C+1;
    protected static int ENEMY_POINT_COUNT = ENEMY_POINT_D+1;
    public GameObject[] Enemy_Points;

    /// <summary>
    /// Enemies of the current wave, made inactive by setNextWave in the order of their spawn data
    /// and switched on by generateEnemy at currentEnemyIndex. Its length is the level's unit weight
    /// limit, so a wave must hold no more enemies than that number.
    /// </summary>
    protected GameObject[] EnemyObject;

    protected GameObject[] deadEnemyObject;

    /// <summary>
    /// Big head power-up: BigHeadTimeCnt counts real seconds since the Scope pickup, and Update
    /// ends the mode when it reaches BigHeadTime.
    /// </summary>
    protected bool isBigHeadMode = false;
    protected float BigHeadTime = LevelData.BIG_HEAD_TIME;
    protected float BigHeadTimeCnt = 0;

    /// <summary>
    /// Slow motion power-up: while on, Time.timeScale is LevelData.SLOW_MOTION_NUMBER; Update sets
    /// it back to 1 once slowMotionTimeCnt real seconds reach slowMotionTime.
    /// </summary>
    protected bool isSlowMotionMode = false;
    protected float slowMotionTime = LevelData.SLOW_MOTION_TIME;
    protected float slowMotionTimeCnt = 0;

    /// <summary>
    /// Row of the current level from LevelData, laid out by the static indices below and by
    /// seven-int enemy groups from EnemyIDStart.
    /// </summary>
    protected int[] current_level_data = null;
    /// <summary>
    /// Enemy ID to six ints copied from its level group: count, per-wave cap (0 for none), HP,
    /// weapon damage, score and money.
    /// </summary>
    protected Hashtable current_level_enemys = new Hashtable();
    /// <summary>
    /// Wave index from 0 to the Array of enemy IDs placed in that wave.
    /// </summary>
    protected Hashtable current_level_waves_id = new Hashtable();


    /// <summary>
    /// Wave index to a Hashtable that maps each enemy's position in the wave to an Array of spawn
    /// time, enemy ID and way point ID, with times ascending.
    /// </summary>
    protected Hashtable current_level_waves_data = new Hashtable();


    /// <summary>
    /// Positions in a level data row: 0 is the wave count (EnemyWaveCount below), then the model
    /// limit per wave, the unit weight limit per wave, the spawn time limit and the number of enemy
    /// types; groups of seven start at 5. The third enemy type's ID thus sits at 5 + 2*7 = 19 and
    /// its count at 20.
    /// </summary>
    static protected int EnemyModleLimit = 1;
    static protected int EnemyWaveUnitLimit = 2;
    static protected int EnemyTimeLimit = 3;
    static protected int EnemyTypeCount = 4;
    static protected int EnemyIDStart = 5;


    /// <summary>
    /// Model ID to an inactive prefab copy under the EnemyModel object, cloned for every spawned
    /// enemy; nothing here clears it, so later Survival sub-levels reuse models already loaded.
    /// </summary>
    protected Hashtable enemyModel = new Hashtable();
    /// <summary>
    /// Wave index to one int flag per model prefab, set to 1 once the wave holds that model;
    /// checkModelLimit and getModelCount read these flags.
    /// </summary>
    protected Hashtable usedModel = new Hashtable();

    /// <summary>
    /// currentWaveIndex is 1-based once a wave has started; currentEnemyCount counts enemies alive
    /// on the field and currentEnemyIndex is the next one to spawn.
    /// </summary>
    protected int currentWaveIndex;
    protected int currentEnemyIndex;
    protected int currentEnemyCount;

    /// <summary>
    /// generateEnemyCount is how many of the wave are still to spawn; generateTotalEnemyCount
    /// counts enemies left in the whole plan and feeds the Campaign counter; generateEnemyTime is
    /// seconds since the wave began, compared against each spawn time.
    /// </summary>
    protected int generateEnemyCount;
    protected int generateTotalEnemyCount;
    protected float generateEnemyPeriod = 3f;
    protected float generateEnemyTime;

    /// <summary>
    /// Enemies of the current wave not yet killed or escaped, shown as En:.
    /// </summary>
    protected int LeftEnemyCount;

    /// <summary>
    /// True when the latest enemy removed ran away instead of dying; checkWaveInterval then lets
    /// the next wave start without the pause.
    /// </summary>
    protected bool isLastErase = false;

    /// <summary>
    /// Pause in seconds between waves; waveIntervalPass adds up frame time toward it.
    /// </summary>
    protected float waveIntervalTime = 2f;
    protected float waveIntervalPass;

    protected EnemyWayPoint enemyWayPoint;
    /// <summary>
    /// Scratch reference reused by preGenerateEnemy, updateKill and setPause; it holds whichever
    /// enemy script was looked up last.
    /// </summary>
    protected EnemyAI_Base enemyAI;
    /// <summary>
    /// Returned unchanged by GetEnemyToPlayerOffset.
    /// </summary>
    public float EnemyToPlayerOffset = 1f;

    static protected int EnemyWaveCount = 0;

    protected InputControl inputControl;

    /// <summary>
    /// Effect level last applied by resetEffect. It starts at -1, so the first call builds the
    /// pools unless getEffectLevel returns that same value.
    /// </summary>
    private Effect_Level effectLevel = (Effect_Level)(-1);

    /// <summary>
    /// survival_subLevelIndex is the next sub-level InitSurvivalNextWaves loads, from 0 up to
    /// MAX_SUBLEVEL; survival_subLevel_wave_count is how many final waves each sub-level before the
    /// last one plays.
    /// </summary>
    private int survival_subLevelIndex = 0;
    private int survival_subLevel_wave_count = 1;
    /// <summary>
    /// Total Survival waves: one from each of the MAX_SUBLEVEL earlier sub-levels plus every wave
    /// of the last. With MAX_SUBLEVEL 5 and a last level of 8 waves that is 5 + 8 = 13. The left
    /// count starts equal and loses one in each setNextWave, so total minus left is the number of
    /// waves started.
    /// </summary>
    private int survival_wave_totalcount = ((ConstInstance.MAX_SUBLEVEL - 0) * 1 + LevelData.getLevelData(ConstInstance.MAX_SUBLEVEL)[EnemyWaveCount]);
    private int survival_wave_leftcount = ((ConstInstance.MAX_SUBLEVEL - 0) * 1 + LevelData.getLevelData(ConstInstance.MAX_SUBLEVEL)[EnemyWaveCount]);

    /// <summary>
    /// gameOverTimePass is the real time setGameOver began; Update shows the result panel only once
    /// gameOverTimePeriod seconds have passed since then.
    /// </summary>
    protected float gameOverTimePeriod = 3.5f;
    protected int gameOverFrameCount;
    protected float gameOverTimePass;
    protected bool isGameOver = false;
    protected GAME_RESULT gameResult;

    /// <summary>
    /// Ordered to match GAME_RESULT: index 0 is LEVEL_FAIL and index 1 is LEVEL_CLEAR.
    /// </summary>
    [HideInInspector]
    public String[] gameResultText = new String[]{"LEVEL FAILED",
                                                  "LEVEL CLEAR"};

    //Player Status
    protected PlayerInfo playerInfo;

    //show stage_level object
    public Transform showStageLevelDummy;
    /// <summary>
    /// Overlay prefabs as this file uses them: 0 Campaign intro, 1 the non-Campaign intro (also
    /// used for Campaign while teachingStep is 0), 2 level failed, 3 level clear, 4 the first-play
    /// help and the all-levels-clear screen. At most one copy lives at a time, in
    /// myShowStageLevelObject.
    /// </summary>
    public GameObject[] showStageLevelObject;
    private GameObject myShowStageLevelObject = null;
    /// <summary>
    /// isShowStageWord is true while an overlay holds back spawning; isShowAllPass keeps the
    /// all-clear screen from being shown twice.
    /// </summary>
    private bool isShowStageWord = false;
    private bool isShowAllPass = false;

    public int mainLevelSelectIndex = 0;
    
    public GameObject gameTeachingObject;
    protected GameTeachingHandler gameTeachingHander;

    /// <summary>
    /// teachingTimeCnt times the wait of the current tutorial step; teachingEnemyTimeCnt times the
    /// half-second loop that keeps stopping enemies.
    /// </summary>
    private float teachingEnemyTimeCnt;
    private float teachingTimeCnt;

    /// <summary>
    /// The values are added to 2 in setGameOver to choose overlay 2 (fail) or 3 (clear).
    /// </summary>
    [Serializable]
    public enum GAME_RESULT
    {
        LEVEL_FAIL = 0,
        LEVEL_CLEAR = 1 ,
    }

    /// <summary>
    /// Resets the shared PlayerInfo's per-game data in Awake, which Unity runs before Start;
    /// turning useGUILayout off skips Unity's OnGUI layout pass for this component.
    /// </summary>
    public override void Awake()
    {
        useGUILayout = false;
        playerInfo = ConstInstance.getPlayerInfo();
        playerInfo.resetGameInfo();
        if (Debug.isDebugBuild)
            Debug.Log(" " + this.GetType().Name
            		+ " Awake");
    }

    /// <summary>
    /// Order matters: the handlers and inputControl must exist before AddShowStageLevelObject
    /// pauses aiming, and the wave plan must exist before setNextWave, resetGUI and updateTotalLeft
    /// read its counts.
    /// </summary>
    public override void Start()
    {
        base.Start();

        if (Debug.isDebugBuild)
            Debug.Log(this.GetType().Name + " Start()");

        preAllocation();
        // InputControl must be on this same object; many later calls use it without a test.
        inputControl = this.GetComponent (typeof(InputControl)) as InputControl;
        gameStoreHandler = gameStoreObject.GetComponent (typeof(GameStoreHandler)) as GameStoreHandler;
        // When useDianJinOfferBanner is false each panel is shown once and hidden at once; when
        // true it is only hidden.
        if(!ConstInstance.useDianJinOfferBanner) gameStoreHandler.showGameStore(true);
        gameStoreHandler.showGameStore(false);

        gamePauseHandler = gamePauseObject.GetComponent (typeof(GamePauseHandler)) as GamePauseHandler;
        if(!ConstInstance.useDianJinOfferBanner) gamePauseHandler.showGamePause(true);
        gamePauseHandler.showGamePause(false);

        gameResultHandler = gameResultObject.GetComponent (typeof(GameResultHandler)) as GameResultHandler;
        if(!ConstInstance.useDianJinOfferBanner) gameResultHandler.showGameResult(true);
        gameResultHandler.showGameResult(false);

        // The tutorial handler is optional; TeachingUpdate does nothing without it.
        if (gameTeachingObject) gameTeachingHander = gameTeachingObject.GetComponent (typeof(GameTeachingHandler)) as GameTeachingHandler;

        menuButtons = new CustomButton[menuTextures.Length];
        for (int i = 0; i < menuTextures.Length; ++i)
            menuButtons[i] = new CustomButton(menuTextures[i]);

        // The first Campaign level and sub-level, while help is still pending, opens with overlay
        // 4 instead of the intro; other Campaign games get 0 and Survival gets 1.
        if (ConstInstance.gameMode == GameMode.Campaign
            && ConstInstance.mainLevelSelectIndex[(int)GameMode.Campaign] == 0
            && ConstInstance.subLevelSelectIndex == 0
            && playerInfo.showHelpCnt > 0)
        {
            AddShowStageLevelObject(4);
            playerInfo.updateShowHelpCnt();
        }  else if ( ConstInstance.gameMode == GameMode.Campaign )
            AddShowStageLevelObject(0);
        else
            AddShowStageLevelObject(1);

        // Campaign builds the whole level plan here once; Survival builds only its first sub-level
        // here and the rest later from Update.
        if (ConstInstance.gameMode == GameMode.Campaign) {
			current_level_data = LevelData.getLevelData ();
			if (Debug.isDebugBuild)
				Debug.Log (" " + this.GetType ().Name + " Start() current_level_data = " + current_level_data);

			current_level_enemys = new Hashtable ();
			current_level_waves_id = new Hashtable ();
			current_level_waves_data = new Hashtable ();
			EnemyObject = new GameObject[current_level_data [EnemyWaveUnitLimit]];
			InitWaves ();
		} else
			InitSurvivalNextWaves ();

        // Starts wave 1 at once; its enemies wait until the intro overlay is gone, because Update
        // spawns only while isShowStageWord is false.
        setNextWave ();
		resetGUI ();
		resetEffect ();

		// Sends the level and the names of the equipped primary, secondary and armor items to the
		// metrics log; an EquipmentIndex[3] of -1 means no armor and is logged as None.
		Playtomic.Log.LevelCounterMetric ("PlayGame", ConstInstance.getCurrentLevelString ());
        Playtomic.Log.CustomMetric(LevelData.ItemFullData[0][ConstInstance.playerInfo.EquipmentIndex[0]][LevelData.ITEM_ITEM_NAME],
                                    "MasterWeapon");
        Playtomic.Log.CustomMetric(LevelData.ItemFullData[1][ConstInstance.playerInfo.EquipmentIndex[1]][LevelData.ITEM_ITEM_NAME],
                                    "SecondaryWeapon");
        if(ConstInstance.playerInfo.EquipmentIndex[3] != -1)
            Playtomic.Log.CustomMetric(LevelData.ItemFullData[3][ConstInstance.playerInfo.EquipmentIndex[3]][LevelData.ITEM_ITEM_NAME],
                                       "Armor");
        else
            Playtomic.Log.CustomMetric("None", "Armor");
    }

    /// <summary>
    /// Does nothing while paused. After game over it waits and then opens the result panel;
    /// otherwise it ticks the power-up timers, handles menu input and the tutorial, and advances
    /// spawning and waves.
    /// </summary>
    public override void Update()
    {
        if(isPause) return;

        if (isGameOver) {
            // Waits in real time, so slow motion cannot stretch it, and until the fail or clear
            // overlay that setGameOver added has destroyed itself, since a destroyed Unity object
            // compares equal to null.
            if(!(Time.realtimeSinceStartup <= gameOverTimePass + gameOverTimePeriod)
                    && myShowStageLevelObject == null)
                if(     ConstInstance.gameMode == GameMode.Campaign
                        && !isShowAllPass
                        && ConstInstance.mainLevelSelectIndex[(int)GameMode.Campaign] == (ConstInstance.MAX_LEVEL -1)
                        && ConstInstance.subLevelSelectIndex == (ConstInstance.MAX_SUBLEVEL-1)
                        && gameResult == GAME_RESULT.LEVEL_CLEAR){   //GameAllPass case
                    // The flag keeps this screen from repeating; once it is gone, the next pass
                    // goes on to the result panel.
                    isShowAllPass = true;
                    AddShowStageLevelObject(4);
                }else{
                    // Pausing makes the early return above skip every later frame, so the result
                    // panel, unlock and rating checks happen once.
                    setPause(true);
                    gameResultHandler.showGameResult(true);
                    gameResultHandler.checkUnlockPopUp();
                    gameResultHandler.checkRatingPopUp();
                    AnimatedCameraMask.SetBlackMask(false);
                }
        } else {
                if (isBigHeadMode)
                {
                    // Dividing by timeScale turns scaled frame time back into real time: at scale
                    // 0.5 a 0.02 s frame gives deltaTime 0.01, counted as 0.02, so the power-ups
                    // last the same real time in slow motion.
                    BigHeadTimeCnt += Time.deltaTime / Time.timeScale;
                    if (BigHeadTimeCnt >= BigHeadTime)
                        isBigHeadMode = false;
                }
                if (isSlowMotionMode)
                {
                    slowMotionTimeCnt += Time.deltaTime / Time.timeScale;
                    if (slowMotionTimeCnt >= slowMotionTime)
                    {
                        isSlowMotionMode = false;
                        Time.timeScale = 1f;
                    }
                }

            // The exit key and the on-screen menu buttons both go through showPauseMenu, which
            // ends the tutorial instead of pausing while it runs.
            if (Utility.onExit_check())
                showPauseMenu(true);
            else
            {
                for (int i = 0; i < menuTextures.Length; ++i)
                    if (Utility.onButtonFocused_check(menuButtons[i], ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED))
                        if (Utility.onButtonClicked_check(menuButtons[i], ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
                        {
                            showPauseMenu(true);
                            return;
                        }
                //Update Teaching Description GUI if needed
                TeachingUpdate();

                // A wave is over when nothing is alive and nothing is left to spawn. Survival
                // keeps loading sub-levels until survival_subLevelIndex passes MAX_SUBLEVEL;
                // otherwise passing the last wave ends the level as cleared.
                if (currentEnemyCount <= 0 && generateEnemyCount <= 0)
                    if (currentWaveIndex < current_level_data[EnemyWaveCount]) {
                        if(checkWaveInterval())
                			setNextWave ();
                    }else{
                        if(ConstInstance.gameMode == GameMode.Survival
                                && survival_subLevelIndex <= ConstInstance.MAX_SUBLEVEL)
                            InitSurvivalNextWaves ();
                        else
                            StartCoroutine(setGameOver(false));
                    }
                else if(!isShowStageWord)
                    generateEnemy ();
                else if(myShowStageLevelObject == null){
                    // Once the overlay is gone, spawning resumes on the next frame, aiming is
                    // restored, and an unfinished tutorial starts at step 1.
                    isShowStageWord = false;
                    inputControl.ResumeAim();
                    if(teachingStep != (int)TeachingStepKind.Max)
                        teachingStep = 1;
                }
            }
        }
    }

    /// <summary>
    /// Builds the wave plan. Every wave first gets one seed from a shuffled list of all the level's
    /// enemies, so none is empty when enemies are at least as many as waves; the rest go through
    /// setEnemy, which keeps the weight, per-wave cap, model and early-wave rules. Then each enemy
    /// gets a random sorted spawn time and a way point. It needs empty current_level_waves_id,
    /// current_level_enemys, current_level_waves_data and usedModel, because Hashtable.Add throws
    /// on a key already present.
    /// </summary>
    public override void InitWaves()
    {
        // First wave index allowed to hold item-drop units or bosses, a percentage of the wave
        // count rounded up: with 5 waves and 50 percent this is ceil(2.5) = 3, so waves 0 to 2 may
        // not hold them.
        int start_wave_itemdrop = Mathf.CeilToInt((float)(current_level_data[EnemyWaveCount] * LevelData.START_WAVE_ITEMDROP)/100);
        int start_wave_boss = Mathf.CeilToInt((float)(current_level_data[EnemyWaveCount] * LevelData.START_WAVE_BOSS)/100);
        if (Debug.isDebugBuild)
            Debug.Log (">>start_wave_itemdrop = " + start_wave_itemdrop + ",start_wave_boss=" + start_wave_boss);
        Array enemys = null;
        Array wave_enemys = null;
        int i;

        for (i = 0; i < current_level_data[EnemyWaveCount]; ++i)
            current_level_waves_id.Add(i , new Array()); //make all waves to Hashtable

        /* generate all type of enemys to all waves */
        // set enemys to each wave but no order(wave_array = enemy_ID[]{...})
        int WaveEnemyCount = 0;
        int[] enemyData = null;
        GameObject Enemy_Instant = null;
        // Needs a scene object named EnemyModel to hold the cached models.
        GameObject EnemyModels = GameObject.Find("EnemyModel");
        for (i = 0; i < current_level_data[EnemyTypeCount]; ++i) {
            // Each enemy type uses the seven ints at EnemyIDStart + i*7: ID, count, per-wave cap,
            // HP, weapon damage, score and money; WaveEnemyCount adds up the counts.
            WaveEnemyCount += current_level_data[EnemyIDStart+i*7+1];
            current_level_enemys.Add(current_level_data[EnemyIDStart+i*7] ,
                new int[]{
                    current_level_data[EnemyIDStart+i*7+1],
                    current_level_data[EnemyIDStart+i*7+2],
                    current_level_data[EnemyIDStart+i*7+3],
                    current_level_data[EnemyIDStart+i*7+4],
                    current_level_data[EnemyIDStart+i*7+5],
                    current_level_data[EnemyIDStart+i*7+6]
                } );

            enemyData = LevelData.getEnemyData(current_level_data[EnemyIDStart+i*7]);
            // Each model prefab is loaded only once and kept inactive as the source for clones.
            if(!enemyModel.Contains(enemyData[LevelData.ENEMY_DATA_MODEL_ID])){
                Enemy_Instant = (GameObject)Instantiate( Resources.Load("Prefab/ENEMY_TYPE_" + LevelData.Enemy_Model_Prefab[enemyData[LevelData.ENEMY_DATA_MODEL_ID]]));
                Enemy_Instant.name = "ENEMY_TYPE_" + LevelData.Enemy_Model_Prefab[enemyData[LevelData.ENEMY_DATA_MODEL_ID]];
                Enemy_Instant.transform.parent = EnemyModels.transform;
                Enemy_Instant.SetActiveRecursively(false);

                enemyModel.Add(enemyData[LevelData.ENEMY_DATA_MODEL_ID] , Enemy_Instant);
            }
        }

        for ( i = 0;i < current_level_data[EnemyWaveCount] ; ++i)
            usedModel.Add(i , new int[LevelData.Enemy_Model_Prefab.Length]);

        // Flat list with each enemy ID repeated by its count: ID 3 with count 2 and ID 7 with
        // count 1 give {3,3,7} before the shuffle.
        int[] wave_array = new int[WaveEnemyCount];
        int k = 0;
        for (i = 0; i < current_level_data[EnemyTypeCount]; ++i) {
            for(int j =0;j<current_level_data[EnemyIDStart+i*7+1];++j){
                wave_array[k] = current_level_data[EnemyIDStart+i*7];
                ++k;
            }
        }

        /* set final waves */
        if (Debug.isDebugBuild)
            Debug.Log(">>Wave EnemyCount = " + wave_array.Length);

        if( Debug.isDebugBuild && wave_array.Length < current_level_data[EnemyWaveCount])
            Debug.LogError("EnemyCount must large than WaveCount");

        if (Debug.isDebugBuild && current_level_data[EnemyModleLimit] < 1)
            Debug.LogError("EnemyModleLimit must large than 1");

        /* check the rule */
        wave_array = Utility.Shuffle(wave_array);
        // The first waveCount entries of the shuffled list seed one wave each; with fewer enemies
        // than waves the later waves start empty.
        for (i = 0 ; i < current_level_data[EnemyWaveCount] ; ++i)
            if(i < wave_array.Length){
                enemys = current_level_waves_id[i] as Array;

                // The early-wave rule for item-drop and boss units is skipped in the final
                // Survival sub-level; elsewhere a seed that breaks it is swapped with a legal
                // entry from the unseeded part of the list.
                if(     !(ConstInstance.gameMode == GameMode.Survival
                        && survival_subLevelIndex == ConstInstance.MAX_SUBLEVEL)){
                    enemyData = LevelData.getEnemyData(wave_array[i]);
                    if (Debug.isDebugBuild)
                        Debug.Log(">>UNIT_TYPE = " + enemyData [LevelData.ENEMY_DATA_UNIT_TYPE]);
                    if(     (enemyData [LevelData.ENEMY_DATA_UNIT_TYPE] == LevelData.ENEMY_UNIT_ITEMDROP
                            && i < start_wave_itemdrop)
                            || (enemyData [LevelData.ENEMY_DATA_UNIT_TYPE] == LevelData.ENEMY_UNIT_BOSS
                            && i < start_wave_boss) )
                        wave_array = resetSpecialItem(wave_array, i, current_level_data[EnemyWaveCount]);
                }

                // The model marked is the one of the seed placed, after any swap.
                enemys.Add(wave_array[i]);
                (usedModel [i] as int[])[LevelData.getEnemyData(wave_array[i]) [LevelData.ENEMY_DATA_MODEL_ID]] = 1;
            }

        // Entries after the seeds are placed one by one; any that setEnemy cannot place drop out
        // of the plan.
        for (i = current_level_data[EnemyWaveCount] ; i < WaveEnemyCount ;  ++i)
            setEnemy(wave_array[i]);

        generateTotalEnemyCount = 0;
        // generateTotalEnemyCount becomes the number actually placed, which the Campaign counter
        // counts down from.
        foreach(int waveID in current_level_waves_id.Keys)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("[ Wave ID " + waveID + " ] = " + current_level_waves_id[waveID] + ", used models = " + getModelCount(waveID));
            }

            enemys = current_level_waves_id[waveID] as Array;
            generateTotalEnemyCount += enemys.length;
        }

        if(Debug.isDebugBuild && generateTotalEnemyCount < wave_array.Length)
            Debug.LogWarning("LeveData set ("+wave_array.Length+")enemys, but current assign only ("+generateTotalEnemyCount+")");

        updateTotalLeft();

        /* Set enemy data */
        Hashtable enemyHashTable = null;
        //1st, set enemy timer 
        for (i = 0;i < current_level_data[EnemyWaveCount];++i) {
            // Spawn times are random within the level's time limit and then sorted, so position
            // order in the wave is also spawn order, which generateEnemy depends on.
            Array timeArray = new Array();
            enemys = current_level_waves_id[i] as Array;
            for (int j = 0 ;j<enemys.length;j++)
                timeArray.Add(Random.Range(0f , current_level_data[EnemyTimeLimit]));// set period time

            timeArray.Sort();
            // 2nd, set wayPoints
            Array wayIDArray = new Array();
            Hashtable wayIDHashtable = new Hashtable();
            // Each enemy takes a random one of its allowed way points not yet used in this wave;
            // when all are taken it shares the first of the shuffled list, itself a random allowed
            // point.
            for (int j = 0 ;j<enemys.length;j++){
                Array wayIDsOfEnemy = (EnemyWayPoint.enemyIDHashtable[enemys[j]] as Array);
                int[] shuffledWayIDs = new int[wayIDsOfEnemy.length];
                for(  k =0 ;k < shuffledWayIDs.Length ;k++)
                    shuffledWayIDs[k] = (int)wayIDsOfEnemy[k];

                shuffledWayIDs = Utility.Shuffle(shuffledWayIDs);
                for(  k = 0;k < shuffledWayIDs.Length; k++)
                    if(!wayIDHashtable.Contains(shuffledWayIDs[k])){
                        wayIDHashtable.Add(shuffledWayIDs[k],1);
                        wayIDArray.Add(shuffledWayIDs[k]);
                        break;
                    }

                // k equals the length only when the search ran to the end without the break.
                if(k == shuffledWayIDs.Length){
                    wayIDArray.Add(shuffledWayIDs[0]); //can't find any empty point;
                    if(Debug.isDebugBuild)
                        Debug.LogWarning(i + "-" +j +"-> Error!!! Can not find any empty Point, Set to 1st Point ");
                }
            }
            if(Debug.isDebugBuild)
                Debug.Log(i + "->enemy_point = " + wayIDArray);

            // 3rd, set data to hashTable;
            enemyHashTable = new Hashtable();
            // Each record is [spawn time, enemy ID, way point ID], read by position in
            // generateEnemy and preGenerateEnemy.
            for (int j = 0 ;j<enemys.length;j++){
                Array enemyInfoArray = new Array();
                enemyInfoArray.Add(timeArray[j]);
                enemyInfoArray.Add(enemys[j]);// enemy ID
                enemyInfoArray.Add(wayIDArray[j]);
                enemyHashTable.Add(j , enemyInfoArray);
                if(Debug.isDebugBuild)
                    Debug.Log(j + "->enemy_data = " + enemyInfoArray);
            }

            current_level_waves_data.Add(i , enemyHashTable);
        }

        if (Debug.isDebugBuild) {
            foreach(int waveID in current_level_waves_data.Keys){
                enemyHashTable = current_level_waves_data[waveID] as Hashtable;
                    foreach(int enemyID in enemyHashTable.Keys)
                    Debug.Log("[ Wave " + waveID + "-" + enemyID + " ] = " +  enemyHashTable[enemyID]);
            }
        }
    }

    /// <summary>
    /// Loads the level data for the next Survival sub-level and rebuilds the plan from scratch.
    /// Sub-levels before MAX_SUBLEVEL start so only their last survival_subLevel_wave_count waves
    /// play: with 6 waves and a count of 1, currentWaveIndex becomes 5 and setNextWave then plays
    /// wave index 5, the last. The final sub-level plays all its waves.
    /// </summary>
    public override void InitSurvivalNextWaves()
    {
        current_level_data = LevelData.getLevelData(survival_subLevelIndex);

        if (Debug.isDebugBuild)
            Debug.Log(" " + this.GetType().Name + " setSurvivalNextWave() survival_subLevelIndex = " + survival_subLevelIndex);

        current_level_enemys = new Hashtable();
        current_level_waves_id = new Hashtable();
        current_level_waves_data = new Hashtable();
        EnemyObject = new GameObject[current_level_data[EnemyWaveUnitLimit]];

        // usedModel must be new because InitWaves adds a key per wave; enemyModel is kept so
        // loaded models are reused.
        usedModel = new Hashtable();

        InitWaves();

        if(survival_subLevelIndex == ConstInstance.MAX_SUBLEVEL)
            currentWaveIndex = 0;
        else
            currentWaveIndex = current_level_data[EnemyWaveCount] - survival_subLevel_wave_count;

        ++survival_subLevelIndex;
    }

    /// <summary>
    /// Places enemyCount copies, each through its own random search over the waves.
    /// </summary>
    public override void setEnemy (int enemyID, int enemyCount)
    {
        for (int i = 0; i < enemyCount; ++i)
            setEnemy (enemyID);
    }
    /// <summary>
    /// Tries the waves in random order and adds the ID to the first that passes both checks.
    /// chectWaveLimit is tested first because checkModelLimit marks the model as used when it
    /// passes.
    /// </summary>
    public override void setEnemy(int enemyID)
    {
        int[] randomIndex = new int[current_level_data[EnemyWaveCount]];
        int i =0;
        for(i =0;i<current_level_data[EnemyWaveCount];++i)
            randomIndex[i] = i ;// avoid low_enemy go to 1st wave

        randomIndex = Utility.Shuffle(randomIndex);

        Array enemys = null;
        for(i = 0; i < current_level_data[EnemyWaveCount];++i)
            if(chectWaveLimit(randomIndex[i] , enemyID) && checkModelLimit(randomIndex[i] , enemyID) ){
                enemys = current_level_waves_id[randomIndex[i]] as Array;
                enemys.Add(enemyID);
                break;
            }

        if(Debug.isDebugBuild && i == current_level_data[EnemyWaveCount])
            Debug.LogWarning("EnemyID " + enemyID + " can not set to any Wave");
    }

    /// <summary>
    /// Refuses item-drop units before start_wave_itemdrop and bosses before start_wave_boss (except
    /// in the final Survival sub-level), then checks the wave's unit weight and the per-wave cap.
    /// With a weight limit of 10, a wave holding weights 3 and 4 takes a new weight-3 enemy (10)
    /// but not a weight-4 one (11).
    /// </summary>
    public override bool chectWaveLimit(int waveID , int newEnemyID)
    {
        int[] enemyData = null;
        enemyData = LevelData.getEnemyData(newEnemyID);

        if(     !(ConstInstance.gameMode == GameMode.Survival
                && survival_subLevelIndex == ConstInstance.MAX_SUBLEVEL))
            if( enemyData[LevelData.ENEMY_DATA_UNIT_TYPE] == LevelData.ENEMY_UNIT_ITEMDROP){
                int start_wave_itemdrop = Mathf.CeilToInt((float)(current_level_data[EnemyWaveCount] * LevelData.START_WAVE_ITEMDROP)/100);
                if(waveID < start_wave_itemdrop)
                    return false;
            }else if( enemyData[LevelData.ENEMY_DATA_UNIT_TYPE] == LevelData.ENEMY_UNIT_BOSS){
                int start_wave_boss = Mathf.CeilToInt((float)(current_level_data[EnemyWaveCount] * LevelData.START_WAVE_BOSS)/100);
                if(waveID < start_wave_boss)
                    return false;
            }


        // get every enemy amounts
        int enemyCount = 0;
        int sameIDCount = 0;
        // enemyLimit[1] is the per-wave cap of this ID; 0 means no cap.
        int[] enemyLimit = current_level_enemys[newEnemyID] as int[];


        Array enemys = current_level_waves_id[waveID] as Array;
        // Adds up the weights already in the wave and counts copies of this id, for the
        // unit-weight limit (with the new enemy's own weight) and the per-wave cap enemyLimit[1].
        foreach(int id in enemys){
            enemyData = LevelData.getEnemyData(id);
            enemyCount += enemyData[LevelData.ENEMY_DATA_WEIGHT];
            if(id == newEnemyID)
                ++sameIDCount;
        }

        return enemyCount + LevelData.getEnemyData(newEnemyID)[LevelData.ENEMY_DATA_WEIGHT] <= current_level_data[EnemyWaveUnitLimit]
                    && (     enemyLimit[1] == 0
                        || ( sameIDCount < enemyLimit[1]));
    }

    /// <summary>
    /// A model already in the wave is always allowed. A new model is allowed only while the wave
    /// has fewer distinct models than the level's limit, and it is then marked, so a true result
    /// changes usedModel. With a limit of 2 and model A in the wave, model B is taken and marked,
    /// then model C is refused.
    /// </summary>
    public override bool checkModelLimit(int waveID , int newEnemyID)
    {
        // get every enemy amounts
        int[] enemyData = LevelData.getEnemyData(newEnemyID);
        int[] modelArray = usedModel[waveID] as int[];
        if(modelArray[enemyData[LevelData.ENEMY_DATA_MODEL_ID]] == 1)
            return true;

            int modelCount = getModelCount(waveID);
        if(modelCount >= current_level_data[EnemyModleLimit]){
            if (Debug.isDebugBuild)
                Debug.Log("checkModelLimit: Wave " + waveID + " has up to ModelLimit = " + current_level_data[EnemyModleLimit]);

            return false;
        }
        else{
            modelArray[enemyData[LevelData.ENEMY_DATA_MODEL_ID]] = 1;
            return true;
        }
    }

    /// <summary>
    /// Counts flags equal to 1 in the wave's usedModel entry, which InitWaves must already have
    /// created.
    /// </summary>
    public override int getModelCount(int waveID)
    {
        int modelCount = 0;
        int[] modelArray = usedModel[waveID] as int[];
        for(int i =0 ;i<modelArray.Length;++i)
            if(modelArray[i] == 1)
                ++modelCount;

        return modelCount;
    }

    /// <summary>
    /// Searches from index start, the first unseeded entry, for an enemy legal in wave swapIdx and
    /// swaps it into swapIdx. Only the unit type rule is tested here, not weight or models. If none
    /// is found the array comes back unchanged and the illegal seed stays; the array is changed in
    /// place and also returned.
    /// </summary>
    public override int[] resetSpecialItem(int[] enemyArray, int swapIdx, int start)
    {
        int start_wave_itemdrop = Mathf.CeilToInt((float)(current_level_data[EnemyWaveCount] * LevelData.START_WAVE_ITEMDROP)/100);
        int start_wave_boss = Mathf.CeilToInt((float)(current_level_data[EnemyWaveCount] * LevelData.START_WAVE_BOSS)/100);

        int[] enemyData = null;
        for (int i = start ; i < enemyArray.Length; i ++){
            enemyData = LevelData.getEnemyData(enemyArray[i]);
            if(     (enemyData[LevelData.ENEMY_DATA_UNIT_TYPE] != LevelData.ENEMY_UNIT_ITEMDROP || swapIdx >= start_wave_itemdrop)
                    && (enemyData[LevelData.ENEMY_DATA_UNIT_TYPE] != LevelData.ENEMY_UNIT_BOSS || swapIdx >= start_wave_boss) ){
                int tmp = enemyArray[swapIdx];
                enemyArray[swapIdx] = enemyArray[i];
                enemyArray[i] = tmp;//swap
                return enemyArray;
            }
        }

        if(Debug.isDebugBuild)
            Debug.LogWarning("resetSpecialItem: Can not find a legal ID");

        return enemyArray;
    }

    /// <summary>
    /// Called each frame once a wave has ended. Returns true at once when the latest enemy escaped;
    /// otherwise only after more than waveIntervalTime seconds of scaled time have been added up
    /// over calls. setNextWave resets the counter to 0.
    /// </summary>
    public override bool checkWaveInterval()
    {
        if(isLastErase || waveIntervalPass > waveIntervalTime)
            return true;
        else
        {
            waveIntervalPass += Time.deltaTime;
            return false;
        }
    }

    /// <summary>
    /// Moves to the next wave: resets the wave counters, then builds every enemy of that wave
    /// inactive from its spawn data so generateEnemy only has to switch them on. The Survival left
    /// count drops here in both modes but is only read in Survival.
    /// </summary>
    public override void setNextWave()
    {
        --survival_wave_leftcount;
        if(ConstInstance.gameMode == GameMode.Survival)
            updateTotalLeft();

        currentEnemyCount = 0;
        ++currentWaveIndex;
        currentEnemyIndex = 0;
        generateEnemyTime = 0;
        isLastErase = false;
        waveIntervalPass = 0f;

        // The tables are 0-based while currentWaveIndex is 1-based after the increment, hence the
        // minus one.
        Array wave = current_level_waves_id[currentWaveIndex-1] as Array;
        generateEnemyCount = wave.length;

        if (Debug.isDebugBuild)
            Debug.Log (wave + ", generateEnemyCount = " + generateEnemyCount);

        //gui
        LeftEnemyCount = generateEnemyCount;
        if(gui_leftCount) gui_leftCount.text = "En:"+LeftEnemyCount;
        if(gui_waveCount) gui_waveCount.text = "W:"+currentWaveIndex;

        for (int i =0;i<generateEnemyCount;++i)
            EnemyObject[i] = preGenerateEnemy(i);
    }

    /// <summary>
    /// Clones the cached model for the enemy at this wave position, adds the AI component named by
    /// its AI type, and sets its flash values, ID, way point, HP and weapon damage. HP and damage
    /// come from the level's group for this ID, not from the enemy data. The clone is left
    /// inactive.
    /// </summary>
    public override GameObject preGenerateEnemy (int index)
    {
        Hashtable generateData = current_level_waves_data[currentWaveIndex-1] as Hashtable;
        Array currentEnemyData = generateData[index] as Array;

        if (Debug.isDebugBuild)
            Debug.Log ("preGenerateEnemy index = " + index);

        int enemyID = (int)currentEnemyData[1];

        int[] enemyData = LevelData.getEnemyData(enemyID);
        int modelIndex = enemyData[LevelData.ENEMY_DATA_MODEL_ID];
        GameObject Enemy_Instant = Instantiate((UnityEngine.Object)enemyModel[modelIndex]) as GameObject;

        int AI_Type = enemyData[LevelData.ENEMY_DATA_AI_TYPE];
        // Each entry of Enemy_AI_Type_Name must name a component derived from EnemyAI_Base, since
        // the result is used at once.
        enemyAI = Enemy_Instant.AddComponent (LevelData.Enemy_AI_Type_Name[AI_Type]) as EnemyAI_Base;
        enemyAI.isflashable = enemyData[LevelData.ENEMY_DATA_FLASHED_ENABLED] == 1;

        enemyAI.flashedTimeMin = enemyData[LevelData.ENEMY_DATA_FLASHED_TIME_MIN] ;
        enemyAI.flashedTimeReduction = enemyData[LevelData.ENEMY_DATA_FLASHED_TIME_REDUCTION] ;

        if (Debug.isDebugBuild)
            Debug.Log ("preGenerateEnemy isflashable = " + enemyAI.isflashable + ",flashedTimeMin = " + enemyAI.flashedTimeMin + ",flashedTimeReduction = " + enemyAI.flashedTimeReduction);

        enemyAI.enemyID = enemyID;
        enemyAI.setAIData();

        enemyAI.enemyWayPointID = (int)currentEnemyData[2];
        int[] data = current_level_enemys [enemyID] as int[];

        EnemyDoing enemyDoing = Enemy_Instant.GetComponent (typeof(EnemyDoing)) as EnemyDoing;
        enemyDoing.SetHP (data[2]);
        enemyDoing.SetWeaponDamage (data[3]);

        Enemy_Instant.SetActiveRecursively(false);

        return Enemy_Instant;
    }

    /// <summary>
    /// Runs each frame while enemies remain to spawn and spawns at most one per frame, when the
    /// seconds since the wave began pass the next enemy's spawn time. Since times are sorted, spawn
    /// times 0.4, 1.1 and 2.7 bring the enemies out in that order.
    /// </summary>
    public override void generateEnemy()
    {
        if (generateEnemyCount > 0) {
            generateEnemyTime += Time.deltaTime;
            Hashtable generateData = current_level_waves_data[currentWaveIndex-1] as Hashtable;
            Array currentEnemyData = generateData[currentEnemyIndex] as Array;

            float period = (float)currentEnemyData[0];

            if ( generateEnemyTime > period) {
                if (currentEnemyCount < 0)
                    currentEnemyCount = 0;

                EnemyObject [currentEnemyIndex].SetActiveRecursively(true);

                // An enemy spawned during big head mode gets only the time left: 3 s into an 8 s
                // mode it gets 5 s.
                if(isBigHeadMode){
                    EnemyExtraDoing enemyExtraDoing = EnemyObject [currentEnemyIndex].GetComponent (typeof(EnemyExtraDoing)) as EnemyExtraDoing;
                    enemyExtraDoing.SetBigHeadMode(BigHeadTime - BigHeadTimeCnt);
                }

                --generateEnemyCount;
                ++currentEnemyCount;
                ++currentEnemyIndex;

                if (Debug.isDebugBuild)
                    Debug.Log ("generateEnemy generateEnemyCount = " + generateEnemyCount);
            }
        }
    }

    /// <summary>
    /// The shorter overloads fill the missing flags with false and end in the six-flag version.
    /// </summary>
    public override void killEnemy(GameObject gameObject , bool updateKill , bool isGunShot)
        { killEnemy(gameObject , updateKill , isGunShot ,false, false);}
    public override void killEnemy(GameObject gameObject , bool updateKill , bool isGunShot , bool isHeadShot)
        { killEnemy(gameObject , updateKill , isGunShot ,isHeadShot, false);}
    public override void killEnemy(GameObject gameObject , bool updateKill , bool isGunShot , bool isHeadShot , bool isFlashed)
        { killEnemy(gameObject , updateKill , isGunShot ,isHeadShot, isFlashed, false);}
    /// <summary>
    /// Each death lowers the live count and both left counts once, even when updateKill is false
    /// and no kill is credited; clearing isLastErase makes the next wave wait the normal interval.
    /// </summary>
    public override void killEnemy(GameObject gameObject , bool updateKill , bool isGunShot , bool isHeadShot , bool isFlashed , bool isMGL)
    {

        if (Debug.isDebugBuild)
            Debug.Log (gameObject.name + " be killed!");

        --currentEnemyCount;
        this.updateKill(gameObject , updateKill , isGunShot , isHeadShot , isFlashed , isMGL);
        updateLeft();

        isLastErase = false;
    }

    /// <summary>
    /// An escape lowers the same counts as a death but gives no credit or drop, and lets the next
    /// wave start without the interval.
    /// </summary>
    public override void eraseEnemy(GameObject gameObject)
    {
        if (Debug.isDebugBuild)
            Debug.Log (gameObject.name + " run away!!");
        --currentEnemyCount;
        updateLeft();

        isLastErase = true;
    }

    /// <summary>
    /// When updateKill is true, credits the kill to a weapon slot: gun kills to the current weapon
    /// mode, with head shots counted too; flashed kills also add to weaponKills[2] and the flash
    /// combo; MGL kills go to slot 0 and all other kills to slot 2. Drops, score and money are
    /// applied on every call, credited or not.
    /// </summary>
    public override void updateKill (GameObject gameObject , bool updateKill , bool isGunShot , bool isHeadShot , bool isFlashed , bool isMGL)
    {
        if (updateKill) {
            playerInfo.updateKill ();
            if(isGunShot){
                int currentWeaponMode = inputControl.getWeaponMode();
                ++playerInfo.weaponKills[currentWeaponMode];
                if(isHeadShot)
                    ConstInstance.updateHeadShotKill();

                if(isFlashed){
                    ++playerInfo.currentFlashedKillCombo;
                    ++playerInfo.weaponKills[2];
                    if (Debug.isDebugBuild)
                        Debug.Log("currentFlashedKillCombo = " + playerInfo.currentFlashedKillCombo);
                }
            }else if(isMGL){
                if(isFlashed){
                    ++playerInfo.currentFlashedKillCombo;
                    ++playerInfo.weaponKills[2];
                    if (Debug.isDebugBuild)
                        Debug.Log("currentFlashedKillCombo = " + playerInfo.currentFlashedKillCombo);
                }
                ++playerInfo.weaponKills[0];
            }else
                ++playerInfo.weaponKills[2];
        }

        // The enemy must carry an EnemyAI_Base whose enemyID is in this level's table.
        enemyAI = gameObject.GetComponent (typeof(EnemyAI_Base)) as EnemyAI_Base;
        int[] enemyInfo = current_level_enemys [enemyAI.enemyID] as int[];

        /* add get Item function */
        int[] enemyData = null;

        enemyData = LevelData.getEnemyData(enemyAI.enemyID);


        // Item-drop units always drop a supply item; army, fly and boss units drop a money item
        // when GameUtility.Rand(0,100) gives less than 8, the same threshold for bosses and the
        // rest.
        if(enemyData[LevelData.ENEMY_DATA_UNIT_TYPE] == LevelData.ENEMY_UNIT_ITEMDROP)
            generateItem(gameObject);
        else if (       enemyData[LevelData.ENEMY_DATA_UNIT_TYPE] == LevelData.ENEMY_UNIT_ARMY
                        || enemyData[LevelData.ENEMY_DATA_UNIT_TYPE] == LevelData.ENEMY_UNIT_FLY
                        || enemyData[LevelData.ENEMY_DATA_UNIT_TYPE] == LevelData.ENEMY_UNIT_BOSS) {
            if(GameUtility.Rand(0,100) < ((enemyData[LevelData.ENEMY_DATA_UNIT_TYPE] == LevelData.ENEMY_UNIT_BOSS)? 8:8))
                generateMoneyItem (gameObject, enemyInfo[5]);
        }

        playerInfo.killScore += enemyInfo[4];
        playerInfo.killMoney += enemyInfo[5];
        if (Debug.isDebugBuild)
            Debug.Log ("generateEnemy killScore = " + enemyInfo[4] + ", killMoney = " + enemyInfo[5]);

        // Floating text appears only when score and money are both negative (red and orange), or
        // else for a head shot; other kills show nothing here.
        if (enemyInfo[4] < 0 && enemyInfo[5] < 0) {
            //if cost a negative value
            TextMesh scoreText = (TextMesh)Instantiate(gui_hitScore);
            scoreText.gameObject.active = true;
            scoreText.transform.position = gameObject.transform.position;
            scoreText.text = ""+enemyInfo[4];
            scoreText. renderer. material. color = Color.red;

            TextMesh moneyText = (TextMesh)Instantiate(gui_hitMoney);
            moneyText.gameObject.active = true;
            moneyText.transform.position = gameObject.transform.position;
            moneyText.text = "$"+enemyInfo[5];
            moneyText. renderer. material. color = new Color(1.0f, 0.5f, 0f);
        }else if (isHeadShot) {
            if(ConstInstance.buildLocal == Local.en_US){
                TextMesh scoreText = (TextMesh)Instantiate(gui_hitScore);
                scoreText.gameObject.active = true;
                scoreText.transform.position = gameObject.transform.position;
                scoreText.text = "Head Shot";
                scoreText. renderer. material. color = Color.red;
            }else{
                MeshFilter hitImage = (MeshFilter)Instantiate(gui_hitTexture);
                hitImage.gameObject.active = true;
                hitImage.transform.position = gameObject.transform.position;
                hitImage.renderer.material.mainTexture = (Texture2D)Resources.Load(hitTexture_Name[0] ,typeof(Texture2D));
            }
        }
    }

    /// <summary>
    /// Picks a drop by weight: a list holds each eligible type index repeated by its weight for the
    /// current game mode, and one entry is drawn at random. The first three types count only when
    /// checkSupplyInfo flags them; Scope and SlowMotion always count. With weights 2, 3 and 1 for
    /// the first three, 1 each for Scope and SlowMotion, and the second type unflagged, the list
    /// has 5 entries and the first type comes up 2 times in 5.
    /// </summary>
    public override void generateItem(GameObject gameObject)
    {
        bool[] supplyInfo = playerInfo.checkSupplyInfo();
        int itemWeight = LevelData.DropItemWeight[(int)ConstInstance.gameMode][(int)DropItem.Scope]
                            + LevelData.DropItemWeight[(int)ConstInstance.gameMode][(int)DropItem.SlowMotion];
        for(int i=0;i<3;++i)
            if(supplyInfo[i])
                itemWeight += LevelData.DropItemWeight[(int)ConstInstance.gameMode][i];

        int[] weightArray = new int[itemWeight];

        int index = 0;
        for(int i=0;i<5;++i)
            if((i<3 && supplyInfo[i])
                    || (i == (int)DropItem.Scope || i == (int)DropItem.SlowMotion)){
                for(int j = 0;j<LevelData.DropItemWeight[(int)ConstInstance.gameMode][i];++j){
                    weightArray[index] = i;
                    ++index;
                }
            }

        int type = weightArray[UnityEngine.Random.Range(0,itemWeight)];
        GameObject Item_Instant = (GameObject)Instantiate(Resources.Load("Prefab/Item/Item_" + LevelData.Drop_Item_Prefab[type]));
        Item_Instant.name = "Item_" + LevelData.Drop_Item_Prefab[type];
        Item_Instant.transform.position = gameObject.transform.position + Vector3.up*1f;

        ItemHandler itemHandler = null;

        //check collider or not
        if(Item_Instant.renderer != null){
            itemHandler = (ItemHandler)Item_Instant.AddComponent (typeof(ItemHandler));
            itemHandler.itemType = (DropItem)type;
        }else
        {
            Transform[] allChildren = Item_Instant.GetComponentsInChildren<Transform>();
            foreach(Transform child in allChildren)
                if(child.rigidbody != null && child.gameObject != Item_Instant){
                    itemHandler = (ItemHandler)child.gameObject.AddComponent (typeof(ItemHandler));
                    itemHandler.itemType = (DropItem)type;
                    child.rigidbody.AddForce(Vector3.up * 150f + Vector3.forward*50f);
                    break;
                }
        }
    }

    /// <summary>
    /// Like generateItem but draws Cash or Gold by their weights, and gives the item the enemy's
    /// money value, which hitItem later multiplies. Returns without a drop when both weights are 0.
    /// </summary>
    public override void generateMoneyItem(GameObject gameObject , int money)
    {
        int itemWeight = LevelData.DropItemWeight[(int)ConstInstance.gameMode][(int)DropItem.Cash]
                            + LevelData.DropItemWeight[(int)ConstInstance.gameMode][(int)DropItem.Gold];
        if(itemWeight == 0) return;
        int[] weightArray = new int[itemWeight];

        int index = 0;
        for(int i=(int)DropItem.Cash;i<(int)DropItem.Gold+1;++i){
            for(int j = 0;j<LevelData.DropItemWeight[(int)ConstInstance.gameMode][i];++j){
                weightArray[index] = i;
                ++index;
            }
        }

        int type = weightArray[UnityEngine.Random.Range(0 , itemWeight)];
        GameObject Item_Instant = (GameObject)Instantiate(Resources.Load("Prefab/Item/Item_" + LevelData.Drop_Item_Prefab[type]));
        Item_Instant.name = "Item_" + LevelData.Drop_Item_Prefab[type];
        Item_Instant.transform.position = gameObject.transform.position + Vector3.up*1f;

        ItemHandler itemHandler = null;

        //check collider or not
        if(Item_Instant.renderer != null)
            itemHandler = (ItemHandler)Item_Instant.AddComponent (typeof(ItemHandler));
        else
        {
            Transform[] allChildren = Item_Instant.GetComponentsInChildren<Transform>();
            foreach(Transform child in allChildren)
                if(child.collider != null && child.gameObject != Item_Instant){
                    itemHandler = (ItemHandler)child.gameObject.AddComponent (typeof(ItemHandler));
                    break;
                }
        }

        itemHandler.itemType = (DropItem)type;
        itemHandler.SetMoney(money);

    }

    /// <summary>
    /// Applies a picked-up item and shows its label over it: a texture for Scope and SlowMotion in
    /// non-en_US builds, text otherwise. Medic heals 40 percent of MAX_HP (100 for a MAX_HP of
    /// 250), Ammo and Grenade add supply to slots 0 and 2, Cash and Gold pay 2 and 3 times the
    /// money value, Scope and SlowMotion start their timed modes. DropItem.nothing returns at once.
    /// </summary>
    public override void hitItem(DropItem _itemType, GameObject gameObject , int money)
    {
        if(_itemType == DropItem.nothing) return;
        MeshFilter hitImage = null;
        TextMesh textMesh = null;
        if((_itemType == DropItem.Scope || _itemType == DropItem.SlowMotion)
                && ConstInstance.buildLocal != Local.en_US){
                hitImage = (MeshFilter)Instantiate(gui_hitTexture);
                hitImage.gameObject.active = true;

                animated3DText = hitImage.GetComponent (typeof(Animated3DText)) as Animated3DText;
                animated3DText.targetTransform = gameObject.transform;
                animated3DText.posShift = new Vector3(0f,0.5f,0f);
            }else{
                textMesh = (TextMesh)Instantiate(gui_hitScore);
                textMesh.gameObject.active = true;

                animated3DText = textMesh.GetComponent (typeof(Animated3DText)) as Animated3DText;
                animated3DText.targetTransform = gameObject.transform;
                animated3DText.posShift = new Vector3(0f,0.5f,0f);
            }

        switch(_itemType){
        case DropItem.Medic:
            textMesh.text = "+"+Mathf.RoundToInt(PlayerInfo.MAX_HP * 40/100);
            textMesh. renderer. material. color = Color.red;
            playerInfo.updateHP(PlayerInfo.MAX_HP * 40/100);
            gui_playerHP.text = string.Format("{0:000}",playerInfo.hp);
            break;
        case DropItem.Ammo:
            textMesh.text = "+"+LevelData.ItemFullData[0][playerInfo.EquipmentIndex[0]][LevelData.ITEM_SUBITEM_SUPPLY];
            textMesh. renderer. material. color = new Color(1.0f, 0.5f, 0f);
            playerInfo.addSupplyBullet(0);
            inputControl.updateBulletText(0);
            break;
        case DropItem.Grenade:
            textMesh.text = "+"+LevelData.ItemFullData[2][playerInfo.EquipmentIndex[2]][LevelData.ITEM_SUBITEM_SUPPLY];
            textMesh. renderer. material. color = new Color(1.0f, 0.5f, 0f);
            playerInfo.addSupplyBullet(2);
            inputControl.updateBulletText(2);
            break;
        case DropItem.Scope:
            if(ConstInstance.buildLocal == Local.en_US){
                textMesh.text = "BIG HEAD";
                textMesh. renderer. material. color = Color.blue;
            }else{
                hitImage.renderer.material.mainTexture = (Texture2D)Resources.Load(hitTexture_Name[1] ,typeof(Texture2D));
            }
            isBigHeadMode = true;
            BigHeadTimeCnt = 0;
            EnemyExtraDoing enemyExtraDoing = null;
            // Enemies spawned so far get the full duration; those still to come get what is left
            // when generateEnemy switches them on.
            for(int i = 0 ;i<currentEnemyIndex;++i)
                if(EnemyObject[i]){
                    enemyExtraDoing = EnemyObject [i].GetComponent (typeof(EnemyExtraDoing)) as EnemyExtraDoing;
                    if(enemyExtraDoing)
                        enemyExtraDoing.SetBigHeadMode(BigHeadTime);
                }
            break;
        case DropItem.SlowMotion:
            if(ConstInstance.buildLocal == Local.en_US){
                textMesh.text = "SLOW MOTION";
                textMesh. renderer. material. color = Color.blue;
            }else
                hitImage.renderer.material.mainTexture = (Texture2D)Resources.Load(hitTexture_Name[2] ,typeof(Texture2D));

            isSlowMotionMode = true;
            slowMotionTimeCnt = 0;
            // Scaled time now runs slower; Update counts this mode in real time and setPause
            // restores this scale on resume.
            Time.timeScale = LevelData.SLOW_MOTION_NUMBER;
            break;
        case DropItem.Cash:
            textMesh.text = "$"+(money *2);
            textMesh. renderer. material. color = new Color(1.0f, 0.5f, 0f);
            playerInfo.killMoney += money*2;
            break;
        case DropItem.Gold:
            textMesh.text = "$"+(money *3);
            textMesh. renderer. material. color = new Color(1.0f, 0.5f, 0f);
            playerInfo.killMoney += money*3;
            break;
        }
        ++playerInfo.hitItemCount;

        // Removes the item after 0.1 s; when the handler sits on a child, its parent is destroyed
        // instead, taking the child with it.
        if(gameObject.transform.parent != null)
            Destroy(gameObject.transform.parent.gameObject , 0.1f);
        else
            Destroy(gameObject , 0.1f);
    }

    /// <summary>
    /// Called on every death and escape; lowers the wave and whole-plan counts. Campaign refreshes
    /// its total at once, while the Survival display changes only per wave.
    /// </summary>
    public override void updateLeft()
    {
        --LeftEnemyCount;
        if (gui_leftCount) gui_leftCount.text = "En:" + LeftEnemyCount;
        --generateTotalEnemyCount;
        if(ConstInstance.gameMode == GameMode.Campaign)
            updateTotalLeft();
    }

    /// <summary>
    /// Campaign shows enemies left in the whole level; Survival shows waves started, total minus
    /// left. Both are padded to three digits, so 7 shows as 007.
    /// </summary>
    public override void updateTotalLeft()
    {
        if(ConstInstance.gameMode == GameMode.Campaign)
            gui_playerKill.text = String.Format("{0:000}",generateTotalEnemyCount);
        else
            gui_waveLeft.text = String.Format("{0:000}",(survival_wave_totalcount - survival_wave_leftcount));
    }

    /// <summary>
    /// No damage after game over or in unDeadMode. When PlayerInfo.applyDamage returns false the
    /// level ends as failed; the hit flash and the HP and defense text still update on that frame.
    /// </summary>
    public override void applyDamage(float damage)
    {
        if (isGameOver || ConstInstance.unDeadMode)
            return;

        if( !playerInfo.applyDamage(damage) )
            StartCoroutine(setGameOver (true));

        AnimatedCameraMask.animate ();
        gui_playerHP.text = String.Format("{0:000}",playerInfo.hp);
        gui_playerDefent.text = String.Format("{0:000}",playerInfo.defent);

    }

    public override void updateShot()
    {
        playerInfo.updateShot();
        if (gui_totalShot) gui_totalShot.text = "TS:"+playerInfo.totalShotCount;
        // The rate is rounded to the nearest percent: 7 hits in 9 shots shows 78%. No shots shows 0
        // instead of dividing by zero.
        if (gui_hitRate) gui_hitRate.text = "HR:"+((playerInfo.totalShotCount <= 0)?0:Mathf.RoundToInt((playerInfo.hitCount*100f)/playerInfo.totalShotCount))+"%";
    }

    /// <summary>
    /// The rate text is refreshed only on a hit; after a miss it changes when updateShot runs.
    /// </summary>
    public override void updateHit (bool isHit)
    {
        playerInfo.updateHit(isHit);
        if (isHit) {
            if(gui_totalHit) gui_totalHit.text = "TH:"+playerInfo.hitCount;
            if (gui_hitRate) gui_hitRate.text = "HR:"+((playerInfo.totalShotCount <= 0)?0:Mathf.RoundToInt((playerInfo.hitCount*100f)/playerInfo.totalShotCount))+"%";
        }
    }

    public override void updateheadShot ()
    {
        playerInfo.updateheadShot();
        if (gui_headShot) gui_headShot.text = "HS:"+playerInfo.headShotCount;
    }

    /// <summary>
    /// Ends the level. Slow motion is cancelled first so the wait lasts real seconds: 1.5 s after a
    /// clear, 0.5 s after death. isGameOver is set before the wait, so damage and wave logic stop
    /// at once. It then darkens the view, shows overlay 2 or 3 and hands the results to the result
    /// panel, which Update opens once gameOverTimePeriod has passed since the start and the overlay
    /// is gone.
    /// </summary>
    public virtual IEnumerator setGameOver(bool isDead) {

        if(isSlowMotionMode)
            Time.timeScale = 1f;

		isGameOver = true;            
		gameOverTimePass = Time.realtimeSinceStartup;
		gameOverFrameCount = 0;

			gameResult = (isDead) ? GAME_RESULT.LEVEL_FAIL : GAME_RESULT.LEVEL_CLEAR;
			inputControl.lockKey(true);

			yield return new WaitForSeconds((!isDead)?1.5f:0.5f);

			AnimatedCameraMask.SetBlackMask(true);
			AddShowStageLevelObject(2+(int)gameResult);

			int[] result = playerInfo.getResult();
			// In Survival result[0] becomes waves finished: with 13 waves in total and 5 left, 8
			// were started, giving 7 after a death and 8 otherwise.
			if(ConstInstance.gameMode == GameMode.Survival)
				result[0] = survival_wave_totalcount - survival_wave_leftcount - ((isDead)?1:0);

            gameResultHandler.updateResults(result, isDead);
    }

    //Preallocation for Memory Spike , temprary solution
    public override void preAllocation()
    {
        // Allocates 1024 arrays of 1024 bytes, about 1 MB, and drops every reference at once, so
        // all of it is garbage for the next collection.
        object[] ObjectArray  = new object[1024];
        for (int i = 0;i < 1024;i++)
            ObjectArray[i] = new byte[1024];

        ObjectArray = null;
    }

    public override void Pause() {isPause= true;}
    public override void Resume() {isPause= false;}

    /// <summary>
    /// Pausing stops this component, input and every object tagged Tag_Enemy, collects garbage and
    /// sets timeScale to 0. Resuming restores slow-motion or normal speed and leaves input paused
    /// while a stage overlay is up, since AddShowStageLevelObject paused aiming for it.
    /// </summary>
    public override void setPause(bool pause)
    {
        if (pause) {
            Pause ();
            inputControl.Pause ();
            System.GC.Collect();
        } else {
            Resume ();
            if(myShowStageLevelObject == null)
                inputControl.Resume ();
            preAllocation ();
        }

        GameObject[] enemyArray = GameObject.FindGameObjectsWithTag("Tag_Enemy");
        for(int i = 0;i<enemyArray.Length;++i)
            if(enemyArray[i]){
                enemyAI = enemyArray[i].GetComponent (typeof(EnemyAI_Base)) as EnemyAI_Base;
                if(enemyAI != null)
                    if(pause)
                        enemyAI.Pause ();
                    else
                        enemyAI.Resume ();
            }

        Time.timeScale = (pause)?0:((isSlowMotionMode)?LevelData.SLOW_MOTION_NUMBER:1);
    }

    /// <summary>
    /// Fills the HUD from the current counts and PlayerInfo, shows the Campaign or Survival counter
    /// panel through the labels' parents, and hides the floating-text templates. Level numbers are
    /// shown 1-based: indices 0 and 2 show as Lv:1-3.
    /// </summary>
    public override void resetGUI()
    {
        if (gui_levelCount) gui_levelCount.text = "Lv:" + (ConstInstance.mainLevelSelectIndex[(int)ConstInstance.gameMode] + 1) + "-" + (ConstInstance.subLevelSelectIndex +1);
        if (gui_waveCount) gui_waveCount.text = "W:" + currentWaveIndex;
        if (gui_leftCount) gui_leftCount.text = "En:" + LeftEnemyCount;
        if (gui_totalShot) gui_totalShot.text = "TS:"+playerInfo.totalShotCount;
        if (gui_totalHit) gui_totalHit.text = "TH:"+playerInfo.hitCount;
        if (gui_hitRate) gui_hitRate.text = "HR:"+((playerInfo.totalShotCount <= 0)?0:Mathf.Round((playerInfo.hitCount*100f)/playerInfo.totalShotCount))+"%";
        if (gui_headShot) gui_headShot.text = "HS:"+playerInfo.headShotCount;

        gui_playerKill.transform.parent.gameObject.SetActiveRecursively(ConstInstance.gameMode == GameMode.Campaign);
        gui_waveLeft.transform.parent.gameObject.SetActiveRecursively(!(ConstInstance.gameMode == GameMode.Campaign));
        updateTotalLeft();

        gui_playerHP.text = String.Format("{0:000}",playerInfo.hp);
        gui_playerDefent.text = String.Format("{0:000}",playerInfo.defent);


        // The templates are hidden; each copy made of one is shown where it is made.
        gui_hitMoney.gameObject.active = false;
        gui_hitScore.gameObject.active = false;
        // The texture template is hidden only in non-en_US builds, which are the only ones that
        // clone it.
        if(ConstInstance.buildLocal != Local.en_US)
            gui_hitTexture.gameObject.active = false;
    }

    /// <summary>
    /// Rebuilds the pools only when the effect level changed since the last call, with sizes
    /// 5/5/5/40/8 for High, 3/3/3/20/4 for Normal and 2/2/2/5/1 otherwise, in the order bomb,
    /// object, effect, shell, audio. The input control mode is reapplied on every call.
    /// </summary>
    public override void resetEffect()
    {

        if (Debug.isDebugBuild)
            Debug.Log("resetEffect() = " + ConstInstance.getEffectLevel());

        if(effectLevel != ConstInstance.getEffectLevel()){
            effectLevel = ConstInstance.getEffectLevel();
            if(ConstInstance.getEffectLevel() == Effect_Level.High){
                BombEffectAmountManager.Init(5);
                ObjectAmountManager.Init(5);
                EffectAmountManager.Init(5);
                ShellAmountManager.Init(40);
                AudioAmountManager.Init(8);
            }
            else if(ConstInstance.getEffectLevel() == Effect_Level.Normal){
                BombEffectAmountManager.Init(3);
                ObjectAmountManager.Init(3);
                EffectAmountManager.Init(3);
                ShellAmountManager.Init(20);
                AudioAmountManager.Init(4);
            }
            else {
                BombEffectAmountManager.Init(2);
                ObjectAmountManager.Init(2);
                EffectAmountManager.Init(2);
                ShellAmountManager.Init(5);
                AudioAmountManager.Init(1);
            }

            // Impact effects are off at Low and on again at Normal and High.
            bool isOpenEffect = effectLevel != Effect_Level.Low;
            // Needs a WeaponsManager on this same object.
            WeaponsManager weaponsManager = (WeaponsManager)GetComponent("WeaponsManager");
            weaponsManager.SetOpenWoodEffect(isOpenEffect);
            weaponsManager.SetOpenMetalEffect(isOpenEffect);
            weaponsManager.SetOpenConcreteEffect(isOpenEffect);
            weaponsManager.SetOpenBloodEffect(isOpenEffect);
            weaponsManager.SetOpenBulletMarkEffect(isOpenEffect);
        }
        inputControl.setControlMode();
    }
    public override void reset()
    {
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Outside the tutorial this opens or closes the pause menu and re-reads the effect level and
    /// control mode on close. While the tutorial runs, the key ends it instead, which saves and
    /// reloads the level.
    /// </summary>
    public override void showPauseMenu(bool isShowMenu)
    {
        if(teachingStep == (int)TeachingStepKind.Max){
            if(isShowMenu)
                inputControl.PlayOtherSound(0);

            setPause (isShowMenu);
            gamePauseHandler.showGamePause (isShowMenu);
            if(!isShowMenu)
                resetEffect();
        }else{
            inputControl.PlayOtherSound(1);
            TeachingComplete();
        }
    }

    /// <summary>
    /// Clears the static way point and fly path tables and sets the global timeScale back to 1, so
    /// a paused or slowed game does not carry into the next scene.
    /// </summary>
    public override void OnDestroy()
    {
        if (Debug.isDebugBuild)
            Debug.Log (this.name + "-> OnDestroy");
        EnemyWayPoint.clear ();
        EnemyFlyPath.clear ();
        reset ();
    }

    public override float GetEnemyToPlayerOffset ()
    {
        return EnemyToPlayerOffset;
    }

    /// <summary>
    /// Lifts the black mask and shows intro overlay 0.
    /// </summary>
    public override void ShowStageLevelObject()
    {
        AnimatedCameraMask.SetBlackMask(false);
        AddShowStageLevelObject(0);
    }

    public override void DestroyShowStageLevelObject()
    {
        if(myShowStageLevelObject != null)
            Destroy(myShowStageLevelObject);
    }

    /// <summary>
    /// Replaces the current overlay with entry idx at showStageLevelDummy, pauses aiming and sets
    /// isShowStageWord so Update holds spawning until the overlay destroys itself. An idx past the
    /// array or a null entry only logs an error in debug builds.
    /// </summary>
    public override void AddShowStageLevelObject(int idx)
    {
        if(idx >= showStageLevelObject.Length){
            if(Debug.isDebugBuild)
                Debug.LogError(" *GameControl - AddShowStageLevelObject - idx(" + idx + ") >= showStageLevelObject.Length(" + showStageLevelObject.Length + ")");
        }else if (showStageLevelObject [idx] != null) {
            if(myShowStageLevelObject != null)
                Destroy(myShowStageLevelObject);

            // While teachingStep is 0 the Campaign intro is swapped for entry 1, started with only
            // its root active.
            if(     teachingStep == 0
                    && idx == 0){
                myShowStageLevelObject = Instantiate (showStageLevelObject[1] , showStageLevelDummy.position , showStageLevelDummy.rotation ) as GameObject;
                myShowStageLevelObject.SetActiveRecursively (false);
                myShowStageLevelObject.active = true;
            }
            else
            {
                myShowStageLevelObject = Instantiate (showStageLevelObject[idx] , showStageLevelDummy.position , showStageLevelDummy.rotation ) as GameObject;
                // The mode's own intro (0 in Campaign, 1 otherwise) also starts with only its root
                // active; the Campaign one gets the 1-based level and sub-level.
                if(     idx == ((ConstInstance.gameMode == GameMode.Campaign)?0:1)) {
                    myShowStageLevelObject.SetActiveRecursively (false);
                    myShowStageLevelObject.active = true;

                    if(	ConstInstance.gameMode == GameMode.Campaign) {
                        ShowStageEvent showStageEvent = (ShowStageEvent)myShowStageLevelObject.GetComponent ("ShowStageEvent");
                        if (showStageEvent != null) {
                            showStageEvent.SetLevel(ConstInstance.mainLevelSelectIndex[(int)ConstInstance.gameMode]+1,
                                                    ConstInstance.subLevelSelectIndex+1);
                        }
                    }
                }
            }

            inputControl.PauseAim();
            isShowStageWord = true;
        } else if(Debug.isDebugBuild)
            Debug.LogError(" *GameControl - Start - showStageLevelObject is Empty !");
    }

    /// <summary>
    /// Tutorial step machine, active only while teachingStep is not Max and a tutorial handler
    /// exists. It acts on odd steps, each moving to the next even step, at once or after a wait:
    /// 0.1 s at step 1, 2 s at steps 7 and 11, 3 s at step 15, and at step 5 after the first enemy
    /// has reported Stop() for 2 s. Step 17 finishes the tutorial.
    /// </summary>
    public override void TeachingUpdate()
    {
        if(teachingStep != (int)TeachingStepKind.Max && gameTeachingHander != null) {
            if(teachingStep == 1){
                teachingTimeCnt += Time.deltaTime;
                if(teachingTimeCnt > 0.1f){
                    ++teachingStep;
                    gameTeachingHander.SetStepBGNext();
                    teachingTimeCnt = 0;
                }
            }else if (teachingStep == 3){
                ++teachingStep;
                gameTeachingHander.SetStepBGNext();
                gameTeachingHander.EnableAimTexture(true);
            }else if (teachingStep == 5){
                // The wait at step 5 counts only frames on which the first enemy's Stop() returns
                // true.
                if(EnemyObject[0]){
                    EnemyAI_Base enemyAI_script = EnemyObject[0].GetComponent (typeof(EnemyAI_Base)) as EnemyAI_Base;
                    if(enemyAI_script.Stop()){
                        teachingTimeCnt += Time.deltaTime;
                        if(teachingTimeCnt > 2)
                        {
                            teachingTimeCnt = 0;
                            ++teachingStep;
                            gameTeachingHander.EnableAimTexture(false);
                            gameTeachingHander.EnableFireTexture(true);

                            // The fire hint points at the enemy whose x is nearest 0: with enemies
                            // at x = -3, 1.5 and 4 it picks the one at 1.5.
                            Vector3 targetEnemy = Vector3.zero;
                            if(EnemyObject.Length > 0)
                                targetEnemy = EnemyObject[0].transform.position;

                            for (int j = 0; j < EnemyObject.Length; ++j)
                                if (EnemyObject [j]) {
                                    if(Mathf.Abs(targetEnemy.x) > Mathf.Abs(EnemyObject[j].transform.position.x))
                                        targetEnemy = EnemyObject[j].transform.position;

                                    Debug.Log("j : " + j + " , pos:" + targetEnemy + " ,  transform: " + EnemyObject[j].transform.position);
                                }
                            gameTeachingHander.EnableEnemyTexture(true , targetEnemy);
                        }
                    }
                }
            }else if (teachingStep == 7){
                teachingTimeCnt += Time.deltaTime;
                if(teachingTimeCnt > 2)
                {
                    teachingTimeCnt = 0;
                    ++teachingStep;
                    gameTeachingHander.EnableFireTexture(false);
                    gameTeachingHander.EnableEnemyTexture(false , Vector3.zero);
                    gameTeachingHander.SetStepBGNext();
                }
            }else if(teachingStep == 9){
                ++teachingStep;
                gameTeachingHander.SetStepBGNext();
                gameTeachingHander.EnableReloadTexture(true);
            }else if(teachingStep == 11){
                teachingTimeCnt += Time.deltaTime;
                if(teachingTimeCnt > 2){
                    ++teachingStep;
                    teachingTimeCnt = 0;
                    gameTeachingHander.EnableReloadTexture(false);
                    gameTeachingHander.EnableSwitchWTexture(true);
                }
            }else if(teachingStep == 13){
                ++teachingStep;
                gameTeachingHander.EnableSwitchWTexture(false);
                gameTeachingHander.EnableGrenadeTexture(true);
            }else if (teachingStep == 15){
                teachingTimeCnt += Time.deltaTime;
                if(teachingTimeCnt > 3)
                {
                    teachingTimeCnt = 0;
                    ++teachingStep;
                    gameTeachingHander.EnableGrenadeTexture(false);
                    gameTeachingHander.SetStepBGNext();
                }
            }else if (teachingStep == 17){
                ++teachingStep;
                gameTeachingHander.SetStepBGNext();
                TeachingComplete();
            }

            // Every 0.5 s all enemies spawned so far are told to Stop again, on every step of the
            // tutorial.
            teachingEnemyTimeCnt += Time.deltaTime;
            if(teachingEnemyTimeCnt > 0.5f){
                teachingEnemyTimeCnt = 0;
                EnemyAI_Base enemyAI_Base = null;
                for(int i = 0 ; i < currentEnemyIndex ; ++i)
                    if(EnemyObject[i]){
                        enemyAI_Base = EnemyObject[i].GetComponent (typeof(EnemyAI_Base)) as EnemyAI_Base;
                        if(enemyAI_Base)
                            enemyAI_Base.Stop();
                    }
            }
        }
    }

    /// <summary>
    /// Marks the tutorial done, clears the help count, stores player info and the tutorial flag and
    /// writes them to file, then fades over 0.5 s and reloads the current main level scene; with
    /// showHelpCnt at 0, Start no longer picks the help overlay.
    /// </summary>
    public override void TeachingComplete()
    {
        teachingStep = (int)TeachingStepKind.Max;
        playerInfo.showHelpCnt = 0;
        ConstInstance.storeData(StoreDataType.PlayerInfo , true);

        ConstInstance.hasTeaching = 1;
        ConstInstance.storeData(StoreDataType.Teaching, true);
        ConstInstance.writeFile();

        LevelLoadFade.FadeAndLoadLevel(ConstInstance.mainLevelName[(int)ConstInstance.gameMode][ConstInstance.mainLevelSelectIndex[(int)ConstInstance.gameMode]], 0.5f);
    }

    public override void Main(){}
}
