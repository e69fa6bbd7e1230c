/*
 * Runs a level-select screen with three mode tabs, a horizontally scrolling strip of main-level
 * buttons and a page of up to ten sub-level buttons, driven by touch, on-screen button focus and
 * an optional directional pad routed through xplayUI. Update handles each frame's input: back, pad
 * keys, the back button, tabs, the first touch, and finally any pending scroll. The strip's pan is
 * kept per mode in base_position_x, plus a pending ScrollingTotalShift that is applied at once
 * while dragging or eased in when FixedButtonPositionX snaps to a button. The chosen main level
 * sits in a local copy of the shared selection and is written back only when a level is launched.
 */
using UnityEngine;
using System;
using Paladin.GUI;
using Paladin.Util;

/// <summary>
/// Game level select.
/// Product GUI techniche of scrolling list-view with bounding limit by offset-group technique.
/// </summary>
[System.Serializable]
public class  GameLevelSelect :MonoBehaviour  
{
	
	//Member Variable in defined Editor
	public GameObject[]	mainLevelButtons = new GameObject[7];
	/// <summary>
	/// The text and shadow fields are shown only in the en_US build and the matching texture fields
	/// in every other locale; Start toggles them and setStageInfo fills whichever set is visible.
	/// </summary>
	public GUIText      stageName;
	public GUIText      stageNameShadow;
	public GUITexture   stageNameTexture;
	public GUIText      stageDescription;
	public GUIText      stageDescriptionShadow;
	public GUITexture   stageDescriptionTexture;
	public GUITexture   backTexture;
	public GUIText 		totalStar;
	public GUITexture   storeTexture;
	
	/// <summary>
	/// Tab i sets ConstInstance.gameMode to i. tabImages holds two images per tab: index 2i is
	/// drawn when that tab is selected and 2i+1 otherwise, so tab 1 uses images 2 and 3.
	/// </summary>
	public GUITexture[] tabTextures = new GUITexture[3]; 
	public Texture2D[]  tabImages = new Texture2D[6]; 
	private CustomButton[]  tabButtons ; 
	/// <summary>
	/// Starts at -1 so the first setTabItem call from Start always runs its full reset, even for
	/// mode index 0.
	/// </summary>
	private int			tabIndex = -1;
	
	//Member Variable in Group Touch 
	private float		MinmumMoveDistance = 8;       //the si mimn distance of finger moving smoothing
	private float		FastMoveDistance = 20;       //the si mimn distance of finger moving smoothing
	private float		MinmumAnimateDistance = 32;       //the si mimn distance of finger moving swift plus animate
	/// <summary>
	/// Seconds a finger must stay in the Began or Stationary phase before the touch counts as
	/// holding a button rather than starting a drag.
	/// </summary>
	private float		MinmumButtonFocusTime = 0.75f; //the minim button focus time when focus a button

	/// <summary>
	/// One button slot is groupWidth + groupOffset wide after scaling; at scale 1 that is 284
	/// pixels, and button i is placed i slots to the right of button 0.
	/// </summary>
	private float 		groupWidth  = 252;            //set to  adjust fiel of recyclling view
	private float 		groupOffset = 32;            //set to  adjust fiel of recyclling view
	/// <summary>
	/// CaleScale keeps a button at groupMaxScaleRate within ScaleRangeMax of its reference x and
	/// shrinks it to groupMinScaleRate over the next ScaleRangeDynamic pixels; ScaleRangeMax is set
	/// to half a slot in Start.
	/// </summary>
	private float		groupMaxScaleRate = 1;
	private float		groupMinScaleRate = 0.6f;
	private float		ScaleRangeMax =0;		//scaling Paramter dynamic time- dependent
	private float		ScaleRangeDynamic = 2;		//scaling Paramter dynamic time- dependent
	
	private float 		DragSpeed = 1;    //set to  adjust moving speed of recyclling view

	/// <summary>
	/// Accumulated pan of the button strip for each mode, indexed by (int)gameMode. Snapping keeps
	/// it at -index slots when settled, and drags clamp it to DragBoundMin..DragBoundMax.
	/// </summary>
	private float[] 	base_position_x = new float[3]{0f,0f,0f}; //store 3 tab's last position
	/// <summary>
	/// isDragging marks a finger drag; isFocusing marks a hold longer than MinmumButtonFocusTime;
	/// isScrolling means a shift is pending for recalcButtonPositionX; isSmooth makes that shift
	/// ease in over several frames instead of applying at once.
	/// </summary>
	private bool        isDragging = false;     //is dragging in finger position's movement
	private bool 		isFocusing = false;
	private bool		isScrolling= false;
	private bool		isSmooth = false;
	
	/// <summary>
	/// ScrollingTotalShift is the pan still to apply and ScrollingCurrentShift the part applied in
	/// the current frame.
	/// </summary>
	private float		ScrollingTotalShift= 0;	//total shift value in scrolling
	private float 		ScrollingCurrentShift= 0;	//current shift value in scrolling
	
	/// <summary>
	/// Allowed range of base_position_x during a drag. At a 284 pixel slot DragBoundMax is 141,
	/// just under half a slot past the first button; with eight levels DragBoundMin is -(284 * 7 +
	/// 141) = -2129, the same margin past the last button.
	/// </summary>
	private float       DragBoundMin=  0;       //boundary of page in drag
	private float       DragBoundMax=  0;       //boundary of page in drag
	/// <summary>
	/// Screen rectangle of button 0's stage texture at zero pan. Snapping moves the selected button
	/// into that spot, so a touch inside it is a touch on the selected button.
	/// </summary>
	private Rect        FocusButtonsRect;       //determine how the buttons can be focused

	/// <summary>
	/// Finger being tracked, or -1 when none is; Reset restores this and the other touch fields.
	/// </summary>
	private int 		lastFingerId = -1;		//lastest finger to bu peoceessed
	private Vector2 	lastPosition = Vector2.zero;
	private Vector2		lastdetaPosition = Vector2.zero;
	/// <summary>
	/// Seconds the tracked finger has been held without dragging, summed from Time.deltaTime.
	/// </summary>
	private float		lastdeltaTime=  0;  //the sump of deta time in list Swift
		
	//Member Variable in SubMenu 
	public GameObject MainLevelObject;
	public GameObject SubLevelObject;
	private CustomButton backButton;
	/// <summary>
	/// The sub-level page always has ten button groups in rows of five; groups past the current
	/// chapter's count are hidden by setSubMenu.
	/// </summary>
	private int MaxSubLevelTotalCount = 10;
	private int MaxSubLevelRowCount =5;
	GameObject[] subLevelGroups;   // for clone
	private CustomButton[] subLevelButtons;
	/// <summary>
	/// Grid origin and per-column and per-row spacing of the sub-level buttons, multiplied in Start
	/// by the screen X scale on both axes.
	/// </summary>
	public Vector2		subLevelButtonStartPos = new Vector2(0,0);
	public Vector2		subLevelButtonOffset = new Vector2(184,200);

	//Status of Each scene
	
	private static int STATUS_LEVEL_SELECT_MAIN_PAGE = 0;
	private static int STATUS_LEVEL_SELECT_SUB_PAGE  = 1;
	/// <summary>
	/// Switches between the main strip and the sub-level page; only Campaign reaches the sub page.
	/// </summary>
	private int level_status   = STATUS_LEVEL_SELECT_MAIN_PAGE;
	/// <summary>
	/// Local copy of the selected main level per mode, so scrolling can change it freely; it is
	/// copied back to ConstInstance only when a level is launched.
	/// </summary>
	private int[] mainLevelSelectIndex;
	/// <summary>
	/// Screen rectangle of this object's GUITexture, read in Awake; touches outside it do not start
	/// a drag.
	/// </summary>
	private Rect touchRect;
	
	//how to deal with enable or disable button textures
	public static string[][]  MainLevelEnableTexture   = new string[3][] {new string[8] { "01" ,"02" ,"03" ,"04" ,"05" ,"06" ,"07","08"},   
		new string[8] { "01" ,"02" ,"03" ,"04" ,"05" ,"06" ,"07","08"} ,
		new string[2] { "S01" ,"S02" }} ;

