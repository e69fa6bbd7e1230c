/*
 * Runs a wave-based shooting round: it releases enemy waves through troop points under a conveyor
 * object, counts spawned, killed and exited enemies, shows player stats on GUIText labels, and
 * ends the round once enough enemies reach the exit. Update drives the flow each frame: while no
 * stage banner exists it calls NextWave, and after game over it waits a real-time period before
 * pausing and showing the result page. Pausing goes through showPauseMenu and setPause, which
 * freeze time, input and enemies tagged Tag_Enemy together. Start fetches the input control and
 * the two handlers that later calls use, so the other methods expect it to have run.
 */
using UnityEngine;
using Paladin.Util;

///遊戲控制中心
[System.Serializable]
public class SmallGameControl : GameControlBase
{
    /// <summary>
    /// Labels are optional, except gui_Wave, gui_playerHP and gui_ShootDown, which are written
    /// without a null check.
    /// </summary>
    public GUIText gui_leftCount;
    public GUIText gui_totalShot;
	public GUIText gui_totalHit;
    public GUIText gui_headShot;
	public GUIText gui_hitRate;
	public GUIText gui_currentEnemyCount;
	
	public GUIText gui_Wave;
	public GUIText gui_ShootDown;
	public GUIText gui_playerHP;
	
	public GameObject gamePauseObject;//pause game object
	private SmallGamePauseHandler  gamePauseHandler;

	public GameObject gameResultObject;//game result object
	private SmallGameResultHandler gameResultHandler;
	
	/// <summary>
	/// Each texture gets a CustomButton at the same index in Start; clicking any of them opens the
	/// pause menu.
	/// </summary>
	public GUITexture[] menuTextures;
	private Paladin.GUI.CustomButton[] menuButtons;
	
	/// <summary>
	/// Enemies alive in the scene: raised by the cnt passed to subLeftEnemyCount and lowered by
	/// killEnemy and eraseEnemy.
	/// </summary>
	private int currentEnemyCount;//目前敵人數
	/// <summary>
	/// Spawns still due in the current wave: loaded from WaveNumbers and lowered by one per
	/// subLeftEnemyCount call; NextWave only starts a wave when it is 0.
	/// </summary>
	private int LeftEnemyCount;//還剩幾個敵人
	private int killEnemyCount;//已經殺死的敵人
	private int enemyExitCount;//到了終點的敵人

// 敵機戰鬥的波數

    public int[] WaveNumbers;
    /// <summary>
    /// Index into WaveNumbers of the next wave to start; each entry is that wave's spawn total.
    /// </summary>
    private int WaveNumCnt = 0;

    /// <summary>
    /// Keeps climbing after WaveNumCnt is held at the last entry; while it is 0 NextWave skips the
    /// wait between waves.
    /// </summary>
    [HideInInspector]
    public int realWaveNumCnt = 0;//實際的波數計數器，清掃模式用
	public GameObject ConveyorObject;
	
    public float EnemyToPlayerOffset = 1.0f;// 將 Player 到瞄準線的距離加上此值才是 Enemy 到 Player 的直線距離

// 反射用物件    
    private InputControl inputControl;

// 特效記錄
    private Effect_Level effectLevel = Effect_Level.Unknown;

//end
	private float gameOverTimePeriod = 3.0f;// 遊戲結束後停留顯示敵人行走過程的時間 (Sec)
	private int gameOverFrameCount = 0;
	/// <summary>
	/// Time.realtimeSinceStartup at game over; real time is not affected by Time.timeScale.
	/// </summary>
	private float gameOverTimePass = 0.0f;
	private bool isGameOver = false;//過關 or 失敗
	// default value is Game_Fail
	private GAME_RESULT gameResult = GAME_RESULT.LEVEL_FAIL;

//results
	[HideInInspector]
	public string[] gameResultText = {"LEVEL FAILED", "LEVEL CLEAR"};
	/// <summary>
	/// Shared stats object from ConstInstance, reset in Awake and read by every label update.
	/// </summary>
	private PlayerInfo playerInfo;

//第幾階段
	public Transform showStageLevelDummy;//顯示第幾個階段位置
	public GameObject[] showStageLevelObject;//顯示第幾個階段物件
	private GameObject myShowStageLevelObject; //顯示階段

	/// <summary>
	/// True from a banner's spawn until Update sees it destroyed, at which point aiming resumes.
	/// </summary>
	private bool isShowStageWord = false;//是否正在顯示階段文字

