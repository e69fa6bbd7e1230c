/*
 * Shows the bottom panel for the sub-item of the item picked in the right-hand StoreItemSelect:
 * its icon, owned count against a limit, price and a buy button. Start finds StoreItemSelect on
 * Sheet_Right and requests a redraw; Update redraws while doUpdateItemInfo is set, then polls the
 * button. A successful purchase sets the flag again, so the panel refreshes on the next frame.
 */
using System;
using Boo.Lang.Runtime;
using Paladin.GUI;
using Paladin.Util;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[Serializable]
public class SubItemInfo : MonoBehaviour
{
	public Transform Sheet_Right;

	public GUITexture subItemTexture;

	public GUIText subItemText1;

	public GUIText subItemText2;

	public GUIText subItemText3;

	public GUIText subItemArg1;

	public GUIText subItemArg2;

	public GUITexture subButtonTexture;

	public GUITexture subItemTexture2;

	/// <summary>
	/// Texture names indexed by the right sheet's tab index and used in non-en_US builds; tabs 0
	/// and 1 share a name.
	/// </summary>
	private string[] subItemTextureName;

	private CustomButton subButton;

	private StoreItemSelect storeItemSelect;

	private string[] itemInfo;

	/// <summary>
	/// Redraw request, cleared by UpdateItemInfo after one pass.
	/// </summary>
	private bool doUpdateItemInfo;

	/// <summary>
	/// Starts true, so the first hide in showItemInfo is not skipped as unchanged.
	/// </summary>
	private bool showItem;

	public SubItemInfo()
	{
		subItemTextureName = new string[]
		{
			"font_store01",
			"font_store01",
			"font_store02",
			"font_store03"
		};
		showItem = true;
	}

	/// <summary>
	/// Sheet_Right must carry StoreItemSelect; the first redraw then runs in the next Update.
	/// </summary>
	public virtual void Start()
	{
		subButton = new CustomButton(subButtonTexture);
		storeItemSelect = (StoreItemSelect)Sheet_Right.GetComponent(typeof(StoreItemSelect));
		doUpdateItemInfo = true;
	}

	public virtual void showItemInfo(bool isShow)
	{
		if (showItem != isShow)
		{
			showItem = isShow;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(transform);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (!(current is Transform))
				{
					current = RuntimeServices.Coerce(current, typeof(Transform));
				}
				Transform child = (Transform)current;
				if (child.guiText)
				{
					child.guiText.enabled = showItem;
					UnityRuntimeServices.Update(enumerator, child);
				}
				if (child.guiTexture)
				{
					child.guiTexture.enabled = showItem;
					UnityRuntimeServices.Update(enumerator, child);
				}
			}
			// These run after the loop, so they override what it set for these three elements.
			subItemText1.enabled = (ConstInstance.buildLocal == Local.en_US && showItem);
			subItemText2.enabled = (ConstInstance.buildLocal == Local.en_US && showItem);
			subItemTexture2.enabled = (!(ConstInstance.buildLocal == Local.en_US) && showItem);
		}
	}

	public virtual void UpdateItemInfo()
	{
		// Hidden when the item's status is 0 or tab 1 is open; nothing else is redrawn then.
		if (storeItemSelect.getItemStatus() == 0 || storeItemSelect.getTabIndex() == 1)
		{
			showItemInfo(false);
		}
		else
		{
			showItemInfo(true);
			itemInfo = storeItemSelect.getItemInfo();
			subItemTexture.texture = (Texture2D)Resources.Load("GUI/" + itemInfo[LevelData.ITEM_SUBITEM_TEXTURE], typeof(Texture2D));
			if (ConstInstance.buildLocal == Local.en_US)
			{
				subItemText1.text = itemInfo[LevelData.ITEM_SUBITEM_TEXT1];
				subItemText2.text = itemInfo[LevelData.ITEM_SUBITEM_TEXT2];
			}
			else
			{
				subItemTexture2.texture = (Texture2D)Resources.Load(subItemTextureName[storeItemSelect.getTabIndex()], typeof(Texture2D));
			}
			subItemText3.text = "/" + itemInfo[LevelData.ITEM_SUBITEM_LIMIT];
			subItemArg1.text = string.Empty + storeItemSelect.getItemCount();
			// Count colour is red at 0, blue when the count text equals the limit text, white
			// otherwise; example: count 5 with limit "5" is blue.
			if (subItemArg1.text == "0")
			{
				subItemArg1.material.color = Color.red;
			}
			else
			{
				if (subItemArg1.text == itemInfo[LevelData.ITEM_SUBITEM_LIMIT])
				{
					subItemArg1.material.color = Color.blue;
				}
				else
				{
					subItemArg1.material.color = Color.white;
				}
			}
			// Tab 3 shows only the price; other tabs add "/" and the buy count, as in "$100/30".
			subItemArg2.text = "$" + storeItemSelect.getSubItemPrice() + ((storeItemSelect.getTabIndex() != 3) ? "/" + itemInfo[LevelData.ITEM_SUBITEM_BUYCOUNT] : string.Empty);
			// Red marks a price above the current money.
			if (StoreItemSelect.getMoney() < storeItemSelect.getSubItemPrice())
			{
				subItemArg2.material.color = Color.red;
			}
			else
			{
				subItemArg2.material.color = Color.white;
			}
		}
		doUpdateItemInfo = false;
	}

	public virtual void Update()
	{
		if (doUpdateItemInfo)
		{
			UpdateItemInfo();
		}
		// On pointer focus StoreItemSelect is told through UISetBuyBulletFocused before the click
		// is checked.
		if (Utility.onButtonFocused_check(subButton, ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED))
		{
			if (storeItemSelect != null)
			{
				storeItemSelect.UISetBuyBulletFocused();
			}
			if (Utility.onButtonClicked_check(subButton, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
			{
				OnButtonBuyBullet();
			}
		}
	}

	public virtual void OnButtonBuyBullet()
	{
		// Result 0 requests a redraw; 1 and 2 both play the error sound; other values do nothing.
		int result = storeItemSelect.buySubItem();
		if (result == 0)
		{
			doUpdateItemInfo = true;
		}
		else
		{
			if (result == 1)
			{
				storeItemSelect.PlaySound((int)SM_SOUND_LIST.Error);
			}
			else
			{
				if (result == 2)
				{
					storeItemSelect.PlaySound((int)SM_SOUND_LIST.Error);
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
