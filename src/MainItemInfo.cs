/*
 * Drives a rotated store item-detail panel that shows the selected item's image, name, cost,
 * capacity, attribute icon rows and property labels, plus buy/equip, tab and arrow buttons. All
 * item data and actions go through the StoreItemSelect found on Sheet_Right. Start caches each
 * element's GUI-space rect and pivot in parallel arrays, then hides the real components so OnGUI
 * can redraw them under a shared rotation. Clicks and tab changes only set doUpdateItemInfo; the
 * next repaint pass calls UpdateItemInfo to reload the data before drawing.
 */
using UnityEngine;

[System.Serializable]
public class MainItemInfo : RotateSingleGUI
{
    public GUITexture GUIBoard;
    public GUITexture BuyTexture;
	public GUITexture[] FixGUITextures = new GUITexture[1];
	/// <summary>
	/// Indices 0–2 are the icons repeated per attribute value in OnGUI; indices 3–6 are property
	/// labels drawn once each and re-textured per tab.
	/// </summary>
	public GUITexture[] RotateGUITextures = new GUITexture[7];
    public GUIText[] RotateGUITexts = new GUIText[3];
    public GUITexture[] TapTextures = new GUITexture[4];   
    public GUITexture[] ArrowTextures = new GUITexture[2];
	/// <summary>
	/// Icon counts for the three attribute rows, parsed from damage, fire rate and accuracy in
	/// UpdateItemInfo.
	/// </summary>
	public int[] ItemAttuributes = new int[3];
    public Transform Sheet_Right;
    public GUITexture[] newGUITextures = new GUITexture[4];

    private Paladin.GUI.CustomButton buyButton;
    private Paladin.GUI.CustomButton[] tapButtons;
	
	private Paladin.GUI.CustomButton[] arrowButtons;
	private Texture2D[] iconTexture;
	/// <summary>
	/// Index 0 is used for item status 0 and index 1 for status 1, as resource names under "GUI/".
	/// </summary>
	private string[] iconName = new string[2]{"btn_buy2","btn_equip"};
	
	/// <summary>
	/// Slot 0 holds the board, slots custom_Texture_Index onward the textures, and slots
	/// custom_Text_Index onward the texts.
	/// </summary>
	private Vector2[] custom_pivotPoints;
	private Rect[] custom_tempRect;
	
	private int custom_Texture_Index;
	private int custom_Text_Index;
	
	/// <summary>
	/// Status from the store: 0 and 1 show the buy button with a different icon, 2 hides it.
	/// </summary>
	private int itemStatus;

	
    private StoreItemSelect storeItemSelect;
	
    private string[] itemInfo;

    private bool doUpdateItemInfo;

    // Use this for initialization
    public override void Start()
    {
		//deactive all static guiText and GUITexture
		for(int i =0;i<RotateGUITextures.Length;i++){
			// Disabled so Unity does not render them in place; OnGUI draws them itself from the
			// cached rects.
			RotateGUITextures[i].enabled = false;
		}
		for(int i=0;i<RotateGUITexts.Length;i++){			
			RotateGUITexts[i].enabled = false;				
		}
		
        buyButton = new Paladin.GUI.CustomButton(BuyTexture);
        tapButtons = new Paladin.GUI.CustomButton[TapTextures.Length];
        for (var i = 0; i < TapTextures.Length; i++)
        {
            tapButtons[i] = new Paladin.GUI.CustomButton(TapTextures[i]);
        }
        arrowButtons = new Paladin.GUI.CustomButton[ArrowTextures.Length];
        for (int i = 0; i < ArrowTextures.Length; i++)
        {
            arrowButtons[i] = new Paladin.GUI.CustomButton(ArrowTextures[i]);
        }
        storeItemSelect = Sheet_Right.GetComponent(typeof(StoreItemSelect)) as StoreItemSelect;
        
        
        //custom rotation data array
        custom_Texture_Index = 1;
        // With 7 rotate textures and 3 texts, texts start at 1 + 7 = 8 and both arrays hold 8 + 3
        // = 11 slots.
        custom_Text_Index = custom_Texture_Index + RotateGUITextures.Length;
        custom_pivotPoints = new Vector2[custom_Text_Index + RotateGUITexts.Length];
		custom_tempRect = new Rect[custom_Text_Index + RotateGUITexts.Length];
		
        isTexture = true;
        // Mode 0 fills tempRect and pivotPoint from the board's centre, which slot 0 keeps.
        calcRotateData(0, GUIBoard);//GUI board origin
        custom_tempRect[0] = tempRect;
        custom_pivotPoints[0] = pivotPoint;
        
        for(int i=0;i<RotateGUITextures.Length;i++){
        	custom_tempRect[custom_Texture_Index + i] = ScreentoGUI(RotateGUITextures[i].GetScreenRect());
        	// pivotPoint is not recomputed here, so every element stores the board's centre as its
        	// pivot.
        	custom_pivotPoints[custom_Texture_Index + i] = pivotPoint;
        }
        //for Text rotation
        isTexture = false;
        for(int i=0;i<RotateGUITexts.Length;i++){
        	custom_tempRect[custom_Text_Index + i] = ScreentoGUI(RotateGUITexts[i].GetScreenRect());
        	custom_pivotPoints[custom_Text_Index + i] = pivotPoint;
        }
        
		doUpdateItemInfo = true;
		
		
        updateNewGUITexture();
    }

