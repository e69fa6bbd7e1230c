/*
 * Drives one store slot. UpdateItemInfo fills its icon, stock count, limit and price from
 * StoreItemSelect for the item given by mainItemType and mainItemID, which GameStoreHandler sets
 * before calling it. OnButtonBuyBullet buys one unit, charges the player and sets a flag so that
 * the next Update redraws the slot. Hover on the buy button is passed back to GameStoreHandler
 * through UISetFocused, so the keyboard highlight follows the mouse.
 */
using UnityEngine;
using Paladin.GUI;
using Paladin.Util;

[System.Serializable]
public class GameStoreItemInfo : MonoBehaviour
{
	public int mainItemType = -1;
	public int mainItemID = -1;	
	public GUITexture mainItemTexture;
	
	public GUIText subItemText1;	
	public GUIText subItemText2;	
	public GUIText subItemText3;
	
	public GUIText subItemArg1;
	public GUIText subItemArg2;
	
	public GUITexture subButtonTexture;
	public GUITexture subItemTexture;
	
	/// <summary>
	/// Indexed by mainItemType when the locale is not en_US, so types must run from 0 to 3.
	/// </summary>
	string[] subItemTextureName = {"font_store01", "font_store01", "font_store02", "font_store03"}; 
	
	CustomButton subButton;
	
	StoreItemSelect storeItemSelect;
	
	string[] itemInfo;
	
	/// <summary>
	/// Set after a purchase so that the slot is redrawn on the next frame rather than inside the
	/// buy call.
	/// </summary>
	bool doUpdateItemInfo;
	/// <summary>
	/// Starts true, matching children that are already shown, so the first showItemInfo(true)
	/// changes nothing.
	/// </summary>
	bool showItem = true;
	InputControl playSoundScript;
	
	GameStoreHandler storeHandler;

	// Use this for initialization
	public virtual void Start ()
	{
		subButton = new CustomButton(subButtonTexture);	
		
		GameObject objectPlayer = GameObject.FindWithTag("Player");		
		playSoundScript =(InputControl) objectPlayer.GetComponentInChildren(typeof(InputControl));
		if(playSoundScript == null  && Debug.isDebugBuild)
			Debug.Log(" InputControl is Empty!!");	
		
		// en_US shows the two text lines; every other locale shows a single image in their place.
		subItemText1.enabled = (ConstInstance.buildLocal == Local.en_US);
		subItemText2.enabled = (ConstInstance.buildLocal == Local.en_US);  
		subItemTexture.enabled = (ConstInstance.buildLocal != Local.en_US);
		
		if (storeHandler == null)
		{
			// The handler must be on the parent object; without it, hover is not passed on, since
			// Update checks for null.
			storeHandler = (GameStoreHandler) transform.parent.GetComponent("GameStoreHandler");
			if (Debug.isDebugBuild)
				Debug.Log(" ***storeHandler:" + storeHandler);
		}
	}
	
	public virtual void PlaySound(int idx)
	{		
		if(playSoundScript != null)
			playSoundScript.PlayOtherSound(idx);	
	}
		
	public virtual void showItemInfo(bool isShow)
	{
		// Returns early when nothing would change; only direct children are switched.
		if(showItem == isShow)
			return;
		
		showItem = isShow;		
		
		foreach(Transform child in transform)
		{	//enable 或 disable所有的textLine
			if(child.guiText)
				child.guiText.enabled = showItem;

			if(child.guiTexture)
				child.guiTexture.enabled = showItem;
		}
	}
	
	// 更新子項目的資訊
	public virtual void UpdateItemInfo ()
	{		
		if (mainItemID == -1)
		{	//如果裝備ID 為 -1時，則設定為沒有裝備，不顯示子裝備的選項給玩家
			showItemInfo(false);			
			doUpdateItemInfo = false;
			return;
		}	
		
		showItemInfo(true);
		
		itemInfo = StoreItemSelect.getItemInfo(mainItemType, mainItemID);	
		
		mainItemTexture.texture = (Texture2D)Resources.Load("GUI/"+itemInfo[LevelData.ITEM_MINI_TEXTURE], typeof(Texture2D));		
		
		if (ConstInstance.buildLocal == Local.en_US)
		{
			subItemText1.text = itemInfo[LevelData.ITEM_SUBITEM_TEXT1];			
			subItemText2.text = itemInfo[LevelData.ITEM_SUBITEM_TEXT2];
		}
		
		else
		{
			subItemTexture.texture = (Texture2D)Resources.Load(subItemTextureName[mainItemType], typeof(Texture2D));			
		}
		
		subItemText3.text = "/"+itemInfo[LevelData.ITEM_SUBITEM_LIMIT];

		subItemArg1.text = string.Empty + StoreItemSelect.getItemCount(mainItemType, mainItemID);		
		// The count is compared as text, so it turns blue when it equals the limit string, for
		// example a count of 30 with a limit of "30".
		if (subItemArg1.text == "0")   //當子項目使用完了
			subItemArg1.material.color = Color.red;     //改成紅色
		
		else if (subItemArg1.text == itemInfo[LevelData.ITEM_SUBITEM_LIMIT])   //當子項目的數目滿了
			subItemArg1.material.color = Color.blue;		//改成藍色
		
		else
			subItemArg1.material.color = Color.white; 	
		
		// The buy count follows a "/" for every type except 3. Example: price 100 and buy count 30
		// give "$100/30".
		subItemArg2.text = "$" + StoreItemSelect.getSubItemPrice(mainItemType, mainItemID) + ((mainItemType != 3) ? ("/" + itemInfo[LevelData.ITEM_SUBITEM_BUYCOUNT]) : string.Empty);
		if (StoreItemSelect.getMoney()<StoreItemSelect.getSubItemPrice(mainItemType, mainItemID))
			subItemArg2.material.color = Color.red;
		
		else
			subItemArg2.material.color = Color.white; 
		
		doUpdateItemInfo = false;			
	}

	// Update is called once per frame
	public virtual void Update ()
	{	
		if (doUpdateItemInfo)
			UpdateItemInfo();				
		

        if (Utility.onButtonFocused_check(subButton, ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED))
        {			
            if (storeHandler != null)
                storeHandler.UISetFocused(mainItemType);

            if (Utility.onButtonClicked_check(subButton, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
                OnButtonBuyBullet();
        }
    }
	
	public virtual void OnButtonBuyBullet()
	{		
		// The price is read before buySubItem runs, and its negation goes to setPlayerMoney only
		// on result 0; results 1 and 2 play the error sound, and other results do nothing.
		int cost = StoreItemSelect.getSubItemPrice(mainItemType, mainItemID);
	
        int iResult = StoreItemSelect.buySubItem(mainItemType, mainItemID);
        if (iResult == 0)
		{			
			if(mainItemType == 0 || mainItemType == 1)
                PlaySound((int)OTHER_SOUND_LIST.BuyBullet);

            else if (mainItemType == 3)
                PlaySound((int)OTHER_SOUND_LIST.Armor);

            else
                PlaySound((int)OTHER_SOUND_LIST.Buy);

			ConstInstance.setPlayerMoney(-cost);
			doUpdateItemInfo = true;
        }
        else if (iResult == 1)
            PlaySound((int)OTHER_SOUND_LIST.Error);

        else if (iResult == 2)
            PlaySound((int)OTHER_SOUND_LIST.Error);
	}
}