	/// <summary>
	/// Per mode and per level, the suffix appended to GUI/btn_stage_ for the stage texture: the
	/// enable table is used when MainLevelData marks the level 1 (unlocked), this one otherwise.
	/// </summary>
	private string[][]  MainLevelDisableTexture   = new string[3][] {new string[8] { "01l" ,"02l" ,"03l" ,"04l" ,"05l" ,"06l" ,"07l","08l"} , 
		new string[8] { "01l" ,"02l" ,"03l" ,"04l" ,"05l" ,"06l" ,"07l","08l"} ,
		new string[2] { "S01l" ,"S02l" }} ;

	//how to deal with lock or star on texture
	private string[][]  MainLevelStarTexture   = new string[3][] {new string[8] { "star_12" ,"star_12" ,"star_25" ,"star_40" ,"star_58" ,"star_80" ,"star_108","star_120"}, 
		new string[8] { "star_12" ,"star_12" ,"star_25" ,"star_40" ,"star_58" ,"star_80" ,"star_108","star_120"} ,
		new string[2] { "star_16" ,"star_32" }} ;
	/// <summary>
	/// Suffixes for a locked level's StatusBar texture: the star bar outside Survival, the lock bar
	/// in Survival.
	/// </summary>
	private string MainLevelStarBarTexture = "star";
	private string MainLevelLockBarTexture = "lock";
	private string MainLevelBuyBarTexture = "fullgame";
	/// <summary>
	/// Column width passed to Utility.lineWrap for the English stage description.
	/// </summary>
	public int chars_per_Line=36;
 
	// for xplayController 
	bool isPause=false;	//if pause is calling. the input deal should be stop.
	
	/// <summary>
	/// Both come from ConstInstance in Awake and may be null; every use of xplayUI is guarded, and
	/// when it is null the pad handling in Update is skipped.
	/// </summary>
	protected XperiaPlayInput  xplayInput = null;
	protected XperiaPlayUI	   xplayUI = null;

	//*UI Kind of BackGround,MainMenu, SubMenu
	protected int[][] xplayTapFocusedList =new int[][]{new int[]{0,0,},new int[]{2,0},new int[]{1,0}}; 
	protected int[][] xplayMainFocusedList =new int[][]{new int[]{0,1},new int[]{1,1},new int[]{2,1},new int[]{3,1},new int[]{4,1},new int[]{5,1},new int[]{6,1},new int[]{7,1},new int[]{8,1},new int[]{9,1}}; 
	/// <summary>
	/// Each entry is {index, kind} for xplayUI: sub-level button i maps to kind 2, index i. The tab
	/// list above maps tabs 0, 1, 2 to kind 0 indices 0, 2, 1, matching the order tabs are
	/// registered in InitXPlayUI.
	/// </summary>
	protected int[][] xplaySubFocusedList =new int[][]{new int[]{0,2},new int[]{1,2},new int[]{2,2},new int[]{3,2},new int[]{4,2},new int[]{5,2},new int[]{6,2},new int[]{7,2},new int[]{8,2},new int[]{9,2}}; 

	//ad
	System.Object adViewer=null;
	/// <summary>
	/// playSoundScript is looked up in Start; myAudioSource is the source returned by its first
	/// PlaySound call and reused afterwards.
	/// </summary>
	AudioDynamicObject playSoundScript;
	AudioSource myAudioSource;
	
	/// <summary>
	/// Wraps each tab texture and the back texture in a CustomButton for the focus and click checks
	/// in Update, reads the touch area, fetches the optional xplay objects and hides the store
	/// link.
	/// </summary>
	public virtual void Awake ()
	{
		
		tabButtons = new CustomButton[tabTextures.Length];
		for (int i=0;i<tabTextures.Length;i++)
			tabButtons[i] = new CustomButton ( tabTextures[i] ) ;
		
		backButton = new CustomButton( backTexture) ;
		touchRect = this.guiTexture.pixelInset;

		xplayInput = ConstInstance.GetXPlayInputObject();
		xplayUI = ConstInstance.GetXPlayUIObject();
		
		storeTexture.gameObject.active = false;//拆解款用，關閉商店連結
		
	}
	
	// Use this for initialization
	public virtual  void Start () 
	{
				// Shows the total star count, then scales every pixel distance to the current
				// screen so drag thresholds and slot width match the layout.
				totalStar.text = "" + ConstInstance.CheckTotalStar();  // ckechTotalstar...
		
		MinmumMoveDistance *= ScreenParameter.getCurrentScaleX();
		FastMoveDistance *=  ScreenParameter.getCurrentScaleX();
		MinmumAnimateDistance *= ScreenParameter.getCurrentScaleX();
		groupWidth *=  ScreenParameter.getCurrentScaleX();
		groupOffset *=  ScreenParameter.getCurrentScaleX();
		
		// Half a slot: at scale 1, (252 + 32) / 2 = 142, so a button stays full size until its
		// centre is 142 pixels from its reference x.
		ScaleRangeMax = (groupWidth+groupOffset)/2;
		DragBoundMax =  (groupWidth+groupOffset)/2 -1;  // the arrange of boundary of page
		
		// Passing true moves button i right by i slots; this must run only once, since the offset
		// is added to the current inset.
		setButtonProfile(true); //the buttuons height is align with center area textures
		
		subLevelButtonStartPos.x *= ScreenParameter.getCurrentScaleX();
		subLevelButtonStartPos.y *= ScreenParameter.getCurrentScaleX();
		subLevelButtonOffset.x *= ScreenParameter.getCurrentScaleX();
		subLevelButtonOffset.y *= ScreenParameter.getCurrentScaleX(); 
		
		
		// A copy, not the shared array, so a selection that is never launched is not stored in
		// ConstInstance.
		mainLevelSelectIndex =new int[ConstInstance.mainLevelSelectIndex.Length];
		for (int i=0;i< ConstInstance.mainLevelSelectIndex.Length;i++)
			mainLevelSelectIndex[i] =ConstInstance.mainLevelSelectIndex[i];
		if(Debug.isDebugBuild) Debug.Log("mainLevelSelectIndex="+ConstInstance.mainLevelSelectIndex[((int)ConstInstance.gameMode)]);
		
		// Builds all ten sub-level groups under SubLevelObject, which stays hidden until a
		// Campaign main level is chosen.
		InitSubMenu();
		SubLevelObject.SetActiveRecursively(false);
		
		showAD(true);
		
		playSoundScript = (AudioDynamicObject)GetComponent("AudioDynamicObject");
		
		// Only en_US builds show stage name and description as text; other locales show prebuilt
		// textures.
		stageName.enabled =(ConstInstance.buildLocal == Local.en_US);
		stageNameShadow.enabled =(ConstInstance.buildLocal == Local.en_US);
		stageNameTexture.enabled = !(ConstInstance.buildLocal == Local.en_US);
		
		stageDescription.enabled =(ConstInstance.buildLocal == Local.en_US);
		stageDescriptionShadow.enabled =(ConstInstance.buildLocal == Local.en_US);
		stageDescriptionTexture.enabled = !(ConstInstance.buildLocal == Local.en_US);
		
		// Applies the current mode: resets the pan, sets tab images, refreshes button profiles and
		// scrolls to the stored selection. InitXPlayUI runs afterwards so its focus index matches
		// the mode.
		setTabItem((int)ConstInstance.gameMode);
		InitXPlayUI();
}
	
	/// <summary>
	/// The first call keeps the AudioSource returned by playSoundScript and later calls replay on
	/// that same source; nothing plays when the AudioDynamicObject component is missing.
	/// </summary>
	public virtual void  PlaySound(int idx)
	{
		if(playSoundScript!=null)
			if(myAudioSource ==null)
				myAudioSource = playSoundScript.PlaySound(idx);
			else
				playSoundScript.PlaySound(myAudioSource,idx);
			
			
	}
	