    // Update is called once per frame
    public override void Update()
    {
        // Input is ignored while a level fade is running.
        if(ConstInstance.isFadeLoadingLevel){//check fading state 
			return;
		}
		//button click feedback
        if (Paladin.Util.Utility.onButtonFocused_check(buyButton, Paladin.Util.ConstParameter.COLOR_NORMAL, Paladin.Util.ConstParameter.COLOR_FOCUSED))
        {
            storeItemSelect.UISetBuyGunFocused();
            if (Paladin.Util.Utility.onButtonClicked_check(buyButton, Paladin.Util.ConstParameter.COLOR_FOCUSED, Paladin.Util.ConstParameter.COLOR_CLICKED))
            {
                OnButtonBuyGun();
            }
        }
        else
        {
            for (var i = 0; i < tapButtons.Length; i++)
            {
                // Unselected tabs return to the disabled colour rather than normal when focus
                // leaves them.
                if (Paladin.Util.Utility.onButtonFocused_check(tapButtons[i], i != storeItemSelect.getTabIndex() ? Paladin.Util.ConstParameter.COLOR_DISABLED : Paladin.Util.ConstParameter.COLOR_NORMAL, Paladin.Util.ConstParameter.COLOR_FOCUSED))
                {
                    storeItemSelect.UISetTabFoucsed(i);
                    if (Paladin.Util.Utility.onButtonClicked_check(tapButtons[i], Paladin.Util.ConstParameter.COLOR_FOCUSED, Paladin.Util.ConstParameter.COLOR_CLICKED))
                    {
                        OnBuutonTabSelect(i);
						storeItemSelect.UISetTabFoucsed(i);
                    }
                }
            }
            for (int i = 0; i < arrowButtons.Length; i++)
            {
                if (Paladin.Util.Utility.onButtonFocused_check(arrowButtons[i], Paladin.Util.ConstParameter.COLOR_NORMAL, Paladin.Util.ConstParameter.COLOR_FOCUSED))
                {
                    storeItemSelect.UISetGunFocused();
                    if (Paladin.Util.Utility.onButtonClicked_check(arrowButtons[i], Paladin.Util.ConstParameter.COLOR_FOCUSED, Paladin.Util.ConstParameter.COLOR_CLICKED))
                    {
                        storeItemSelect.PlaySound((int)SM_SOUND_LIST.Button);
                        // Arrow 0 steps with false and arrow 1 with true.
                        if (i == 0) storeItemSelect.NextSheetRightItem(false);
                        else storeItemSelect.NextSheetRightItem(true);
                        storeItemSelect.UISetGunFocused();
                    }
                }
            }
        }
    }