	/// <summary>
	/// Exits that end the round, also the maximum of the HP label: with 10 and 3 exits the label
	/// reads "7/10".
	/// </summary>
	public int exitCount = 10;

	//check next wave time
	public float waitNextWaveTime = 3.0f;
	/// <summary>
	/// Seconds of Time.deltaTime gathered between waves; set back to 0 when a wave starts.
	/// </summary>
	private float waitNextWaveTimeCnt = 0;
	
	/// <summary>
	/// Replaces any current banner with an instance of prefab idx at the dummy's pose; idx 0 is
	/// used at start and 1 at game over. While a banner exists Update does not call NextWave and
	/// aim stays paused.
	/// </summary>
	public override void AddShowStageLevelObject(int idx){		
		//越界檢查
		if(idx >= showStageLevelObject.Length){
			if(Debug.isDebugBuild)
				Debug.LogError(" *GameControl - AddShowStageLevelObject - idx(" + idx + ") >= showStageLevelObject.Length(" + showStageLevelObject.Length + ")");
		}
		else if(showStageLevelObject[idx]!=null){
			if(myShowStageLevelObject!=null)
				GameObject.Destroy(myShowStageLevelObject);
			myShowStageLevelObject = (GameObject)Instantiate(showStageLevelObject[idx], 
																showStageLevelDummy.position, 
				               											showStageLevelDummy.rotation);
			//first load need to set menu active false
			if(idx == 0){
				// For the start banner every child is deactivated and only the root is active
				// again.
				myShowStageLevelObject.SetActiveRecursively(false);
				myShowStageLevelObject.active = true;	
			}
			
			inputControl.PauseAim();//暫停瞄準
			
			isShowStageWord = true;	
		}
		else{
			if(Debug.isDebugBuild)
				Debug.LogError(" *SmallGameControl - Start - showStageLevelObject is Empty !");
		}
	}
	
    /// <summary>
    /// Resets the shared player stats; Awake runs before Start, so resetGUI there reads the cleared
    /// values.
    /// </summary>
    public override void Awake()
    {
        useGUILayout = false;
		
		playerInfo = ConstInstance.getPlayerInfo();
		playerInfo.resetGameInfo();

        if (Debug.isDebugBuild)
            Debug.Log(" SmallGameControl Awake"); 
    }
    
    public override void Start()
    {
		base.Start();
        if (Debug.isDebugBuild)
            Debug.Log("SmallGameControl Start()");

        preAllocation();

        inputControl = (InputControl)GetComponent(typeof(InputControl));

		//get small game pause script
		gamePauseHandler = (SmallGamePauseHandler)gamePauseObject.GetComponent(typeof(SmallGamePauseHandler));
		// Showing then hiding leaves each page hidden but runs its show path once; for the pause
		// handler that creates the ad viewer and, with xplayUI present, registers the menu items.
		gamePauseHandler.showGamePause(true);		
		gamePauseHandler.showGamePause(false);
		//get small game result script
		gameResultHandler = (SmallGameResultHandler)gameResultObject.GetComponent(typeof(SmallGameResultHandler));
		gameResultHandler.showGameResult(true);
		gameResultHandler.showGameResult(false);

		//init GUI
		menuButtons = new Paladin.GUI.CustomButton[menuTextures.Length];
        for(var i = 0; i<menuTextures.Length; i++)
			menuButtons[i] = new Paladin.GUI.CustomButton(menuTextures[i]); 

		
        resetGUI();
        resetEffect();
		
		//show menu for start game
		AddShowStageLevelObject(0);
    }