	/// <summary>
	/// Creates the ad viewer once, from the first set flag in the order useAdMob, useAdwo,
	/// useUmeng, useDianJinOfferBanner, then shows or hides it through setupAds on the viewer
	/// picked by the same flag order. With no flag set nothing happens.
	/// </summary>
	public virtual  void showAD(bool isShow){
		
			if (adViewer == null)
				if (ConstInstance.useAdMob)
					adViewer = new AdMobViewer((int) ConstInstance.operatorChannel,(int)ConstInstance.buildLocal , false);
				else if (ConstInstance.useAdwo)
					adViewer = new AdwoViewer((int) ConstInstance.operatorChannel,(int)ConstInstance.buildLocal, false);
				else if (ConstInstance.useUmeng)
					adViewer = new UmengViewer((int) ConstInstance.operatorChannel,(int)ConstInstance.buildLocal, false);
				else if (ConstInstance.useDianJinOfferBanner)
					adViewer = new DianJinViewer();

			if (adViewer != null)
				if (ConstInstance.useAdMob)
					((AdMobViewer)adViewer).setupAds(isShow, 81, ConstInstance.showAdMobDebug);
				else if (ConstInstance.useAdwo)
					((AdwoViewer)adViewer).setupAds(isShow, 81, ConstInstance.showAdMobDebug);
				else if (ConstInstance.useUmeng)
					((UmengViewer)adViewer).setupAds(isShow, 81, ConstInstance.showAdMobDebug);
				else if (ConstInstance.useDianJinOfferBanner)
					((DianJinViewer)adViewer).setupAds(isShow, 81, ConstInstance.showAdMobDebug);
		
    }

	
	/******** Touch Handler Bloc START*******/
	
	public virtual void Reset()
	{
		// Forgets the tracked finger and clears drag and hold state; scroll state is left alone so
		// an easing snap can finish.
		lastFingerId = -1; 
		lastPosition = Vector2.zero;
		lastdetaPosition = Vector2.zero;
		isDragging = false ;
		lastdeltaTime=   0;
		isFocusing= false;
	}
	
	/// <summary>
	/// Applies any pending drag shift at once, then, if a drag was under way, queues an eased snap
	/// to the nearest button, and only then clears touch state, since the snap is chosen by
	/// isDragging.
	/// </summary>
	public virtual void ReleaseKeyHandle()
	{
		recalcButtonPositionX(false);   //move less when releaseKey
		if (isDragging) FixedButtonPositionX();
		Reset();
	}
	
	
	/// <summary>
	/// On the sub-level page this only returns to the main strip; on the main page it hides the ad
	/// and fades to the MainMenu scene.
	/// </summary>
	public virtual void handleBack(){
		if ( level_status == STATUS_LEVEL_SELECT_SUB_PAGE ) {
			
				if(Debug.isDebugBuild) Debug.Log( "Return Clicked" );
				level_status = STATUS_LEVEL_SELECT_MAIN_PAGE;
				MainLevelObject.SetActiveRecursively(true);
				SubLevelObject.SetActiveRecursively(false);
		}else {
			showAD(false);
			LevelLoadFade.FadeAndLoadLevel( "MainMenu", 0.5f);
		}
		
	}
	
	//the way for handling buttons.
	