    public virtual void UpdateItemInfo()
    {
        // Tab 3 is treated as gear, which changes the capacity text, property labels and accuracy
        // scaling.
        var isGear = storeItemSelect.getTabIndex() == 3;
        itemInfo = storeItemSelect.getItemInfo();
        FixGUITextures[0].texture = (Texture2D)Resources.Load("GUI/" + itemInfo[LevelData.ITEM_LARGE_TEXTURE],typeof(Texture2D));
        itemStatus = storeItemSelect.getItemStatus();
        switch (itemStatus) {
        	case 0:
		        BuyTexture.texture = (Texture2D)Resources.Load("GUI/" + iconName[0],typeof(Texture2D));
		        BuyTexture.enabled = true;
		        break;
	        case 1:
		        BuyTexture.texture = (Texture2D)Resources.Load("GUI/" + iconName[1],typeof(Texture2D));
		        BuyTexture.enabled = true;
		        break;
	        case 2:
		        BuyTexture.enabled = false;
		        break;
        }
        RotateGUITexts[0].text = itemInfo[LevelData.ITEM_ITEM_NAME];
        // Blank cost text is skipped entirely by OnGUI, so owned items show no cost line.
        RotateGUITexts[1].text = (itemStatus != 0) ? "" : "COST:" + itemInfo[LevelData.ITEM_COST];
        
        // int.Parse throws if the cost field is not an integer; the cost turns red when money is
        // below it.
        if (StoreItemSelect.getMoney() < int.Parse(itemInfo[LevelData.ITEM_COST])) {
        	RotateGUITexts[1].material.color= Color.red;
        }else{
        	RotateGUITexts[1].material.color = Color.white;
        }
        if (isGear) {
        	RotateGUITexts[2].text = "";
	        RotateGUITextures[3].texture = (Texture2D)Resources.Load("GUI/" + "font_propertyEmpty",typeof(Texture2D));
	        RotateGUITextures[4].texture = (Texture2D)Resources.Load("GUI/" + "font_property06",typeof(Texture2D));
	        RotateGUITextures[5].texture = (Texture2D)Resources.Load("GUI/" + "font_property07",typeof(Texture2D));
	        RotateGUITextures[6].texture = (Texture2D)Resources.Load("GUI/" + "font_propertyEmpty",typeof(Texture2D));
        } else {
        	// Tab 2 shows only the limit; other tabs show magazine space and limit as
        	// "space/limit".
        	RotateGUITexts[2].text = (storeItemSelect.getTabIndex() != 2) ? storeItemSelect.getWeaponMagazineSpace() + "/" + itemInfo[LevelData.ITEM_SUBITEM_LIMIT]: itemInfo[LevelData.ITEM_SUBITEM_LIMIT]; 
	        RotateGUITextures[3].texture = (Texture2D)Resources.Load("GUI/" + "font_property01",typeof(Texture2D));
	        RotateGUITextures[4].texture = (Texture2D)Resources.Load("GUI/" + "font_property02",typeof(Texture2D));
	        RotateGUITextures[5].texture = (Texture2D)Resources.Load("GUI/" + "font_property03",typeof(Texture2D));
	        RotateGUITextures[6].texture = (Texture2D)Resources.Load("GUI/" + ((storeItemSelect.getTabIndex() != 2)?"font_property04" : "font_property05" ),typeof(Texture2D));
        }
        
        //have to recalc
       	isTexture = false;//edit this for text
        // Text rects are recomputed because the strings just changed and a GUIText's screen rect
        // follows its content; the pivot stays the board's centre.
        for(var i=0;i<RotateGUITexts.Length;i++){
        	custom_tempRect[custom_Text_Index + i] = ScreentoGUI(RotateGUITexts[i].GetScreenRect());
        	custom_pivotPoints[custom_Text_Index + i] = pivotPoint;
        }
        ItemAttuributes[0] = int.Parse(itemInfo[LevelData.ITEM_DAMAGE]);
        ItemAttuributes[1] = int.Parse(itemInfo[LevelData.ITEM_FIRERATE]);
        // Integer division for gear, so an accuracy of 45 draws 4 icons.
        ItemAttuributes[2] = int.Parse(itemInfo[LevelData.ITEM_ACCURACY]) / ((!isGear)?1: 10) ;

		setTabItem();
        doUpdateItemInfo = false;
    }

