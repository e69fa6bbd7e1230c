/*
 * Runs the between-level store screen. showGameStore fills up to three item slots from the
 * player's equipment and registers their buy buttons, plus the menu and next buttons, with the
 * optional XperiaPlayUI grid. Update then routes back, X-button, arrow-key and mouse input to
 * purchases, a return to the results screen, or loading the next level. The grid uses Kind 0 for
 * the row of buy buttons and Kind 1 for the menu/next row. Mouse hover is copied into that grid so
 * keyboard and mouse highlight the same button. Awake must run before showGameStore, which uses
 * the handlers and player info that Awake caches.
 */
using UnityEngine;
using Paladin.GUI;
using Paladin.Util;

[System.Serializable]
public class GameStoreHandler : MonoBehaviour 
{	
	/// <summary>
	/// Slot roots, indexed by slot and not by equipment type; showGameStore fills them in order and
	/// hides the ones left over.
	/// </summary>
	public GameObject[] ItemGroups = new GameObject[3];
	/// <summary>
	/// An entry is set only when showGameStore fills that slot, taking the GameStoreItemInfo from
	/// the ItemGroups entry at the same index.
	/// </summary>
	GameStoreItemInfo[] GameStoreScripts = new GameStoreItemInfo[3];
	
	public GUITexture menuTexture;	
	public GUITexture nextTexture;
	public GUIText nextButtonText;	
	public GUIText board_money;
	
	CustomButton menuButton;
	CustomButton nextButton;
	
	public GameObject mainObject;
    GameControl gameControl;
	
	public GameObject gameResultObject;	
	GameResultHandler gameResultHandler;
	
	PlayerInfo playerInfo;
	
	int currentMoney;
	/// <summary>
	/// Looked up under the Player-tagged object in Start; if it stays null, PlaySound does nothing.
	/// </summary>
	InputControl playSoundScript;		
	
	/// <summary>
	/// Both come from ConstInstance and may be null; each use below checks for null, so the store
	/// also works with mouse input alone.
	/// </summary>
	protected XperiaPlayInput xplayInput;    
	protected XperiaPlayUI xplayUI;		

	public virtual void Awake()
	{
		gameControl = mainObject.GetComponent(typeof(GameControl)) as GameControl;
        gameResultHandler = gameResultObject.GetComponent(typeof(GameResultHandler)) as GameResultHandler;
		
		// Wrapping the textures lets Utility test hover and clicks on them every frame in Update.
		menuButton =new CustomButton(menuTexture);
		nextButton = new CustomButton(nextTexture);
		
		playerInfo = ConstInstance.getPlayerInfo();
		
		xplayInput = ConstInstance.GetXPlayInputObject();
		xplayUI = ConstInstance.GetXPlayUIObject();
	}
	
	// Use this for initialization
	public virtual void Start ()
	{
		// Needs an object tagged Player to exist when Start runs; the debug log covers only a
		// player that has no InputControl.
		GameObject objectPlayer = GameObject.FindWithTag("Player");		
		playSoundScript =(InputControl) objectPlayer.GetComponentInChildren(typeof(InputControl));
		if(playSoundScript == null && Debug.isDebugBuild)
			Debug.Log(" InputControl is Empty!!");	
	}

	public virtual void PlaySound(int idx)
	{		
		if(playSoundScript != null)
			playSoundScript.PlayOtherSound(idx);	
	}
	