	public virtual void Update () 
	{
	    // While paused (set before a scene change and by setPause) no input is handled.
	    if (isPause) return;
		
		if(ConstInstance.isFadeLoadingLevel)
			return;//預防像Android按兩下返回鍵，第二下會在載入新場景立刻讀到這裡下面，此時會重新handleBack一次回到選故事，故檔掉第二次的事件。
		
		//是否按下escape
		if(Utility.onBack_check())
			OnButtonQuit ();
		else
		{
			// Defaults to true when there is no xplayInput.
			bool keyboardState=true;
			if(xplayInput != null)
				keyboardState = xplayInput.GetKeyboardState();
		
			//是否為SIE的隨身WiFi盒子XperiaPlay的指定按鍵 
			if(xplayUI != null)
			{
				xplayUI.ShowEffect(keyboardState);
				xplayUI.ShowEffect(xplayInput.GetKeyboardState());
			
				// The centre key acts on the focused kind: 1 opens the selected main level, 2
				// opens the focused sub-level only when its unlocked flag is 1, kind 0 does
				// nothing, and any other kind quits at index 0 and opens the store otherwise.
				if(Utility.onXBtn_check())	//如果按下中間的按鍵
				{
					if( xplayUI.Kind == 0)
					{
						//沒事喔
					}
					else if( xplayUI.Kind == 1)
					{
						OnButtonMainLevel();
					}
					else if( xplayUI.Kind == 2)
					{
						if( ConstInstance.SubLevelData[ (int)ConstInstance.gameMode ][ mainLevelSelectIndex[ (int)ConstInstance.gameMode ] ][ xplayUI.Index][ 0] == 1)
						{
							OnButtonSubLevel( xplayUI.Index );
						}
					}
					else
					{
						if( xplayUI.Index == 0 )
						{
							OnButtonQuit();
						}
						else
						{
							OnButtonStore();
						
						}
					}
				}
			
				// On the main page up and down cycle through tabs (kind 0), main buttons (kind 1)
				// and back (kind 3): up goes 0 to 3 to 1 to 0, down goes 0 to 1 to 3 to 0, and
				// entering the tabs focuses the current mode's tab.
				if(Utility.onUpArrow_check())	//如果按下上方向鍵
				{
					PlaySound(0);
					if( level_status == STATUS_LEVEL_SELECT_MAIN_PAGE )
					{// 在MainMenu
						if(xplayUI.Kind == 0)//在Background
						{
							xplayUI.Kind =3;
							xplayUI.Index = 0;
						}
						else if(xplayUI.Kind == 1)//在MainMenu
						{
							xplayUI.Kind = 0;
							if( ConstInstance.gameMode == GameMode.Campaign)
								xplayUI.Index = 0;
							else if( ConstInstance.gameMode == GameMode.Survival)
								xplayUI.Index = 2;
							else
								xplayUI.Index = 1;
						}
						else if(xplayUI.Kind == 3)//在BackDial
						{
							xplayUI.Kind = 1;
						}
					}
					else
					{// 不是在MainMenu
						// The sub page grid holds indices 0-4 on the top row and 5-9 below. Up
						// from back enters the bottom row at 5 when it is enabled, else 0; up from
						// the top row goes to back.
						if(xplayUI.Kind == 3)//在BackDial
						{
							xplayUI.Kind = 2;
							xplayUI.Index = xplayUI.CheckObjectEnable(2, 5) ? 5 : 0;
						}
						else if(xplayUI.Kind == 2)//在MenuDial
						{
							if(xplayUI.Index >= 0 && xplayUI.Index < 5)
							{
								xplayUI.Kind = 3;
								xplayUI.Index = 0;
							}
							else
								xplayUI.Index = xplayUI.Index - 5;
						}
					}
				
					// Refreshes which main buttons accept focus before highlighting, since a tab
					// change can hide some.
					if( xplayUI.Kind == 1)
						UICheckMainLevelBtn(1);
					
					// For kind 1 UINext ignores the index and highlights the stored selection.
					UINext( xplayUI.Kind, xplayUI.Index);
				}
				else if(Utility.onDownArrow_check())	//如果按下下方向鍵
				{
					PlaySound(0);
					if( level_status == STATUS_LEVEL_SELECT_MAIN_PAGE )
					{// 在MainMenu
						if(xplayUI.Kind == 0)//在Background
						{
							xplayUI.Kind = 1;
						}
						else if(xplayUI.Kind == 1)//在MainMenu
						{
							xplayUI.Kind = 3;
							xplayUI.Index = 0;
						}
						else if(xplayUI.Kind == 3)//在BackDial
						{
							xplayUI.Kind = 0;
							if( ConstInstance.gameMode == GameMode.Campaign)
								xplayUI.Index = 0;
							else if( ConstInstance.gameMode == GameMode.Survival)
								xplayUI.Index = 2;
							else
								xplayUI.Index = 1;
						}
					}
					else
					{// 不是在MainMenu
						// Down from back always enters the sub grid at index 0.
						if(xplayUI.Kind == 3)//在BackDial
						{
							xplayUI.Kind = 2;
							xplayUI.Index = 0;
						}
						else if(xplayUI.Kind == 2)//在MenuDial
						{
							// Going down from the bottom row, or onto a sub-level that the chapter
							// does not have, jumps to the back button; otherwise the index moves
							// down one row.
							if(xplayUI.Index > 4 || !xplayUI.CheckObjectEnable(2, xplayUI.Index + 5))
							{
								xplayUI.Kind = 3;
								xplayUI.Index = 0;
							}
							else
								xplayUI.Index = xplayUI.Index + 5;
						}
					}
				
					if( xplayUI.Kind == 1)
						UICheckMainLevelBtn(1);
					
					UINext( xplayUI.Kind, xplayUI.Index);
				}
			
			
				// Left and right move along the focused kind. On the main page, moving between
				// tabs switches mode at once, and moving between main buttons changes the
				// selection and scrolls it into the snap slot.
				if(Utility.onLeftArrow_check())	//如果按下左方向鍵
				{
					if(xplayUI.Kind == 3)
					{
						xplayUI.NextIndexShowEffectObject(false);
					}
					else if( level_status == STATUS_LEVEL_SELECT_MAIN_PAGE )
					{// 在MainMenu
						if(xplayUI.Kind == 0)
						{
							//首先繼續執行按鈕的後續動作
							xplayUI.NextIndexShowEffectObject(false);
							// xplayUI indices 0, 2, 1 map back to tabs 0, 1, 2, the registration
							// order in InitXPlayUI.
							if( xplayUI.Index == 0 )
							{
								OnButtonTab(0);
							}
							else if( xplayUI.Index == 2 )
							{
								OnButtonTab(1);
							}
							else if( xplayUI.Index == 1 )
							{
								OnButtonTab(2);
							}
							
							UICheckMainLevelBtn(1);
						}
						else if(xplayUI.Kind == 1)
						{
							PlaySound(0);
							//首先繼續執行按鈕的後續動作
							xplayUI.NextIndexShowEffectObject(false);
							//選關卡相關變數
							mainLevelSelectIndex[ (int)ConstInstance.gameMode ] = xplayUI.Index;
							FixedButtonPositionX(xplayUI.Index);
						}
					}
					else
					{// 不是在MainMenu
						if(xplayUI.Kind == 2)
						{
							// Left wraps inside the row, 0 to 4 and 5 to 9, and keeps stepping
							// until CheckObjectEnable accepts the index.
							PlaySound(0);
							//首先繼續執行按鈕的後續動作
							do if( xplayUI.Index == 0 || xplayUI.Index == 5 )
								xplayUI.Index = xplayUI.Index + 4;
							else
								xplayUI.Index = xplayUI.Index - 1;
							while (!xplayUI.CheckObjectEnable(2, xplayUI.Index)); // past the chapter's hidden sub-levels
							
							xplayUI.SetShowEffectObject( xplayUI.Kind, xplayUI.Index);
						}
					}
				}
				else if(Utility.onRightArrow_check())	//如果按下右方向鍵
				{
					if(xplayUI.Kind == 3)
					{
						xplayUI.NextIndexShowEffectObject(true);
					}
					else if( level_status == STATUS_LEVEL_SELECT_MAIN_PAGE )
					{// 在MainMenu
						if(xplayUI.Kind == 0)
						{
							//首先繼續執行按鈕的後續動作
							xplayUI.NextIndexShowEffectObject(true);
							if( xplayUI.Index == 0 )
							{
								OnButtonTab(0);
							}
							else if( xplayUI.Index == 2 )
							{
								OnButtonTab(1);
							}
							else if( xplayUI.Index == 1 )
							{
								OnButtonTab(2);
							}
						
							UICheckMainLevelBtn(1);
						}
						else if(xplayUI.Kind == 1)
						{
							PlaySound(0);
							//首先繼續執行按鈕的後續動作
							xplayUI.NextIndexShowEffectObject(true);
							//選關卡相關變數
							mainLevelSelectIndex[ (int)ConstInstance.gameMode ] = xplayUI.Index;
							FixedButtonPositionX(xplayUI.Index);
						}
					}
					else
					{// 不是在MainMenu
						if(xplayUI.Kind == 2)
						{
							// Right wraps inside the row, 4 to 0 and 9 to 5, skipping items the
							// same way.
							PlaySound(0);
							//首先繼續執行按鈕的後續動作
							do if( xplayUI.Index == 4 || xplayUI.Index == 9 )
								xplayUI.Index = xplayUI.Index - 4;
							else
								xplayUI.Index = xplayUI.Index + 1;
							while (!xplayUI.CheckObjectEnable(2, xplayUI.Index));
							
							xplayUI.SetShowEffectObject( xplayUI.Kind, xplayUI.Index);
						}
					}
				}
			}
			
			//Back
			if( Utility.onButtonFocused_check( backButton, ConstParameter.COLOR_NORMAL ,ConstParameter.COLOR_FOCUSED) ) 
			{
				// Touch focus on the back button moves the pad highlight there too, so both input
				// paths show the same focus.
				if(xplayUI != null)
					if( ( xplayUI.Index != 0 ) || ( xplayUI.Kind != 3 ) )
					{
						xplayUI.SetShowEffectObject( 3, 0);
						xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
						xplayUI.SetObjectMaxIndex(3);
					}
				
				// Returning ends the frame here, since handleBack may have switched pages or
				// started a scene load.
				if( Utility.onButtonClicked_check( backButton, ConstParameter.COLOR_FOCUSED , ConstParameter.COLOR_CLICKED) )
				{
					OnButtonQuit ();
					return;
				}
			}
	
			//Tab
			if ( !isDragging && !isScrolling && !isSmooth ) 
			{
				// Tabs react only while the strip is still, so a tap cannot change mode
				// mid-scroll.
				for( int i =0 ;i< tabButtons.Length ; i++)
				{
					if ( Utility.onButtonFocused_check( tabButtons[i], ConstParameter.COLOR_NORMAL ,ConstParameter.COLOR_FOCUSED  ) )
					{
						if(xplayUI != null)
							if( ( xplayUI.Index != xplayTapFocusedList[ i ][ 0 ] ) || ( xplayUI.Kind != xplayTapFocusedList[ i ][ 1 ] ) )
							{
								xplayUI.SetShowEffectObject( xplayTapFocusedList[ i ][ 1 ], xplayTapFocusedList[ i ][ 0 ] );
								xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
								xplayUI.SetObjectMaxIndex(xplayTapFocusedList[ i ][ 1 ]);
							}
						
						if ( Utility.onButtonClicked_check( tabButtons[i], ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED)) 
						{
							OnButtonTab ( i ) ;
							return ;
						}
					} 
				}
			}
			
			//檢查 Content
			int touchCount = Input.touchCount;
			// With no finger down the touch state is cleared every frame.
			if( touchCount == 0)  Reset ();
			else {
				Touch touchLevel =  new Touch();
			
				// Strip touch handling runs only on the main page and only while no scroll is
				// pending, so a snap must finish before a new drag starts.
				if (!isScrolling && !isSmooth && (level_status == STATUS_LEVEL_SELECT_MAIN_PAGE ) ) {
					
					//only analysis top level finger-touch message for group touch 
					for (int i =0;i< touchCount;i++ ) {
						// Only touch 0 is examined; the loop exits on its second pass.
						if( i >0) break; //only dealing with the first finger
						touchLevel = Input.GetTouch(i);
						//check if position is inside the recyclying view
						if(touchRect.Contains(touchLevel.position )){
						// Starts tracking a finger when none is tracked, or adopts a new finger id
						// when only one finger is down.
						if(lastFingerId == -1 || ( i == (touchCount-1)  && lastFingerId != touchLevel.fingerId)  ) //first time processing ,or lastFingerId has changed
								lastFingerId = touchLevel.fingerId;
							if(lastFingerId == touchLevel.fingerId){
								
								// A still finger adds to the hold time unless a drag has begun,
								// and its position becomes the base for the next move delta.
								if(touchLevel.phase == TouchPhase.Began || touchLevel.phase == TouchPhase.Stationary  )
								{//judge button focus or not
									if(!isDragging){
										// The hold time is accumulated with the frame time, so
										// the 0.75 s focus threshold is the time held.
										lastdeltaTime += Mathf.Abs(Time.deltaTime);
										if(lastdeltaTime > MinmumButtonFocusTime) isFocusing = true;
										
										// Touching the strip moves the pad highlight to the main
										// buttons.
										if( xplayUI != null)
											if( ( xplayUI.Kind != 1 ) )
											{
												UICheckMainLevelBtn(1);
												UINext(1,0);
												xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
											}
										
									}
									lastPosition = touchLevel.position ;
								
								}else {
									//record lastdetaPosition
									lastdetaPosition =  touchLevel.position - lastPosition  ;	
									// Before a drag the delta is measured from the last still
									// position, so small moves add up. Example at scale 1: a
									// finger at 3, 6 and then 9 pixels from its rest point starts
									// a drag on the third frame, as 9 exceeds 8.
									if( (touchLevel.phase == TouchPhase.Moved)  && (! isFocusing) && (!isDragging) && 
										(Mathf.Abs(lastdetaPosition.x) > MinmumMoveDistance) ){
										isDragging = true;
										lastPosition = touchLevel.position;
									}
						
									// While dragging, each frame's movement becomes an immediate,
									// non-smooth shift, clamped by checkMoveBound and applied at
									// the end of Update; lastPosition follows the finger so the
									// next delta is per frame.
									if(isDragging){
										lastPosition = touchLevel.position;
										ScrollingTotalShift = lastdetaPosition.x* DragSpeed;
										checkMoveBound();
										lastFingerId = touchLevel.fingerId;
										lastdeltaTime = 0;
										isScrolling  = true;
										isSmooth = false;
									}
									// A release that never became a drag but moved more than
									// FastMoveDistance (at scale 1, a 25 pixel delta exceeds 20)
									// is applied as one shift and marked as a drag so
									// ReleaseKeyHandle snaps afterwards.
									if(touchLevel.phase == TouchPhase.Ended  || touchLevel.phase == TouchPhase.Canceled )
									{
										if(! isFocusing && !isDragging   && (Mathf.Abs(lastdetaPosition.x) > FastMoveDistance ) ){
											ScrollingTotalShift = lastdetaPosition.x* DragSpeed;
											checkMoveBound();
											isDragging = true;
										}
										ReleaseKeyHandle();
										if( xplayUI != null)
											UINext(1,0);
									}	
								}
								// Only the tracked finger is handled.
								break;
							}
						}else{
							// A tracked finger released outside the touch area still ends the drag
							// and snaps.
							if(lastFingerId == touchLevel.fingerId)
								if ( touchLevel.phase == TouchPhase.Ended  || touchLevel.phase == TouchPhase.Canceled ) {
									ReleaseKeyHandle();
									if( xplayUI != null)
										UINext(1,0);
								}
						}
					}
				}
				
				//check any buttons are clicked or not!
				if( level_status == STATUS_LEVEL_SELECT_MAIN_PAGE ){
					// A held touch inside the snap slot highlights the selected button, and the
					// level opens when Utility.hasAnyKeyDown is true.
					if( !isDragging && !isScrolling && !isSmooth) {
						if (FocusButtonsRect.Contains(touchLevel.position )){
							if(isFocusing) {
								setButtonColor ( mainLevelSelectIndex [ (int)ConstInstance.gameMode ] ,ConstParameter.COLOR_FOCUSED);
								
								if(xplayUI != null)
									if( ( xplayUI.Index != 0 ) || ( xplayUI.Kind != 3 ) )
									{
										xplayUI.SetShowEffectObject( 3, 0);
										xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
										xplayUI.SetObjectMaxIndex(3);
									}
							}
							if(Utility.hasAnyKeyDown()){
								OnButtonMainLevel();
							}
						}
						else setButtonColor ( mainLevelSelectIndex [ (int)ConstInstance.gameMode ] ,ConstParameter.COLOR_NORMAL);
					}
				} else {
					//Sub
					var i = 0 ;
					
					// SubLevelData[mode][main][sub] holds {unlocked flag, stars}; only unlocked
					// sub-levels take focus, and the first focused one ends the frame whether or
					// not it was clicked.
					for ( i=0;i< ConstInstance.SubLevelData[(int)ConstInstance.gameMode][ mainLevelSelectIndex [ (int)ConstInstance.gameMode ]].Length ; i++) {
						if( ConstInstance.SubLevelData[(int)ConstInstance.gameMode][ mainLevelSelectIndex [ (int)ConstInstance.gameMode ]][ i][ 0] == 1 
						    && Utility.onButtonFocused_check( subLevelButtons[i], ConstParameter.COLOR_NORMAL ,ConstParameter.COLOR_FOCUSED) )
						{
							if(xplayUI != null)
								if( ( xplayUI.Index != xplaySubFocusedList[ i ][ 0 ] ) || ( xplayUI.Kind != xplaySubFocusedList[ i ][ 1 ] ) )
								{
									xplayUI.SetShowEffectObject( xplaySubFocusedList[ i ][ 1 ], xplaySubFocusedList[ i ][ 0 ] );
									xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
				
								}
							
							if(Utility.onButtonClicked_check( subLevelButtons[i], ConstParameter.COLOR_FOCUSED , ConstParameter.COLOR_CLICKED) ) 
								OnButtonSubLevel(i);
							return ;
						}
					}
				}
			}
			
			
			// Runs after input each frame: drag shifts apply at once, snaps ease in until done.
			if(isScrolling) recalcButtonPositionX(isSmooth); //adjust position of buttons when scrolling  
		}
	}
	
	
	/// <summary>
	/// Tints every GUITexture child of the main button group at index.
	/// </summary>
	public virtual void  setButtonColor ( int index , Color color)
	{
		setTextureColor( mainLevelButtons[index].transform , color);
		
	}
	
