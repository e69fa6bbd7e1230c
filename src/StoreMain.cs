/*
 * Runs the store screen: it sets up the back, next and offer-wall store buttons, shows or hides ad
 * banners chosen by ConstInstance flags, and moves a keyboard highlight through five focus groups
 * held by xplayUI. Awake finds the three sheet components, Start builds the buttons and shows ads,
 * and Update registers the focus targets on the first frame with xplayUI present, then reads input
 * each frame unless lockKey has been called. Group 0 is the next button, 1 the buy texture, 2 the
 * tab textures, 3 the sub-item button and 4 the back button. Play, return and store each release
 * xplayUI first.
 */
using System;
using Boo.Lang.Runtime;
using Paladin.GUI;
using Paladin.Util;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class StoreMain : MonoBehaviour
{
	public GUITexture backTexture;

	/// <summary>
	/// Scene loaded by OnButtonReturn.
	/// </summary>
	public string backlevelName;

	/// <summary>
	/// Created in Start; Update polls it for pointer focus and clicks.
	/// </summary>
	private CustomButton backButton;

	public GUITexture nextTexture;

	public GUIText nextButtonText;

	private CustomButton nextButton;

	public GUITexture storeTexture;

	/// <summary>
	/// Created in Awake only when an offer-wall flag is set, so it stays null otherwise.
	/// </summary>
	private CustomButton storeButton;

	/// <summary>
	/// Set by lockKey and cleared by unlockKey; while set, Update only refreshes the highlight
	/// effect and arrow textures and ignores every key and button.
	/// </summary>
	private bool isKeyLock;

	private AudioDynamicObject playSoundScript;

	/// <summary>
	/// Null until the first PlaySound call, which keeps the source returned by AudioDynamicObject
	/// so later sounds replay on that same source.
	/// </summary>
	private AudioSource myAudioSource;

	public StoreItemSelect pSheetRight;

	public MainItemInfo pSheetLeft;

	public SubItemInfo pSheetButtom;

	protected XperiaPlayInput xplayInput;

	protected XperiaPlayUI xplayUI;

	/// <summary>
	/// Set only inside InitUI when xplayUI exists, so Update retries InitUI every frame while
	/// xplayUI is null.
	/// </summary>
	protected bool isInitUI;

	/// <summary>
	/// Banner viewer, held as object and cast back in showAD by the same flag order that chose its
	/// type.
	/// </summary>
	private object adViewer;

	/// <summary>
	/// Offer-wall viewer, used by OnButtonStore for Yijifen, and for DianJin when the DianJin
	/// banner is not in use.
	/// </summary>
	private object adViewer2;

	public StoreMain()
	{
	}

	/// <summary>
	/// Creates viewers while adViewer is null, picking the banner by precedence AdMob, Adwo, Umeng,
	/// then the DianJin banner; the Yijifen wall is reached in that chain only when none of these
	/// is set. If a banner then exists, it is shown or hidden according to isShow.
	/// </summary>
	public virtual void showAD(bool isShow)
	{
		if (RuntimeServices.EqualityOperator(adViewer, null))
		{
			if (ConstInstance.useAdMob)
			{
				adViewer = new AdMobViewer((int)ConstInstance.operatorChannel, (int)ConstInstance.buildLocal, false);
			}
			else
			{
				if (ConstInstance.useAdwo)
				{
					adViewer = new AdwoViewer((int)ConstInstance.operatorChannel, (int)ConstInstance.buildLocal, false);
				}
				else
				{
					if (ConstInstance.useUmeng)
					{
						adViewer = new UmengViewer((int)ConstInstance.operatorChannel, (int)ConstInstance.buildLocal, false);
						// Within this chain, Umeng is the only banner that also gets the DianJin
						// wall here.
						if (ConstInstance.useDianJinOfferWall)
						{
							adViewer2 = new DianJinViewer();
						}
					}
					else
					{
						if (ConstInstance.useDianJinOfferBanner)
						{
							adViewer = new DianJinViewer();
						}
						else
						{
							if (ConstInstance.useYijifenOfferWall)
							{
								adViewer2 = new YijifenViewer();
							}
						}
					}
				}
			}
			// An offer wall beside the AdMob or Adwo banner gets its own viewer too.
			if (RuntimeServices.EqualityOperator(adViewer2, null) && !ConstInstance.useDianJinOfferBanner)
			{
				if (ConstInstance.useDianJinOfferWall)
					adViewer2 = new DianJinViewer();
				else if (ConstInstance.useYijifenOfferWall)
					adViewer2 = new YijifenViewer();
			}
		}
		// The cast chain repeats the creation order, so the flags must not change between calls or
		// an as cast would give null for a different type.
		if (!RuntimeServices.EqualityOperator(adViewer, null))
		{
			if (ConstInstance.useAdMob)
			{
				(adViewer as AdMobViewer).setupAds(isShow, 49, ConstInstance.showAdMobDebug);
			}
			else
			{
				if (ConstInstance.useAdwo)
				{
					(adViewer as AdwoViewer).setupAds(isShow, 49, ConstInstance.showAdMobDebug);
				}
				else
				{
					if (ConstInstance.useUmeng)
					{
						(adViewer as UmengViewer).setupAds(isShow, 49, ConstInstance.showAdMobDebug);
					}
					else
					{
						if (ConstInstance.useDianJinOfferBanner)
						{
							(adViewer as DianJinViewer).setupAds(isShow, 49, ConstInstance.showAdMobDebug);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills inspector fields left empty by finding scene objects by name, then shows the store
	/// button and its colour animation to match the offer-wall flags. Must run before Start and
	/// InitUI, which use the sheets.
	/// </summary>
	public virtual void Awake()
	{
		ConstInstance.setAllNewGunRemindData();
		GameObject gameObject = null;
		if (pSheetRight == null)
		{
			if (Debug.isDebugBuild)
			{
				Debug.LogWarning("pSheetRight is Empty!");
			}
			// The scene must contain an object named Sheet_Right that carries StoreItemSelect; the
			// two lookups below need Sheet_Left and Sheet_Buttom in the same way.
			gameObject = GameObject.Find("Sheet_Right");
			pSheetRight = (StoreItemSelect)gameObject.GetComponent("StoreItemSelect");
		}
		if (pSheetLeft == null)
		{
			if (Debug.isDebugBuild)
			{
				Debug.LogWarning("pSheetLeft is Empty!");
			}
			gameObject = GameObject.Find("Sheet_Left");
			pSheetLeft = (MainItemInfo)gameObject.GetComponent("MainItemInfo");
		}
		if (pSheetButtom == null)
		{
			if (Debug.isDebugBuild)
			{
				Debug.LogWarning("pSheetButtom is Empty!");
			}
			gameObject = GameObject.Find("Sheet_Buttom");
			pSheetButtom = (SubItemInfo)gameObject.GetComponent("SubItemInfo");
		}
		xplayInput = ConstInstance.GetXPlayInputObject();
		xplayUI = ConstInstance.GetXPlayUIObject();
		isInitUI = false;
		// With a navigation UI the buy texture is activated so it can be registered as group 1;
		// the arrow textures follow the keyboard state, which is true when no input object exists.
		if (!RuntimeServices.EqualityOperator(xplayUI, null))
		{
			gameObject = pSheetLeft.BuyTexture.gameObject;
			gameObject.SetActiveRecursively(true);
			bool keyboardState = true;
			if (xplayInput != null)
			{
				keyboardState = xplayInput.GetKeyboardState();
			}
			pSheetLeft.OpenArrowTextures(keyboardState);
		}
		if (ConstInstance.useTapJoy || ConstInstance.useDianJinOfferWall || ConstInstance.useYijifenOfferWall)
		{
			storeButton = new CustomButton(storeTexture);
		}
		// True when any of TapJoy, the DianJin wall or the Yijifen wall is set, the same test that
		// created storeButton.
		bool hasOfferWall;
		if (ConstInstance.useTapJoy)
		{
			hasOfferWall = true;
		}
		else
		{
			if (ConstInstance.useDianJinOfferWall)
			{
				hasOfferWall = true;
			}
			else
			{
				hasOfferWall = ConstInstance.useYijifenOfferWall;
			}
		}
		storeTexture.gameObject.active = hasOfferWall;
		// The colour animation runs only when the offer-wall button is shown.
		ColorAutoChange colorAutoChange = storeTexture.gameObject.GetComponent(typeof(ColorAutoChange)) as ColorAutoChange;
		if (colorAutoChange != null)
		{
			bool enabled;
			if (ConstInstance.useTapJoy)
			{
				enabled = true;
			}
			else
			{
				if (ConstInstance.useDianJinOfferWall)
				{
					enabled = true;
				}
				else
				{
					enabled = ConstInstance.useYijifenOfferWall;
				}
			}
			colorAutoChange.enabled = enabled;
		}
	}

	/// <summary>
	/// Runs after Awake, so the sheets are resolved; ads are shown on entering the screen and
	/// hidden again by OnButtonPlay and OnButtonReturn.
	/// </summary>
	public virtual void Start()
	{
		backButton = new CustomButton(backTexture);
		nextButton = new CustomButton(nextTexture);
		nextButtonText.text = ConstInstance.getCurrentLevelString();
		playSoundScript = GetComponent("AudioDynamicObject") as AudioDynamicObject;
		showAD(true);
	}

	/// <summary>
	/// Plays nothing when this object has no AudioDynamicObject.
	/// </summary>
	public virtual void PlaySound(int idx)
	{
		if (playSoundScript != null)
		{
			if (myAudioSource == null)
			{
				myAudioSource = playSoundScript.PlaySound(idx);
			}
			else
			{
				playSoundScript.PlaySound(myAudioSource, idx);
			}
		}
	}

	/// <summary>
	/// Order each frame: retry InitUI, then either refresh effects only when locked, or handle the
	/// back key, the X key, the vertical arrows, the horizontal arrows and finally pointer focus
	/// and clicks on the three buttons.
	/// </summary>
	public virtual void Update()
	{
		if (!isInitUI)
		{
			InitUI();
		}
		bool keyboardState = true;
		if (isKeyLock)
		{
			if (xplayInput != null)
			{
				keyboardState = xplayInput.GetKeyboardState();
			}
			if (!RuntimeServices.EqualityOperator(xplayUI, null))
			{
				xplayUI.ShowEffect(keyboardState);
				pSheetLeft.OpenArrowTextures(keyboardState);
			}
		}
		else
		{
			// The back key leaves the screen, but the rest of this frame's input is still read.
			if (Utility.onBack_check())
			{
				OnButtonReturn();
			}
			if (xplayInput != null)
			{
				keyboardState = xplayInput.GetKeyboardState();
			}
			if (!RuntimeServices.EqualityOperator(xplayUI, null))
			{
				xplayUI.ShowEffect(keyboardState);
				pSheetLeft.OpenArrowTextures(keyboardState);
				// X activates the highlighted group: 0 plays, 1 buys the gun, 2 does nothing, 3
				// buys the bullet item, and any other group, such as 4, returns.
				if (Utility.onXBtn_check())
				{
					if (xplayUI.Kind == 0)
					{
						OnButtonPlay();
					}
					else
					{
						if (xplayUI.Kind == 1)
						{
							pSheetLeft.OnButtonBuyGun();
						}
						else
						{
							if (xplayUI.Kind == 2)
							{
							}
							else
							{
								if (xplayUI.Kind == 3)
								{
									pSheetButtom.OnButtonBuyBullet();
								}
								else
								{
									OnButtonReturn();
								}
							}
						}
					}
				}
				// groupChanged is cleared when the arrow moved within a group, so UINext is skipped and
				// the in-group highlight is kept.
				bool groupChanged = true;
				// Up moves 1 to 0, 2 to 1 and 3 to 2; from 0 or 4 it goes to 3 if the sub-item
				// button is enabled, otherwise to 2.
				if (Utility.onUpArrow_check())
				{
					PlaySound(0);
					if (xplayUI.Kind == 4)
					{
						// SetBuyButtonUIEnable refreshes the enable flags first, so
						// CheckObjectEnable sees whether the sub-item button is visible right now.
						SetBuyButtonUIEnable();
						if (xplayUI.CheckObjectEnable(3, 0))
						{
							xplayUI.Kind = 3;
							xplayUI.Index = 0;
						}
						else
						{
							xplayUI.Kind = 2;
							xplayUI.Index = 0;
						}
					}
					else
					{
						if (xplayUI.Kind == 0)
						{
							SetBuyButtonUIEnable();
							if (xplayUI.CheckObjectEnable(3, 0))
							{
								xplayUI.Kind = 3;
								xplayUI.Index = 0;
							}
							else
							{
								xplayUI.Kind = 2;
								xplayUI.Index = 0;
							}
						}
						else
						{
							if (xplayUI.Kind == 1)
							{
								xplayUI.Kind = 0;
								xplayUI.Index = 0;
							}
							else
							{
								if (xplayUI.Kind == 2)
								{
									xplayUI.Kind = 1;
									xplayUI.Index = 0;
								}
								else
								{
									if (xplayUI.Kind == 3)
									{
										xplayUI.Kind = 2;
										xplayUI.Index = 0;
									}
								}
							}
						}
					}
					if (groupChanged)
					{
						UINext(xplayUI.Kind, xplayUI.Index);
					}
				}
				else
				{
					// Down moves 0 and 4 to 1, 1 to 2 and 3 to 0; from 2 it goes to 3 when that
					// button is enabled, else wraps to 0. Example: in the tab group with the sub
					// button hidden, Kind becomes 0 and the next button lights.
					if (Utility.onDownArrow_check())
					{
						PlaySound(0);
						if (xplayUI.Kind == 0)
						{
							xplayUI.Kind = 1;
							xplayUI.Index = 0;
						}
						else
						{
							if (xplayUI.Kind == 4)
							{
								xplayUI.Kind = 1;
								xplayUI.Index = 0;
							}
							else
							{
								if (xplayUI.Kind == 1)
								{
									xplayUI.Kind = 2;
									xplayUI.Index = 0;
								}
								else
								{
									if (xplayUI.Kind == 2)
									{
										SetBuyButtonUIEnable();
										if (xplayUI.CheckObjectEnable(3, 0))
										{
											xplayUI.Kind = 3;
											xplayUI.Index = 0;
										}
										else
										{
											xplayUI.Kind = 0;
											xplayUI.Index = 0;
										}
									}
									else
									{
										if (xplayUI.Kind == 3)
										{
											xplayUI.Kind = 0;
											xplayUI.Index = 0;
										}
									}
								}
							}
						}
						if (groupChanged)
						{
							UINext(xplayUI.Kind, xplayUI.Index);
						}
					}
				}
				// Reset because the horizontal arrows are read even when a vertical arrow was
				// handled this frame.
				groupChanged = true;
				// Left and right swap between groups 0 and 4, step the selected item in group 1,
				// move the tab in group 2, and leave group 3 in place.
				if (Utility.onLeftArrow_check())
				{
					if (xplayUI.Kind == 0)
					{
						PlaySound(0);
						xplayUI.Kind = 4;
						xplayUI.Index = 0;
					}
					else
					{
						if (xplayUI.Kind == 4)
						{
							PlaySound(0);
							xplayUI.Kind = 0;
							xplayUI.Index = 0;
						}
						else
						{
							if (xplayUI.Kind == 1)
							{
								// Stepping the item redraws the right sheet, so the highlight
								// stays where it is.
								NextSheetRightItem(false);
								groupChanged = false;
							}
							else
							{
								if (xplayUI.Kind == 2)
								{
									// The highlight moves first, and the left sheet then opens the
									// tab at the new Index.
									xplayUI.NextIndexShowEffectObject(false);
									groupChanged = false;
									pSheetLeft.OnBuutonTabSelect(xplayUI.Index);
									xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
								}
								else
								{
									if (xplayUI.Kind == 3)
									{
										groupChanged = false;
									}
								}
							}
						}
					}
					if (groupChanged)
					{
						UINext(xplayUI.Kind, xplayUI.Index);
					}
				}
				else
				{
					if (Utility.onRightArrow_check())
					{
						if (xplayUI.Kind == 0)
						{
							PlaySound(0);
							xplayUI.Kind = 4;
							xplayUI.Index = 0;
						}
						else
						{
							if (xplayUI.Kind == 4)
							{
								PlaySound(0);
								xplayUI.Kind = 0;
								xplayUI.Index = 0;
							}
							else
							{
								if (xplayUI.Kind == 1)
								{
									NextSheetRightItem(true);
									groupChanged = false;
								}
								else
								{
									if (xplayUI.Kind == 2)
									{
										xplayUI.NextIndexShowEffectObject(true);
										groupChanged = false;
										pSheetLeft.OnBuutonTabSelect(xplayUI.Index);
										xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
									}
									else
									{
										if (xplayUI.Kind == 3)
										{
											groupChanged = false;
										}
									}
								}
							}
						}
						if (groupChanged)
						{
							UINext(xplayUI.Kind, xplayUI.Index);
						}
					}
				}
			}
			// Pointer handling is an else-if chain, so at most one of back, next and store is
			// handled per frame, checked in that order.
			if (Utility.onButtonFocused_check(backButton, ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED))
			{
				if (!RuntimeServices.EqualityOperator(xplayUI, null))
				{
					// Pointer focus moves the keyboard highlight to the back button unless it is
					// already there.
					if (xplayUI.Index != 0 || xplayUI.Kind != 4)
					{
						xplayUI.SetShowEffectObject(4, 0);
						xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
						xplayUI.SetObjectMaxIndex(4);
					}
				}
				if (Utility.onButtonClicked_check(backButton, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
				{
					OnButtonReturn();
				}
			}
			else
			{
				if (Utility.onButtonFocused_check(nextButton, ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED))
				{
					if (!RuntimeServices.EqualityOperator(xplayUI, null))
					{
						if (xplayUI.Index != 0 || xplayUI.Kind != 0)
						{
							xplayUI.SetShowEffectObject(0, 0);
							xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
							xplayUI.SetObjectMaxIndex(0);
						}
					}
					if (Utility.onButtonClicked_check(nextButton, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
					{
						OnButtonPlay();
					}
				}
				else
				{
					// The store button acts only when the focus and click checks both pass in the
					// same frame.
					if (Utility.onButtonFocused_check(storeButton, ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED) && Utility.onButtonClicked_check(storeButton, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
					{
						OnButtonStore();
					}
				}
			}
		}
	}

	/// <summary>
	/// Blocks input handling in Update until unlockKey runs.
	/// </summary>
	public virtual void lockKey()
	{
		isKeyLock = true;
	}

	public virtual void unlockKey()
	{
		isKeyLock = false;
	}

	/// <summary>
	/// Registers each focus target with its group and index: next as (0,0), the buy texture as
	/// (1,0), one entry per tab texture as (2,0..n-1), the sub-item button as (3,0) and back as
	/// (4,0); then lights group 0. Does nothing and leaves isInitUI false when xplayUI is null.
	/// </summary>
	public virtual void InitUI()
	{
		if (!RuntimeServices.EqualityOperator(xplayUI, null))
		{
			xplayUI.Init();
			xplayUI.Add(nextTexture.gameObject, 0, 0);
			int num = 0;
			GameObject gameObject = null;
			gameObject = pSheetLeft.BuyTexture.gameObject;
			xplayUI.Add(gameObject, 1, 0, false);
			num = 0;
			// Example: three tab textures become group 2 indices 0, 1 and 2.
			while (num < Extensions.get_length(pSheetLeft.TapTextures))
			{
				gameObject = pSheetLeft.TapTextures[num].gameObject;
				xplayUI.Add(gameObject, 2, 0 + num);
				num = checked(num + 1);
			}
			gameObject = pSheetButtom.subButtonTexture.gameObject;
			xplayUI.Add(gameObject, 3, 0, false);
			xplayUI.Add(backTexture.gameObject, 4, 0);
			xplayUI.SetObjectMaxKind();
			xplayUI.SetObjectMaxIndex(0);
			xplayUI.SetShowEffectObject(0, xplayUI.Index);
			isInitUI = true;
		}
	}

	/// <summary>
	/// In the tab group the highlight follows the right sheet's open tab instead of idx_, so
	/// arriving in group 2 lights the tab already shown; other groups use idx_.
	/// </summary>
	public virtual void UINext(int kind_, int idx_)
	{
		if (!RuntimeServices.EqualityOperator(xplayUI, null))
		{
			if (kind_ == 2)
			{
				xplayUI.SetShowEffectObject(kind_, pSheetRight.getTabIndex());
			}
			else
			{
				xplayUI.SetShowEffectObject(kind_, idx_);
			}
			xplayUI.SetObjectMaxIndex(kind_);
		}
	}

	/// <summary>
	/// A buy entry counts as enabled only when its object is active and its GUITexture is enabled,
	/// so hidden buttons are skipped by up and down.
	/// </summary>
	public virtual void SetBuyButtonUIEnable()
	{
		if (!RuntimeServices.EqualityOperator(xplayUI, null))
		{
			GameObject gameObject = null;
			gameObject = pSheetLeft.BuyTexture.gameObject;
			xplayUI.ChangeObjectEnable(1, 0, gameObject.active && gameObject.guiTexture.enabled);
			gameObject = pSheetButtom.subButtonTexture.gameObject;
			xplayUI.ChangeObjectEnable(3, 0, gameObject.active && gameObject.guiTexture.enabled);
		}
	}

	/// <summary>
	/// Moves the highlight to the sub-item button only when it is elsewhere, so repeated calls
	/// while focused do not reset the colour.
	/// </summary>
	public virtual void UISetBuyBulletFocused()
	{
		if (!RuntimeServices.EqualityOperator(xplayUI, null))
		{
			if (xplayUI.Index != 0 || xplayUI.Kind != 3)
			{
				xplayUI.SetShowEffectObject(3, 0);
				xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
				xplayUI.SetObjectMaxIndex(3);
			}
		}
	}

	public virtual void UISetBuyGunFocused()
	{
		if (!RuntimeServices.EqualityOperator(xplayUI, null))
		{
			if (xplayUI.Index != 0 || xplayUI.Kind != 1)
			{
				xplayUI.SetShowEffectObject(1, 0);
				xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
				xplayUI.SetObjectMaxIndex(1);
			}
		}
	}

	/// <summary>
	/// Because UINext lights the open tab, i only decides whether to move; example: at (2,2), i = 2
	/// leaves the highlight alone.
	/// </summary>
	public virtual void UISetTabFoucsed(int i)
	{
		if (!RuntimeServices.EqualityOperator(xplayUI, null))
		{
			if (xplayUI.Index != 0 + i || xplayUI.Kind != 2)
			{
				UINext(2, 0 + i);
			}
		}
	}

	/// <summary>
	/// Unlike UISetBuyGunFocused this checks only the group, so any index within group 1 already
	/// counts as focused.
	/// </summary>
	public virtual void UISetGunFocused()
	{
		if (!RuntimeServices.EqualityOperator(xplayUI, null))
		{
			if (xplayUI.Kind != 1)
			{
				xplayUI.SetShowEffectObject(1, 0);
				xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
				xplayUI.SetObjectMaxIndex(1);
			}
		}
	}

	/// <summary>
	/// Wraps the selected item within the item count of the current tab. Example: with four items,
	/// previous from 0 gives -1 and becomes 3, and next from 3 gives 4 and becomes 0.
	/// </summary>
	public virtual void NextSheetRightItem(bool is_next)
	{
		int index = 0;
		PlaySound(0);
		if (!is_next)
		{
			index = checked(pSheetRight.getItemSelectIndex() - 1);
			if (index < 0)
			{
				index = checked(Extensions.get_length(ConstInstance.StoreItemData[pSheetRight.getTabIndex()]) - 1);
			}
			pSheetRight.NextButtonPosition(index);
		}
		else
		{
			index = checked(pSheetRight.getItemSelectIndex() + 1);
			if (index >= Extensions.get_length(ConstInstance.StoreItemData[pSheetRight.getTabIndex()]))
			{
				index = 0;
			}
			pSheetRight.NextButtonPosition(index);
		}
	}

	/// <summary>
	/// Loads the main level chosen for the current game mode by its per-mode selection index, after
	/// releasing the navigation UI and hiding the banner.
	/// </summary>
	public virtual void OnButtonPlay()
	{
		PlaySound(0);
		if (!RuntimeServices.EqualityOperator(xplayUI, null))
		{
			xplayUI.Release();
		}
		showAD(false);
		LevelLoadFade.FadeAndLoadLevel(ConstInstance.mainLevelName[(int)ConstInstance.gameMode][ConstInstance.mainLevelSelectIndex[(int)ConstInstance.gameMode]], 0.5f);
	}

	/// <summary>
	/// Plays sound 3 instead of 0, then fades to backlevelName.
	/// </summary>
	public virtual void OnButtonReturn()
	{
		PlaySound(3);
		if (!RuntimeServices.EqualityOperator(xplayUI, null))
		{
			xplayUI.Release();
		}
		showAD(false);
		LevelLoadFade.FadeAndLoadLevel(backlevelName, 0.5f);
	}

	/// <summary>
	/// Unlike play and return, this neither hides the banner nor changes scene.
	/// </summary>
	public virtual void OnButtonStore()
	{
		PlaySound(0);
		if (!RuntimeServices.EqualityOperator(xplayUI, null))
		{
			xplayUI.Release();
		}
		// TapJoy's wall needs no viewer. The DianJin wall lives in adViewer when the DianJin banner
		// is used, otherwise in adViewer2.
		if (ConstInstance.useTapJoy)
		{
			TapjoyAndroid.init("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY", false);
			TapjoyAndroid.showOffers();
		}
		else if (ConstInstance.useDianJinOfferWall)
		{
			if (ConstInstance.useDianJinOfferBanner)
			{
				if (!RuntimeServices.EqualityOperator(adViewer, null))
				{
					(adViewer as DianJinViewer).showOfferWall(Debug.isDebugBuild);
				}
			}
			else
			{
				if (!RuntimeServices.EqualityOperator(adViewer2, null))
				{
					(adViewer2 as DianJinViewer).showOfferWall(Debug.isDebugBuild);
				}
			}
		}
		else
		{
			// Yijifen is used only when neither TapJoy nor the DianJin wall is set, and only if
			// showAD has created its viewer.
			if (ConstInstance.useYijifenOfferWall && !RuntimeServices.EqualityOperator(adViewer2, null))
			{
				(adViewer2 as YijifenViewer).showOfferWall(Debug.isDebugBuild);
			}
		}
	}

	public virtual void Main()
	{
	}
}