	/// <summary>
	/// When showing, slot contents and keyboard navigation are rebuilt from the current equipment,
	/// so this must be called again after the equipment changes.
	/// </summary>
	public virtual void showGameStore(bool isShow)
    {	
		
        // Activating the whole tree first brings back slots and the next button hidden on an
        // earlier showing, before the steps below hide them again if needed.
        gameObject.SetActiveRecursively(isShow);	
		
		int count = 0;
		int idx = 0;
		if (isShow)
		{	
			//nextTexture
			if (!gameResultHandler.isShowNextLevel)
			{
                nextTexture.gameObject.SetActiveRecursively(false);
			}
			else
				nextButtonText.text = ConstInstance.getNextLevelString();
			
			// Equipment entry 1 and every -1 entry are skipped; each other entry takes the next
			// free slot and stores its position as mainItemType. Example: EquipmentIndex {5, 7,
			// -1, 2} puts type 0 with ID 5 in slot 0 and type 3 with ID 2 in slot 1, leaving slot
			// 2 to be hidden.
			for (idx = 0; idx < playerInfo.EquipmentIndex.Length; idx++)
            {
				if (playerInfo.EquipmentIndex[idx] != -1 && idx != 1) //2.取得玩家的武器跟裝備
                {
					GameStoreScripts[count] = (GameStoreItemInfo) ItemGroups[count].GetComponent(typeof(GameStoreItemInfo));	                    
					GameStoreScripts[count].mainItemType = idx;
                    GameStoreScripts[count].mainItemID = playerInfo.EquipmentIndex[idx];
					
					GameStoreScripts[count].UpdateItemInfo();
					count++;
				}            			
			}
			
			// count carries on from the fill loop, so only the slots after the last filled one are
			// hidden.
			for(; count < ItemGroups.Length; count++)
			{				
				ItemGroups[count].SetActiveRecursively(false);
          	}        
        }
		

        if (isShow)
        {
            if (xplayUI != null)
            {
                xplayUI.Init();
                // On visible slots every texture not marked disabled goes back to the normal
                // color, so a highlight left from an earlier showing does not remain.
                for (count = 0; count < ItemGroups.Length; count++)
                {
                    if (ItemGroups[count].active)
                    {
                        GUITexture[] texture = ItemGroups[count].GetComponentsInChildren<GUITexture>(); 
                        for (idx = 0; idx < texture.Length; idx++)
                        {
                            if (texture[idx].color != ConstParameter.COLOR_DISABLED)
                            {
                                texture[idx].color = ConstParameter.COLOR_NORMAL;
                            }
                        }
                    }
                }

                //register objects
                GUITexture[] tex = null;
                // Each slot's button is found by the texture name GS_Texture_Buy and added to row
                // Kind 0 at the slot's index; only the first match in a slot is added.
                tex = ItemGroups[0].GetComponentsInChildren<GUITexture>(); 
                for (count = 0; count < tex.Length; count++)
                {
                    if (tex[count].name == "GS_Texture_Buy")
                    {
                        xplayUI.Add(tex[count].gameObject, 0, 0);
                        break;
            		}
           		}
				
                tex = ItemGroups[1].GetComponentsInChildren<GUITexture>(); 
                for (count = 0; count < tex.Length; count++)
                {
					if (tex[count].name == "GS_Texture_Buy")
					{
						xplayUI.Add(tex[count].gameObject, 0, 1);
						break;
					}
				}
				
				tex = ItemGroups[2].GetComponentsInChildren<GUITexture>(); 
                for (count = 0; count < tex.Length; count++)
                {
					if (tex[count].name == "GS_Texture_Buy")
					{
						// Only the third buy button gets an enable flag, the slot's active state;
						// pressing Up on the bottom row reads it through CheckObjectEnable(0, 2).
						xplayUI.Add(tex[count].gameObject, 0, 2, ItemGroups[2].active);
						break;
					}
				}
				
                // Row Kind 1 holds menu at Index 0 and next at Index 1; the next button's flag is
                // read by Right through CheckObjectEnable(1, 1).
                xplayUI.Add(menuTexture.gameObject, 1, 0);
                xplayUI.Add(nextTexture.gameObject, 1, 1, gameResultHandler.isShowNextLevel);                

                // After registration the grid bounds are set and focus starts on the first buy
                // button, Kind 0 and Index 0.
                xplayUI.SetObjectMaxKind();
                xplayUI.SetObjectMaxIndex(0);
                xplayUI.SetShowEffectObject(0, 0);
            }
        }
	}
	
	/// <summary>
	/// Saves, shows the results screen and hides the store; the menu button's color is reset so it
	/// is not still highlighted when the store opens again.
	/// </summary>
	public virtual void
	handleBack() {
        storeData();

		gameResultHandler.showGameResult(true);	      
		menuButton.reset(ConstParameter.COLOR_NORMAL);				
		showGameStore(false);
	}