	public virtual void  setTextureColor( Transform  transform  , Color color)
	{
		foreach (Transform child in transform) {
			if (child.guiTexture) child.guiTexture.color = color;
		}
		
	}
	
	/// <summary>
	/// Clamps ScrollingTotalShift so base_position_x plus the shift stays within
	/// DragBoundMin..DragBoundMax. Example: base -100 and shift +300 with DragBoundMax 141 gives a
	/// shift of 241. A zero shift takes the lower-bound branch and is kept unless base is already
	/// below DragBoundMin.
	/// </summary>
	public virtual void checkMoveBound(){
		if(ScrollingTotalShift > 0 ){
			//another bound side ; drag to left side
			if( (base_position_x[ (int)ConstInstance.gameMode ] + ScrollingTotalShift) > DragBoundMax ) 
				ScrollingTotalShift = DragBoundMax -base_position_x[ (int)ConstInstance.gameMode ] ; //push boundary
		}else{ //ScrollingTotalShift <0 //allow to cover full subLevelButton
			if( (base_position_x[ (int)ConstInstance.gameMode ] + ScrollingTotalShift) < DragBoundMin ) 
				ScrollingTotalShift = DragBoundMin -base_position_x[ (int)ConstInstance.gameMode ] ;				
		}
	}
	