	public virtual void setTabItem(){
		for (var i = 0; i < TapTextures.Length; i++){
			TapTextures[i].color = (i != storeItemSelect.getTabIndex()) ? Paladin.Util.ConstParameter.COLOR_DISABLED : Paladin.Util.ConstParameter.COLOR_NORMAL;
			// Depth is 5 - i, plus 5 for the selected tab; with tab 2 selected the z values are 5,
			// 4, 8, 2, putting the selected tab in front.
			var pos = 5 - i + (i != storeItemSelect.getTabIndex() ? 0:5);
			var temp_v3 = TapTextures[i].transform.localPosition;
			temp_v3.z = pos;
			TapTextures[i].transform.localPosition = temp_v3;
		}
	}
    public override void OnGUI()
    {
		if(ConstInstance.isFadeLoadingLevel){//check fading state 
			return;
		}
		//need to calc guiTexture/guiText only once, then use these data to draw GUI, 
		if(checkDrawCall()){
			//special call and reset data if GUI is changed displayed/edited
			if(doUpdateItemInfo==true)
        		UpdateItemInfo();
        	//for Texture rotation
			isTexture = true;
			// Rotating around slot 0's pivot changes the GUI matrix, so every later draw in this
			// pass is turned by rotAngle around the board centre.
			guiComponent = GUIBoard;
			tempRect = custom_tempRect[0];
			pivotPoint = custom_pivotPoints[0];
			RotateAroundPivot(0);
			isTexture = false;//edit this for text
			
			for(var i=0;i<RotateGUITexts.Length;i++){
				if(RotateGUITexts[i].text == ""){//don't draw empty rect
					continue;
				}
				guiComponent = RotateGUITexts[i];
				tempRect = custom_tempRect[custom_Text_Index + i];
				drawRotateGUI();
			}
			isTexture = true;
			// Each attribute row draws its icon ItemAttuributes[i] times, stepping right by width
			// + 1; with a 20-pixel icon the copies sit at offsets 0, 21 and 42.
			for(int i=0;i<ItemAttuributes.Length;i++){
				guiComponent = RotateGUITextures[i];
				var originRect = custom_tempRect[custom_Texture_Index + i];
				for(var j=0;j<ItemAttuributes[i];j++){
					tempRect = new Rect(originRect.x + (originRect.width+1)*j, originRect.y, originRect.width, originRect.height);
					drawRotateGUI();
				}
			}
			// Labels start at index 3 because indices 0–2 were drawn as icon rows above.
			for(int i=3;i<RotateGUITextures.Length;i++){
				guiComponent = RotateGUITextures[i];
				tempRect = custom_tempRect[custom_Texture_Index + i];
				drawRotateGUI();
			}
		}
    }

    public virtual void OnButtonBuyGun()
    {
        // An equipped item (status 2) has no next step; it and a step the store refuses play
        // sound 1 and leave the panel unchanged.
        if (itemStatus < 2 && storeItemSelect.setItemStatus(itemStatus + 1))
            doUpdateItemInfo = true;
        else
            storeItemSelect.PlaySound((int)SM_SOUND_LIST.Error);
    }

    public virtual void OpenArrowTextures(bool is_open)
    {
        if (ArrowTextures.Length > 0)
        {
            for (var i = 0; i < ArrowTextures.Length; i++)
            {
                ArrowTextures[i].enabled = is_open;
            }
        }
    }

    public virtual void OnBuutonTabSelect(int i)
    {
        storeItemSelect.PlaySound((int)SM_SOUND_LIST.Button);
		// Only a flag is raised; the panel reloads for the new tab on the next repaint.
		storeItemSelect.setTabIndex(i);
		
        doUpdateItemInfo = true;
    }

    public virtual void updateNewGUITexture()
    {
        // The remind array's length drives the loop, and each entry shows or hides the matching
        // "new" marker.
        var remind = ConstInstance.getGunRemindState();
        for (var i = 0; i < remind.Length; i++)
        {
            // A null entry is skipped, and an error is logged only in debug builds.
            if (newGUITextures[i] != null)
                newGUITextures[i].enabled = remind[i];
            else if (Debug.isDebugBuild)
                Debug.LogError("newGUITextures is Empty!");
        }
    }
}