	public virtual void Update()
	{ 
        // Back is tested first, so on a frame where back is pressed no other input is handled.
        if (Utility.onBack_check())
        {
			PlaySound(1);            
			handleBack();						
		}
        else
        {		
        	// Without XperiaPlayInput, ShowEffect gets true as the keyboard state.
        	bool keyboardState = true;
        	if (xplayInput != null)
            	keyboardState = xplayInput.GetKeyboardState();			

            if (xplayUI != null)
            {
                xplayUI.ShowEffect(keyboardState);

                if (Utility.onXBtn_check())
                {
                    // The X button buys for the slot it is on. Slots are filled in order of the
                    // equipment entries that are not -1, so each check keeps a purchase from
                    // reaching a slot that was left unfilled (hidden).
                    if (xplayUI.Kind == 0)
                    {
                        if (xplayUI.Index == 0)
                        {   //掛刀
                            if (ItemGroups[0].active)
                                GameStoreScripts[0].OnButtonBuyBullet();
                        }
                        else if (xplayUI.Index == 1)
                        {   //裝甲
                            if (ItemGroups[1].active)
                                GameStoreScripts[1].OnButtonBuyBullet();
                        }
                        else if (xplayUI.Index == 2)
                        {   //補給包
                            if (ItemGroups[2].active)
                                GameStoreScripts[2].OnButtonBuyBullet();
                        }
                    }
                    else if (xplayUI.Index == 1)
                        OnButtonPlay();
                    else
                        OnButtonQuit();
                }

                // Up and Down move within the buy row. From the bottom row, Up lands on buy slot 2
                // when its flag allows, otherwise on slot 1, and Down lands on slot 0.
                if (Utility.onUpArrow_check())
                {
                    PlaySound(0);
                    if (xplayUI.Kind == 0)
                        xplayUI.NextIndexShowEffectObject(false);						
                    else
                    {
                        if (xplayUI.CheckObjectEnable(0, 2))
                        {
                            xplayUI.Kind = 0;
                            xplayUI.Index = 2;
						}
                        else
                        {
                            xplayUI.Kind = 0;
                            xplayUI.Index = 1;
						}
						
                        xplayUI.SetShowEffectObject(xplayUI.Kind, xplayUI.Index);
                        xplayUI.SetObjectMaxIndex(xplayUI.Kind);
					}						
				}
                else if (Utility.onDownArrow_check())
                {
                    PlaySound(0);
                    if (xplayUI.Kind == 0)
                        xplayUI.NextIndexShowEffectObject(true);						
                    else
                    {
                        xplayUI.Kind = 0;
                        xplayUI.Index = 0;

                        xplayUI.SetShowEffectObject(xplayUI.Kind, xplayUI.Index);
                        xplayUI.SetObjectMaxIndex(xplayUI.Kind);
                    }
				}

        		int tempIndex = 0;
				
                // Left and Right move within the bottom row or jump to it, and Right chooses next
                // when its flag allows. The move sound plays only if Index changed, so moving left
                // from buy slot 0 to menu, both at Index 0, makes no sound.
                if (Utility.onLeftArrow_check())
                {
                    tempIndex = xplayUI.Index;
                    if (xplayUI.Kind == 1)
                        xplayUI.NextIndexShowEffectObject(false);						
                    else
                    {
                        xplayUI.Kind = 1;
                        xplayUI.Index = 0;
						
                        xplayUI.SetShowEffectObject(xplayUI.Kind, xplayUI.Index);
                        xplayUI.SetObjectMaxIndex(xplayUI.Kind);
					}		
					
					if(tempIndex != xplayUI.Index)
						PlaySound(0);
				}
                else if (Utility.onRightArrow_check())
                {
                    tempIndex = xplayUI.Index;
                    if (xplayUI.Kind == 1)
                        xplayUI.NextIndexShowEffectObject(true);						
                    else
                    {
                        if (xplayUI.CheckObjectEnable(1, 1))
                        {
                            xplayUI.Kind = 1;
                            xplayUI.Index = 1;
                        }
                        else
                        {
                            xplayUI.Kind = 1;
                            xplayUI.Index = 0;
						}
						
                        xplayUI.SetShowEffectObject(xplayUI.Kind, xplayUI.Index);
                        xplayUI.SetObjectMaxIndex(xplayUI.Kind);
					}
					
					if(tempIndex != xplayUI.Index)
						PlaySound(0);
				}				
			}
			
			
			// Hover moves the grid highlight onto the hovered button only when it is not already
			// there, so keyboard and mouse focus stay on the same button.
			if (Utility.onButtonFocused_check(nextButton, ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED))
			{               
                if (xplayUI != null)
                {
                    if (xplayUI.Index != 1 || xplayUI.Kind != 1)
                    {
                        xplayUI.SetShowEffectObject(1, 1);
                        xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
						xplayUI.SetObjectMaxIndex(1);
                    }
				}
				
				if (Utility.onButtonClicked_check(nextButton, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
					OnButtonPlay();				
			}
			
			else if (Utility.onButtonFocused_check(menuButton, ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED))
			{   //當鼠標在menuButton時，回首頁
				if (xplayUI != null)
                {
                    if (xplayUI.Index != 0 || xplayUI.Kind != 1)
                    {
                        xplayUI.SetShowEffectObject(1, 0);
                        xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
                        xplayUI.SetObjectMaxIndex(1);
                    }
                }

				if (Utility.onButtonClicked_check(menuButton, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
				    OnButtonQuit();
			}
			
			else
			{
				// Money is refreshed only on frames where neither bottom button is hovered.
				updateMoney();				
			}
		}		
	}
	 
	public virtual void updateMoney()
	{			
		currentMoney = ConstInstance.getPlayerMoney();
		
		board_money.text = string.Empty + currentMoney; //顯示玩家的金錢
		board_money.material.color = (currentMoney==0) ? Color.red :Color.white; //當金錢為0時就變成紅色文字，要玩家注意
	}
	
	/// <summary>
	/// Runs on every way out of the store, through handleBack and OnButtonPlay, so purchases are
	/// written to file before leaving.
	/// </summary>
	public virtual void storeData()
    {        	
        ConstInstance.storeData(StoreDataType.Equipments, true);
        ConstInstance.storeData(StoreDataType.PlayerInfo, true);
        ConstInstance.writeFile();
    }
	
	/// <summary>
	/// Saves and advances the level index, then loads the main level for the current game mode: a
	/// different scene fades in over 0.5 seconds, while the scene already loaded is reloaded at
	/// once.
	/// </summary>
	public virtual void OnButtonPlay()
	{
		PlaySound(0);
		
        if (xplayUI != null)
            xplayUI.Release();
		
		gameResultHandler.showAD(false);	
		
		gameControl.reset();
		storeData();
		
		ConstInstance.setLevelIndex(ConstInstance.getNextLevel()); //2.取得玩家下一個關卡		                    	
		if(ConstInstance.mainLevelName[(int)ConstInstance.gameMode][ConstInstance.mainLevelSelectIndex[(int)ConstInstance.gameMode]] != Application.loadedLevelName)						
			LevelLoadFade.FadeAndLoadLevel(ConstInstance.mainLevelName[(int)ConstInstance.gameMode][ConstInstance.mainLevelSelectIndex[(int)ConstInstance.gameMode]],.5f);
		else
			Application.LoadLevel(Application.loadedLevelName);  
	}
	
	public virtual void OnButtonQuit()
	{
		PlaySound(1);
        if (xplayUI != null)
            xplayUI.Release();
		handleBack();
	}
	
    public virtual void UISetFocused(int i)
    {   //當鼠 標在購買按鈕上 
        // Maps mainItemType to the shown slot that showGameStore filled with it. With every entry
        // filled, 0 maps to slot 0, 2 to slot 1 and 3 to slot 2.
        for (int slot = 0; slot < ItemGroups.Length; slot++)
            if (ItemGroups[slot].active && GameStoreScripts[slot].mainItemType == i) { i = slot; break; }

        // If no visible slot has type i, i keeps the value passed in and is used as the index
        // unchanged.
        if (xplayUI != null)
        {
            if (xplayUI.Index != 0 + i || xplayUI.Kind != 0)
            {
                xplayUI.SetShowEffectObject(0, 0 + i);
                xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
                xplayUI.SetObjectMaxIndex(0);
            }
        }
	}
}