	/// <summary>
	/// Sizes one button child by the horizontal distance of its centre from a reference x: the
	/// screen offset plus the scaled texCenterX of its AdjustGUIOnScreenScript, which the child
	/// must carry. Within ScaleRangeMax it gets groupMaxScaleRate, past ScaleRangeMax +
	/// ScaleRangeDynamic groupMinScaleRate, and between them an interpolated scale. Example:
	/// ScaleRangeMax 142 and distance 143 give t 0.5 and scale 0.8.
	/// </summary>
	public virtual void CaleScale(Transform child){
		//黑幕的位置改變時,要去修正的演算法
		AdjustGUIOnScreenScript agsos = (AdjustGUIOnScreenScript)child.GetComponent(typeof(AdjustGUIOnScreenScript));//大小調整腳本
		float disX = Mathf.Abs(child.guiTexture.pixelInset.x + child.guiTexture.pixelInset.width/2 -
							 (ScreenParameter.getCurrentOffsetX() + agsos.texCenterX*ScreenParameter.getCurrentScaleX()));
		float targetScale = (disX >= ScaleRangeMax)? ( disX >= ScaleRangeMax + ScaleRangeDynamic )?  groupMinScaleRate: 
			Mathf.Lerp(groupMaxScaleRate , groupMinScaleRate , (disX - ScaleRangeMax)/ScaleRangeDynamic)	:	groupMaxScaleRate;	
		agsos.setScale(targetScale);
	}
	
	/// <summary>
	/// Shows buttons up to the mode's MainLevelData count and hides the rest, optionally offsets
	/// them into slots, rescales them and picks textures by lock state. Locked Survival levels show
	/// the lock bar and no star count; other locked levels show the star bar and their star
	/// requirement; unlocked levels show neither.
	/// </summary>
	public virtual void setButtonProfile( bool calcPosition )
	{//0:campaign,1:survival
		for ( int i = 0;  i < mainLevelButtons.Length ;i++)
		{
			mainLevelButtons[i].gameObject.SetActiveRecursively( ( i < ConstInstance.MainLevelData[(int)ConstInstance.gameMode].Length ) );
		
			var buttonGroup = mainLevelButtons[i].transform;
			foreach( Transform child in buttonGroup ) {
				if (child.guiTexture) {
					if(calcPosition){
						Rect inset = child.guiTexture.pixelInset;
						// Example at scale 1: button 3 moves right by 3 * 284 = 852 pixels.
						inset.x += (groupWidth+groupOffset) * i ;
						child.guiTexture.pixelInset = inset;
					}
					
				
					if( i < ConstInstance.MainLevelData[(int)ConstInstance.gameMode].Length ){
					//the props of each item.
					    CaleScale(child);
				
						if(child.name == "GameStageTexture") {
							// Taken from button 0 at zero pan, the slot into which every selected
							// button snaps.
							if(i==0) FocusButtonsRect = child.guiTexture.pixelInset; //set focus area here
							child.guiTexture.texture = (Texture2D)Resources.Load("GUI/btn_stage_" + 
								((ConstInstance.MainLevelData[(int)ConstInstance.gameMode][ i ]==1)? 
								MainLevelEnableTexture[(int)ConstInstance.gameMode][ i ] : MainLevelDisableTexture[(int)ConstInstance.gameMode][ i ] ),
								typeof(Texture2D) );
						}else if(child.name == "StatusBar") {
							if(ConstInstance.MainLevelData[(int)ConstInstance.gameMode][ i ] ==1) child.guiTexture.enabled = false;
							else{	
								child.guiTexture.enabled = true;
								child.guiTexture.texture = (Texture2D)Resources.Load("GUI/btn_stage_" + 
									((ConstInstance.gameMode != GameMode.Survival)?
									MainLevelStarBarTexture : MainLevelLockBarTexture) , typeof(Texture2D) );
							}
						}else if(child.name == "StarNum") {
							if(ConstInstance.MainLevelData[(int)ConstInstance.gameMode][ i ] ==1 || ConstInstance.gameMode == GameMode.Survival ) child.guiTexture.enabled = false;
							else{
								child.guiTexture.enabled = true;
								child.guiTexture.texture = (Texture2D)Resources.Load("GUI/btn_stage_" + 
									 MainLevelStarTexture[(int)ConstInstance.gameMode][ i ] , typeof(Texture2D) );
							}
						}	
					} 
				}
			}
		}
	}
	
	//recalc  positionX of buttons in group .
	public virtual void  recalcButtonPositionX( bool smoothMove){
		// Smooth mode moves the fraction 25 * Time.fixedDeltaTime of the remaining shift each
		// frame (Lerp clamps it to at most all of it) and finishes any remainder under 0.1 pixel
		// in one step. Example with fixedDeltaTime 0.02: a 32 pixel snap moves 16, 8, 4 and so on
		// per frame.
		if(smoothMove){
			if(ScrollingTotalShift > 0 ){
				if( ScrollingTotalShift  >= 0.1f ) ScrollingCurrentShift = Mathf.Lerp (0, ScrollingTotalShift, 25 *Time.fixedDeltaTime );
				else ScrollingCurrentShift = ScrollingTotalShift;
						
			}else{
				if(ScrollingTotalShift <= (-0.1f)) ScrollingCurrentShift =  -Mathf.Lerp( 0,Mathf.Abs( ScrollingTotalShift ), 25 * Time.fixedDeltaTime);
				else ScrollingCurrentShift = ScrollingTotalShift;
			
			}
			
		}else ScrollingCurrentShift= ScrollingTotalShift;
		
		// Only the mode's visible buttons move and rescale; base_position_x records the same shift
		// so later snaps know the pan.
		for ( int i = 0;  i < ConstInstance.MainLevelData[(int)ConstInstance.gameMode].Length ;i++){		
			var buttonGroup = mainLevelButtons[i].transform;
			foreach( Transform child in buttonGroup ) {
				if (child.guiTexture) {
					Rect inset = child.guiTexture.pixelInset;
					inset.x += ScrollingCurrentShift ;
					child.guiTexture.pixelInset = inset;
					CaleScale(child);
				}
			}
		}
		base_position_x[ (int)ConstInstance.gameMode ] = base_position_x[ (int)ConstInstance.gameMode ]  + ScrollingCurrentShift; 
			
		// An eased scroll ends when the remaining shift reaches or crosses zero; an immediate
		// shift always ends after one call.
		if(smoothMove){
			if(ScrollingTotalShift > 0 ){
				ScrollingTotalShift -= ScrollingCurrentShift ;
				if(ScrollingTotalShift <= 0) resetScrollingStatus();
			}else{
				ScrollingTotalShift -= ScrollingCurrentShift ;
				if(ScrollingTotalShift >= 0) resetScrollingStatus(); 
			}
		}else {
			resetScrollingStatus();
		}
		
	} 
	
	public virtual void resetScrollingStatus(){
		isScrolling = false;
		isSmooth = false;
		ScrollingTotalShift =0;
	}
	
	/// <summary>
	/// Rounds the pan to the nearest whole slot, makes that slot's button the selection and queues
	/// an eased shift onto it. Example at a 284 slot: base -600 gives -2.11, rounded to -2,
	/// selecting level 2 and queuing -568 - (-600) = 32. A positive pan up to DragBoundMax rounds
	/// to 0.
	/// </summary>
	public virtual void FixedButtonPositionX(){ // after drag , fixed button to last scrolling item
		int lastScrolling= (int)Mathf.Round( base_position_x[ (int)ConstInstance.gameMode ]/ (groupWidth +groupOffset));
		mainLevelSelectIndex[ (int)ConstInstance.gameMode ] = Mathf.Abs(lastScrolling);
		ScrollingTotalShift = lastScrolling * (groupWidth +groupOffset)  - base_position_x[ (int)ConstInstance.gameMode ]; //move to boundary
		isScrolling = true;
		isSmooth = true;
		setStageInfo();
	}
	/// <summary>
	/// Queues an eased shift that leaves base_position_x at -index slots. Example: index 3 from
	/// base 0 queues -852 at a 284 slot.
	/// </summary>
	public virtual void FixedButtonPositionX(int index){ //after select item..
		ScrollingTotalShift = (0-index) * (groupWidth +groupOffset)  - base_position_x[ (int)ConstInstance.gameMode ]; //move to boundary
		isScrolling = true;
		isSmooth = true;
		setStageInfo();
	}
	