    public override void Update()
    {	
        // Nothing advances while paused; setPause(true) after game over makes this return on later
        // frames, so the result page is shown once.
        if (isPause) return;

		//check menu dissappear
		if(myShowStageLevelObject==null)
			NextWave();
			
        if (isGameOver)
        {
            // Example: with gameOverTimePeriod 3, game over at real time 40.0 shows the result
            // page on the first unpaused frame after 43.0.
            if (Time.realtimeSinceStartup > gameOverTimePass + gameOverTimePeriod)//時間到
            {
                // Play true game result show. //
                setPause(true);

				//game result page                
				gameResultHandler.showGameResult(true);
				gameResultHandler.checkUnlockPopUp();
				
				AnimatedCameraMask.SetBlackMask(false);
            }
        }
        else
        {// 按下鍵盤或點擊按鈕離開 //
            // ESC or a click on any menu texture opens the pause menu; the return skips the banner
            // check for that frame.
            if (Utility.onExit_check())// ESC 鍵離開主畫面 //
            {
				showPauseMenu(true);
			}
			else
			{
				// 按下按鈕離開 //
	            for(var i = 0; i<menuTextures.Length; i++)
	            {
		            if(Utility.onButtonFocused_check(menuButtons[i], ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED)
			            && Utility.onButtonClicked_check(menuButtons[i], ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
			      	{
						showPauseMenu(true);	
						return;
			      	}
	            }
	 
				// Aim was paused when the banner spawned; it is resumed here once the banner
				// object no longer exists.
				if(isShowStageWord){
					//大招玩法中文字消失時回復原本玩法
					if(myShowStageLevelObject==null){
						isShowStageWord = false;
						inputControl.ResumeAim();//開始瞄準
					}
				}
			}
        }
    }

// 下一波敵人
    public override void NextWave()
    {
        // Example with WaveNumbers {5, 8}: the first call loads 5 and sets WaveNumCnt 1 and the
        // wave label 001; after five spawns, all enemies gone and waitNextWaveTime seconds, 8
        // loads and WaveNumCnt becomes 2; the else branch then sets it to 1, so 8 plays again as
        // wave 003, and so on.
        if (WaveNumCnt < WaveNumbers.Length)
        {
            if (LeftEnemyCount == 0)
            {
                // Troops are stopped on every call while the wait between waves runs, not only
                // once.
                TroopsPointBase[] troops = ConveyorObject.GetComponentsInChildren<TroopsPointBase>();
                for (var i = 0; i < troops.Length; i++)
                    troops[i].SetStopState();

                if (realWaveNumCnt > 0)
                {
                    // Waves after the first wait until every live enemy is killed or has exited,
                    // then for waitNextWaveTime seconds.
                    if (currentEnemyCount > 0) return;
                    waitNextWaveTimeCnt += Time.deltaTime;
                    if (waitNextWaveTimeCnt < waitNextWaveTime) return;
                }

                LeftEnemyCount = WaveNumbers[WaveNumCnt];
                troops = ConveyorObject.GetComponentsInChildren<TroopsPointBase>();
                for (var i = 0; i < troops.Length; i++)
                {
                    // Every troop point gets the same wave index before being set to play.
                    troops[i].SetWave(WaveNumCnt);
                    troops[i].SetPlayState();
                }
                waitNextWaveTimeCnt = 0;
                WaveNumCnt++;
                updateWave();
            }
        }
        else if (LeftEnemyCount == 0)
        {
            // Past the last entry, the branch above plays the last wave again as a new wave.
            WaveNumCnt = WaveNumbers.Length - 1;
        }
    }

// 殺死敵人後調用
    public override void killEnemy(GameObject gameObject)
    {
        if (Debug.isDebugBuild)
            Debug.Log(gameObject.name + " be killed!");
        // A kill lowers the live count and adds to the kill stats through updateKill.
        currentEnemyCount--;
		if(gui_currentEnemyCount)
			gui_currentEnemyCount.text = "CEn:"+currentEnemyCount;
		updateKill();
    }
    
	public override void eraseEnemy(GameObject gameObject)
	{
		// An enemy reaching the exit lowers the live count and takes one off the HP label.
		currentEnemyCount--;
		if(gui_currentEnemyCount)
			gui_currentEnemyCount.text = "CEn:"+currentEnemyCount;
		enemyExitCount++;
		gui_playerHP.text = string.Format("{0:0}"+"/"+"{1:0}", exitCount-enemyExitCount, exitCount);
		// The isGameOver check keeps exits after the limit from calling setGameOver again.
		if(!isGameOver && enemyExitCount >= exitCount){
			setGameOver(false);
		}
	}
	
	// 更新擊破數
	public override void updateKill(){
		// The label uses three digits from playerInfo.kill: 7 shows "007".
		killEnemyCount++;
		playerInfo.updateKill();
		gui_ShootDown.text = string.Format("{0:000}", playerInfo.kill);
	}
	
	// 更新波數
	public override void updateWave(){
		// Only realWaveNumCnt feeds the label, so repeated last waves still count up.
		realWaveNumCnt++;// for sweep mode
		gui_Wave.text = string.Format("{0:000}", realWaveNumCnt);
	}

//    <敵人> 增加/減少
    public override void subLeftEnemyCount(int cnt) {
		currentEnemyCount += cnt;
        // Only one is taken from the pending count whatever cnt is: a call with cnt 3 adds 3 live
        // enemies but counts as one spawn of the wave.
        LeftEnemyCount -= 1; // 待計算數

	    if(gui_leftCount)
          	gui_leftCount.text = "En:" + LeftEnemyCount;
	    	

    	if(gui_currentEnemyCount)
			gui_currentEnemyCount.text = "CEn:"+currentEnemyCount;
    }
    
    public override int GetLeftEnemyCount() {
        return (LeftEnemyCount);
    }
// 修改 GUI
    public override void updateShot() {
        playerInfo.updateShot();
        if (gui_totalShot)
            gui_totalShot.text = "TS:" + playerInfo.totalShotCount;

		if (gui_hitRate)
			gui_hitRate.text = "HR:" + (playerInfo.totalShotCount<=0 ? 0 : Mathf.RoundToInt((playerInfo.hitCount*100f) / playerInfo.totalShotCount) ) +"%";
    }

    public override void updateHit(bool isHit)
    {
		playerInfo.updateHit(isHit);		
        if (gui_totalHit)
			gui_totalHit.text = "TH:" + playerInfo.hitCount;
		
		if (gui_hitRate)
			gui_hitRate.text = "HR:" + (playerInfo.totalShotCount<=0 ? 0 : Mathf.RoundToInt((playerInfo.hitCount*100f) / playerInfo.totalShotCount) ) +"%";
    }

// 設定遊戲結束
    public virtual void setGameOver(bool isDead) {
		// Starts the real-time wait that Update checks, hands the stats to the result page, locks
		// input, darkens the view and spawns banner 1, which also pauses aim.
		isGameOver = true;
		gameOverTimePass = Time.realtimeSinceStartup;

		gameOverFrameCount = 0;

		gameResultHandler.updateResults(playerInfo.getResult(), isDead);
		
        // isDead true maps to LEVEL_FAIL, false to LEVEL_CLEAR.
        gameResult = isDead ? GAME_RESULT.LEVEL_FAIL : GAME_RESULT.LEVEL_CLEAR;//設定過關 or 失敗		
		
		inputControl.lockKey(true);//鎖住攝影機

		AnimatedCameraMask.SetBlackMask(true);//遊戲結束黑白淡出

		AddShowStageLevelObject(1);
    }
    
    /// <summary>
    /// Allocates 1024 byte arrays of 1024 bytes each, about 1 MiB, then drops the only reference so
    /// all of it becomes garbage.
    /// </summary>
    public override void preAllocation() {
        var data = new System.Object[1024];
        {
            for (var i = 0; i < 1024; ++i)
            {
                data[i] = new byte[1024];
            }
        }
        data = null;
    }
	
    public override void Pause() {
        isPause = true;
    }
	
    public override void Resume() {
        isPause = false;
    }
	
	/// <summary>
	/// Pausing sets isPause, pauses input and forces a collection; resuming restarts input only
	/// when no banner is shown.
	/// </summary>
	public override void setPause(bool pause)
	{	
		if (pause) {
			Pause();
			inputControl.Pause();
			System.GC.Collect();
		} else {
			Resume();
			// Input stays paused while a banner shows; Update resumes aim once it is gone.
			if (myShowStageLevelObject == null)
				inputControl.Resume();
			preAllocation();
		}

		//pause enemy recursively
		var enemys_ = GameObject.FindGameObjectsWithTag("Tag_Enemy");
		var enemyAI_ = null as EnemyAI_Base;
		for (var i = 0; i < enemys_.Length; ++i) {
			// Destroyed objects in the tagged list and enemies without EnemyAI_Base are skipped.
			if (enemys_[i])
			{		
				enemyAI_ = enemys_[i].GetComponent(typeof(EnemyAI_Base)) as EnemyAI_Base;
				if (enemyAI_ != null)
				{
				    if(pause)
					    enemyAI_.Pause();
				    else
				        enemyAI_.Resume();
				}
			}
		}

		
		// A time scale of 0 also stops the Time.deltaTime gathered by NextWave.
		Time.timeScale = pause ? 0 : 1;
	}
	
	/// <summary>
	/// Rewrites every label from the current counters and playerInfo.
	/// </summary>
	public override void resetGUI()
	{
        if (gui_leftCount)
            gui_leftCount.text = "En:" + LeftEnemyCount;
        if (gui_totalShot)
            gui_totalShot.text = "TS:" + playerInfo.totalShotCount;
		if(gui_totalHit)
			gui_totalHit.text = "TH:" + playerInfo.hitCount;
		if (gui_hitRate)
			gui_hitRate.text = "HR:" + (playerInfo.totalShotCount <= 0 ? 0 : 
				Mathf.Round((playerInfo.hitCount * 100f) / playerInfo.totalShotCount)) + "%";
		if (gui_headShot)
			gui_headShot.text = "Exit:" + enemyExitCount;
		if(gui_currentEnemyCount)
			gui_currentEnemyCount.text = "CEn:"+currentEnemyCount;

		gui_Wave.text = string.Format("{0:000}", realWaveNumCnt);
		
		gui_playerHP.text = string.Format("{0:0}"+"/"+"{1:0}", exitCount-enemyExitCount, exitCount);

		gui_ShootDown.text = string.Format("{0:000}", playerInfo.kill);
	}

    /// <summary>
    /// Pool sizes change only when the effect level differs from the last one applied; effectLevel
    /// starts as Unknown, so the first call always applies. High gives 5/5/8, Normal 3/3/4, any
    /// other level 2/2/2. The control mode is set on every call.
    /// </summary>
    public override void resetEffect()
    {
        if (Debug.isDebugBuild)
            Debug.Log("resetEffect() = " + ConstInstance.getEffectLevel());

		if (effectLevel != ConstInstance.getEffectLevel())
		{
	    	effectLevel = ConstInstance.getEffectLevel();
	
	        if (ConstInstance.getEffectLevel() == Effect_Level.High)
	        {
	            BombEffectAmountManager.Init(5);
	            EffectAmountManager.Init(5);
	            AudioAmountManager.Init(8);
	        }
	        else if (ConstInstance.getEffectLevel() == Effect_Level.Normal)
	        {
	            BombEffectAmountManager.Init(3);
	            EffectAmountManager.Init(3);
	            AudioAmountManager.Init(4);
	        }
	        else
	        {
	            BombEffectAmountManager.Init(2);
	            EffectAmountManager.Init(2);
	            AudioAmountManager.Init(2);
	        }

	        // Impact effects are off at Low and on again at Normal and High.
	        bool isOpenEffect = effectLevel != Effect_Level.Low;
	        // The WeaponsManager is looked up by name on this same object.
	        WeaponsManager weaponsMgr= (WeaponsManager)GetComponent("WeaponsManager");
	        weaponsMgr.SetOpenWoodEffect(isOpenEffect);
	        weaponsMgr.SetOpenMetalEffect(isOpenEffect);
	        weaponsMgr.SetOpenConcreteEffect(isOpenEffect);
	        weaponsMgr.SetOpenBloodEffect(isOpenEffect);
	        weaponsMgr.SetOpenBulletMarkEffect(isOpenEffect);
		}

        inputControl.setControlMode();
    }
    
    /// <summary>
    /// OnDestroy calls this so the time scale does not stay at 0 if this object is destroyed while
    /// paused.
    /// </summary>
    public override void reset() {
    	Time.timeScale = 1; 
    }

    /// <summary>
    /// Closing the menu runs resetEffect, which applies any effect level changed on the option
    /// page.
    /// </summary>
    public override void showPauseMenu(bool isShowMenu)
    {
		if(isShowMenu){
			inputControl.PlayOtherSound(0);
		}
		
		setPause(isShowMenu);
		//show pause menu function		
		gamePauseHandler.showGamePause(isShowMenu);

		//back to main menu, need to reset effect
		if(isShowMenu == false){
			resetEffect();
		}
    }
 
    public override void OnDestroy()
    {
        if (Debug.isDebugBuild)
            Debug.Log(gameObject.name + "-> OnDestroy");

        // Clears the waypoint and flight path data before this object goes.
        EnemyWayPoint.clear();
        EnemyFlyPath.clear();

		reset();
    }
    /*****************************/
    /**get&set method 			**/
	/*****************************/
	// Player 到 Enemy 的距離誤差值 ( 實際距離 = 防守線到 Enemy 的距離+EnemyToPlayerOffset) //
	public override float GetEnemyToPlayerOffset() {
		return (EnemyToPlayerOffset);
	}

    public override void Main ()
    {
    }

    /// <summary>
    /// Values 0 and 1 line up with the entries of gameResultText.
    /// </summary>
    [System.Serializable]
    public enum GAME_RESULT
    {
        LEVEL_FAIL = 0,
        LEVEL_CLEAR = 1,
    }
}