	/// <summary>
	/// Fills name and description for the selected main level of the current mode. Each description
	/// entry has two strings: 0 for an unlocked level, 1 for a locked one. en_US wraps the text to
	/// chars_per_Line; other locales treat the name and description strings as resource paths for
	/// textures.
	/// </summary>
	public virtual void setStageInfo () {
		if (ConstInstance.buildLocal == Local.en_US) {
		stageName.text = LevelData.Stage_Name[(int)ConstInstance.gameMode][mainLevelSelectIndex [(int)ConstInstance.gameMode]];
		stageNameShadow.text = LevelData.Stage_Name[(int)ConstInstance.gameMode][mainLevelSelectIndex [(int)ConstInstance.gameMode]] ;
		}else{
		stageNameTexture.texture = (Texture2D)Resources.Load( LevelData.Stage_Name_Texture[(int)ConstInstance.gameMode][mainLevelSelectIndex [(int)ConstInstance.gameMode]],typeof(Texture2D)) ;
		}
		
		
		string text=null;
		if (ConstInstance.buildLocal == Local.en_US) {
			var info = LevelData.Stage_Description[(int)ConstInstance.gameMode][mainLevelSelectIndex [(int)ConstInstance.gameMode]];
			var descIndex=	(ConstInstance.MainLevelData[(int)ConstInstance.gameMode] [mainLevelSelectIndex [(int)ConstInstance.gameMode]] == 1) ? 0 : 1;
		
			text = Utility.lineWrap(info[descIndex],chars_per_Line,true);
		}
		else{
			var info = LevelData.Stage_Description_Texture[(int)ConstInstance.gameMode][mainLevelSelectIndex [(int)ConstInstance.gameMode]];
			var descIndex=	(ConstInstance.MainLevelData[(int)ConstInstance.gameMode] [mainLevelSelectIndex [(int)ConstInstance.gameMode]] == 1) ? 0 : 1;
			
			text = info[descIndex];
		}
		
		if (ConstInstance.buildLocal == Local.en_US) {
			stageDescription.text =  text;
			stageDescriptionShadow.text = text;
		}else{
		stageDescriptionTexture.texture = (Texture2D)Resources.Load(text,typeof(Texture2D)) ;
		}
		
	}
	
	/// <summary>
	/// Fills the groups up to the selected chapter's sub-level count and hides the rest of the ten.
	/// </summary>
	public virtual void setSubMenu()
	{
		for(int i = 0; i < MaxSubLevelTotalCount ; i++ ) {
			if ( i < ConstInstance.SubLevelData[ (int)ConstInstance.gameMode ][ mainLevelSelectIndex [ (int)ConstInstance.gameMode ] ].Length )	
				updateSubMenuItem (i) ;
			else
				subLevelGroups[i].SetActiveRecursively( false );
		}
	}
	
	/// <summary>
	/// Shows the lock when the unlocked flag is 0 and the name otherwise, plus up to three stars:
	/// LevelStar1 for a count above 0, LevelStar2 above 1, LevelStar3 above 2, so 2 stars shows the
	/// first two.
	/// </summary>
	public virtual void updateSubMenuItem (int index)
	{
		var subLevelButtonGroup = subLevelGroups[ index ].transform;
		foreach( Transform child in subLevelButtonGroup )
		{
			if ( child.guiTexture ){
				if( child.name == "LevelLock" ) child.guiTexture.enabled = (ConstInstance.SubLevelData[ (int)ConstInstance.gameMode ][ mainLevelSelectIndex [ (int)ConstInstance.gameMode ] ][ index ][ 0 ] == 0) ;
				else if( child.name == "LevelStar1" ) child.guiTexture.enabled = ( ConstInstance.SubLevelData[ (int)ConstInstance.gameMode ][ mainLevelSelectIndex [ (int)ConstInstance.gameMode ] ][ index ][ 1 ] > 0 ) ;
				else if( child.name == "LevelStar2" ) child.guiTexture.enabled = ( ConstInstance.SubLevelData[ (int)ConstInstance.gameMode ][ mainLevelSelectIndex [ (int)ConstInstance.gameMode ] ][ index ][ 1 ] > 1 ) ;
				else if( child.name == "LevelStar3" ) child.guiTexture.enabled = ( ConstInstance.SubLevelData[ (int)ConstInstance.gameMode ][ mainLevelSelectIndex [ (int)ConstInstance.gameMode ] ][ index ][ 1 ] > 2 ) ;
			}else if ( child.guiText ){
				if( child.name == "LevelName" ) child.guiText.enabled = (ConstInstance.SubLevelData[ (int)ConstInstance.gameMode ][ mainLevelSelectIndex [ (int)ConstInstance.gameMode ] ][ index ][ 0 ] == 0) ? false : true ; 
			}
		}
	}
	
	/// <summary>
	/// Instantiates ten SubLevelGroup prefabs, names them by index and lays them out in rows of
	/// MaxSubLevelRowCount. Each group's LevelFrame child becomes its CustomButton, so the prefab
	/// must contain one.
	/// </summary>
	public virtual void InitSubMenu()
	{
		subLevelGroups = new GameObject[ MaxSubLevelTotalCount ];
		subLevelButtons = new CustomButton[ MaxSubLevelTotalCount ];
		for( int i = 0; i < MaxSubLevelTotalCount ; i++ ) 
		{
			subLevelGroups[ i ] = (GameObject)Instantiate( Resources.Load("Prefab/SubLevelGroup"));
			subLevelGroups[i].name = "subLevelGroup" + i ;
			subLevelGroups[ i ].transform.parent = SubLevelObject.transform;
			
			var subLevelButtonGroup = subLevelGroups[ i ].transform;
			foreach( Transform child in subLevelButtonGroup )
			{
				if ( child.guiTexture ){
					Rect inset = child.guiTexture.pixelInset;
					// Column is i % 5 and row i / 5, with rows going down as y shrinks. Example at
					// scale 1: group 7 is column 2, row 1, so x grows by 368 and y drops by 200,
					// plus the start position.
					inset.x += subLevelButtonOffset.x * (i%MaxSubLevelRowCount ) +  subLevelButtonStartPos.x ;
					inset.y -= subLevelButtonOffset.y * (i/MaxSubLevelRowCount ) -  subLevelButtonStartPos.y ;
					child.guiTexture.pixelInset = inset;
					if ( child.name == "LevelFrame" ) { 
						subLevelButtons[ i ] = new CustomButton( child.guiTexture ) ;
					}
				} else if ( child.guiText ) {
					Vector2 offset = child.guiText.pixelOffset;
					offset.x += subLevelButtonOffset.x * ( i % MaxSubLevelRowCount ) + subLevelButtonStartPos.x ;
					offset.y -= subLevelButtonOffset.y * ( i / MaxSubLevelRowCount ) - subLevelButtonStartPos.y ;
					child.guiText.pixelOffset = offset;
					// Labels count from 1, so group 0 reads 1.
					child.guiText.text = string.Empty + (i+1); //string base 1
				}
			}
		}
	}
	
	/// <summary>
	/// Pausing hides the ad and stops input; resuming shows the ad and rebuilds the pad focus list.
	/// </summary>
	public virtual void setPause(bool pause)
	{
		isPause = pause;
		showAD(!pause);
		if(Debug.isDebugBuild) Debug.Log(" setPause() - pause : " + pause );
		if(!isPause) 
			InitXPlayUI();
	}
	//******GUI outlook Render****
	
	
	public virtual void setTabItem( int index )
	{
		// Before switching, the current mode's pan is undone at once (ScrollingTotalShift = -base,
		// applied by ReleaseKeyHandle) because all modes share the same button objects; the new
		// mode then gets its textures, drag range and a snap to its stored selection.
		if ( tabIndex != index )
		{
			//panel reset
			ScrollingTotalShift =  -base_position_x[ (int)ConstInstance.gameMode ];
			ReleaseKeyHandle();
			//OK: next	
			tabIndex = index ;
			ConstInstance.gameMode = (GameMode)index;
			for ( int i = 0 ; i < tabTextures.Length ; i++)
				tabTextures[i].texture= ( i!= (int)ConstInstance.gameMode) ? tabImages[ i*(2)+1 ] :  tabImages[ i*(2) ] ;
			
			setButtonProfile(false);
			// The lower bound lets the last button pass the snap slot by just under half a slot.
			DragBoundMin = -((groupWidth+groupOffset)*(ConstInstance.MainLevelData[(int)ConstInstance.gameMode].Length-1) +(groupWidth+groupOffset)/2 -1);  //the arrange of boundary of page
			FixedButtonPositionX(mainLevelSelectIndex[(int)ConstInstance.gameMode]);
		}
	}
	
	/// <summary>
	/// Registers focusable objects by kind: tabs as kind 0 at indices 0, 2, 1, main buttons as kind
	/// 1, sub-level groups as kind 2 and the back button as kind 3, then focuses the current mode's
	/// tab. It needs subLevelGroups from InitSubMenu, which Start runs first.
	/// </summary>
	public virtual void InitXPlayUI()
	{
		if(xplayUI != null)
		{
			var i=0;
			
			xplayUI.Init();
			xplayUI.Add(tabTextures[0].gameObject, 0, 0);
			xplayUI.Add(tabTextures[1].gameObject, 0, 2);
			xplayUI.Add(tabTextures[2].gameObject, 0, 1);
			
			for(i=0 ; i<mainLevelButtons.Length ; i++)
				xplayUI.Add(mainLevelButtons[i], 1, 0+i);
			
			for(i=0; i<subLevelGroups.Length; i++)
				xplayUI.Add(subLevelGroups[i], 2, 0+i);
			
			xplayUI.Add(backTexture.gameObject, 3, 0);
			
			xplayUI.SetObjectMaxKind();
			xplayUI.SetObjectMaxIndex(0);
			
			if( ConstInstance.gameMode == GameMode.Campaign )
				xplayUI.Index = 0;
			else if( ConstInstance.gameMode == GameMode.Survival)
				xplayUI.Index = 2 ;
			else
				xplayUI.Index = 1;
			
			xplayUI.SetShowEffectObject(0, xplayUI.Index );
		}
	}
	
	/// <summary>
	/// Highlights an item of the given kind; kind 1 always uses the stored main selection instead
	/// of idx_.
	/// </summary>
	public virtual void UINext(int kind_, int idx_)
	{
		if(xplayUI != null)
		{
			if( kind_ == 1)
				xplayUI.SetShowEffectObject( kind_, mainLevelSelectIndex[( int )ConstInstance.gameMode] );
			else
				xplayUI.SetShowEffectObject( kind_, idx_ );
			
			xplayUI.SetObjectMaxIndex( kind_ );
		}
	}
	
	/// <summary>
	/// Marks each main button as enabled for pad focus exactly when its object is active, as set by
	/// setButtonProfile.
	/// </summary>
	public virtual void UICheckMainLevelBtn(int kind_)
	{
		if(xplayUI != null)
		{
			for( int i = 0 ; i < mainLevelButtons.Length ; ++i )
			{
				xplayUI.ChangeObjectEnable( kind_, i, mainLevelButtons[ i ].active );
			}
		}
	}
	
	//***** Button Handler Bloc START*****
	
	public virtual void OnButtonTab ( int i )
	{
		PlaySound(0);
		setTabItem ( i ) ;
	}
	
	/// <summary>
	/// On the main page with a pad UI, input is paused and the pad released before handleBack
	/// leaves the scene. The second check reads level_status after handleBack, so leaving the sub
	/// page re-highlights the selected main button.
	/// </summary>
	public virtual void OnButtonQuit()
	{
		PlaySound(1);
		if( ( xplayUI != null ) && ( level_status == STATUS_LEVEL_SELECT_MAIN_PAGE ) )
		{
			isPause = true;
			xplayUI.Release();
		}
		
		handleBack ();
		
		if( ( xplayUI != null ) && ( level_status == STATUS_LEVEL_SELECT_MAIN_PAGE ) )
			UINext(1, 0);
	}
	
	/// <summary>
	/// Ignores levels refused by VersionLevelCheck or locked (MainLevelData 0). Campaign opens the
	/// sub-level page; other modes commit the selection, set sub-level 0 and load StoreMenu for
	/// Survival, otherwise the mode's mainLevelName entry.
	/// </summary>
	public virtual void OnButtonMainLevel()
	{

		if ( !ConstInstance.VersionLevelCheck( mainLevelSelectIndex [ ( int )ConstInstance.gameMode ] )) {
			return ;
		}
		if( ConstInstance.MainLevelData[ ( int )ConstInstance.gameMode ][ mainLevelSelectIndex [ ( int )ConstInstance.gameMode ] ] == 0 ) return; // can't selecte locked items.
		
		
		PlaySound(0);
		
		setButtonColor ( mainLevelSelectIndex [ ( int )ConstInstance.gameMode ] , ConstParameter.COLOR_NORMAL );
		if(Debug.isDebugBuild) Debug.Log( "Clicked Button Index = " + mainLevelSelectIndex [ ( int )ConstInstance.gameMode ] );
		
		if ( ConstInstance.gameMode != GameMode.Campaign ) {
			isPause = true;
			if(xplayUI != null)	xplayUI.Release();
			ConstInstance.mainLevelSelectIndex [ ( int )ConstInstance.gameMode ] = mainLevelSelectIndex [ ( int )ConstInstance.gameMode ];
			ConstInstance.subLevelSelectIndex = 0 ;
			
			showAD(false);
			
			if(ConstInstance.gameMode == GameMode.Survival){
				ConstInstance.openStorefromGame = false;
				LevelLoadFade.FadeAndLoadLevel("StoreMenu", 0.5f);
			}else
				LevelLoadFade.FadeAndLoadLevel(  ConstInstance.mainLevelName[ ( int )ConstInstance.gameMode ][ ConstInstance.mainLevelSelectIndex[ ( int )ConstInstance.gameMode ] ] , 0.5f);	
		} else {
			 level_status = STATUS_LEVEL_SELECT_SUB_PAGE ;
			MainLevelObject.SetActiveRecursively(false);
			SubLevelObject.SetActiveRecursively(true);
			setSubMenu();
		
			if( ( xplayUI != null ) && ( level_status == STATUS_LEVEL_SELECT_SUB_PAGE ) && ( ConstInstance.gameMode == GameMode.Campaign ) )
				UINext(2, 0);
		}
	}
	
	/// <summary>
	/// Commits both selections, then shows the TeachingPage prefab with this object when
	/// hasTeaching is 0, or fades to StoreMenu otherwise.
	/// </summary>
	public virtual void OnButtonSubLevel ( int i )
	{	
		PlaySound(0);
		
		isPause = true;
		if(xplayUI != null)	xplayUI.Release();
		ConstInstance.subLevelSelectIndex = i ;
		ConstInstance.mainLevelSelectIndex [ ( int )ConstInstance.gameMode ] = mainLevelSelectIndex [ ( int )ConstInstance.gameMode ];
		showAD(false);

		ConstInstance.openStorefromGame = false;
		if (ConstInstance.hasTeaching == 0)
			((TeachingPage)((GameObject)Instantiate(Resources.Load("Prefab/TeachingPage"))).GetComponent(typeof(TeachingPage))).setDisplayData(this.gameObject);
		else
			LevelLoadFade.FadeAndLoadLevel("StoreMenu", 0.5f);

	}
	
	/// <summary>
	/// Saves the current scene name in beforeSceneName before loading ProductStore.
	/// </summary>
	public virtual void OnButtonStore()
	{
		PlaySound(0);
		
		isPause = true;
		if(xplayUI != null)	xplayUI.Release();
		ConstInstance.beforeSceneName = Application.loadedLevelName;
		LevelLoadFade.FadeAndLoadLevel("ProductStore", 0.5f);
	}
	/******** Button Handler Bloc END *******/
}
