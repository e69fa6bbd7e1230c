/*
 * Shows a two-button purchase prompt, cancel at index 0 and buy at index 1, on top of whichever
 * screen setDisplayData finds on the given object. Buying starts the ad-removal purchase coroutine
 * on the scene's MyIABAndroidEventHandler, hides both buttons behind a loading texture and starts
 * a countdown. Update shortens the countdown when that handler reports its check done. When the
 * countdown runs out, Update restores the buttons and closes the prompt if the item is now owned.
 * Sound, pause and purchase calls are forwarded only when the previous screen is a
 * MainMenuHandler, and closing destroys the prompt's game object.
 */
using System;
using Boo.Lang;
using UnityEngine;
using System.Collections;
using Paladin.GUI;
using Paladin.Util;

[Serializable]
public class IAPHandler : MonoBehaviour
{
	public GUITexture[] buttonTextures = new GUITexture[2];
	
	private CustomButton[] pageButtons;
	
	private object prePageHandler;
	
	/// <summary>
	/// Which screen type prePageHandler holds: 0 main menu, 1 level select, 2 small game result, 3
	/// small game store, 4 game result.
	/// </summary>
	private int handlerIndex;
	
	public GUITexture loadingTexture;
	
	private MyIABAndroidEventHandler myIABAndroidEventHandler;

	protected XperiaPlayInput xplayInput;

	protected XperiaPlayUI xplayUI;

	private bool isDraging;
	
	/// <summary>
	/// Seconds to wait for a purchase result before the buttons come back on their own.
	/// </summary>
	public float waitToContinue = 60;
	
	/// <summary>
	/// Remaining wait in seconds; while it is above 0 a purchase is pending and pointer input is
	/// ignored.
	/// </summary>
	public float waitToContinueCnt = 0;

	public virtual void Awake()
	{
		pageButtons = new CustomButton[buttonTextures.Length];
		for( int i =  0; (i) < pageButtons.Length; ++i)
		{
			pageButtons[i] = new CustomButton(buttonTextures[i]);
		}
		
		this.xplayInput = ConstInstance.GetXPlayInputObject();
		this.xplayUI = ConstInstance.GetXPlayUIObject();
	}
	
	public virtual void Start()
	{
		myIABAndroidEventHandler = ((MyIABAndroidEventHandler)(UnityEngine.Object.FindObjectOfType(typeof(MyIABAndroidEventHandler))) as MyIABAndroidEventHandler);
		
		// Cleared so that a result left over from an earlier purchase is not taken as this
		// prompt's result.
		myIABAndroidEventHandler.isPurchaseCheckDone = false;
		
		if( this.xplayUI != null )
		{
			this.xplayUI.Init();
			this.xplayUI.Add(this.buttonTextures[0].gameObject, 0, 0);
			this.xplayUI.Add(this.buttonTextures[1].gameObject, 0, 1);
			this.xplayUI.SetObjectMaxKind();
			this.xplayUI.SetObjectMaxIndex(0);
			this.xplayUI.SetShowEffectObject(0, 0);
		}
	}
	
	public virtual void setDisplayData( GameObject gameObject )
	{
		// Types are tried in a fixed order, and the first component found wins.
		prePageHandler = ((MainMenuHandler)(gameObject.GetComponent(typeof(MainMenuHandler))) as MainMenuHandler);
		if( prePageHandler != null )
		{
			handlerIndex = 0;
		}
		else
		{
			prePageHandler = ((GameResultHandler)(gameObject.GetComponent(typeof(GameResultHandler))) as GameResultHandler);
			if( prePageHandler != null )
			{
				handlerIndex = 4;
			}
			else
			{
				prePageHandler = ((GameLevelSelect)(gameObject.GetComponent(typeof(GameLevelSelect))) as GameLevelSelect);
				if( prePageHandler != null )
				{
					handlerIndex = 1;
				}
				else
				{
					prePageHandler = ((SmallGameResultHandler)(gameObject.GetComponent(typeof(SmallGameResultHandler))) as SmallGameResultHandler);
					if( prePageHandler != null )
					{
						handlerIndex = 2;
					}
					else
					{
						prePageHandler = ((SmallGameStoreHandler)(gameObject.GetComponent(typeof(SmallGameStoreHandler))) as SmallGameStoreHandler);
						if( prePageHandler != null )
						{
							handlerIndex = 3;
						}
					}
				}
			}
		}
	}
	
	public virtual void showPage( bool isShow )
	{
		gameObject.SetActiveRecursively(isShow);
	}
	
	public virtual void Reset()
	{
		isDraging = false;
	}
	
	public virtual void Update()
	{
		// Back closes the prompt even while a purchase is pending.
		if( Utility.onBack_check() )
		{
			HandlerPlaySound(1);
			showPrePage();
			return;
		}
		bool state = true;
		if( this.xplayInput != null )
		{
			 state = this.xplayInput.GetKeyboardState();
		}
		if( this.xplayUI != null)
		{
			this.xplayUI.ShowEffect(state);
			// Keyboard input still works during a wait, but OnButtonBuy refuses to start a second
			// purchase until the countdown ends.
			if( Utility.onXBtn_check() )
			{
				if( this.xplayUI.Index == 0 )
				{
					this.OnButtonCancel();
				}
				else
				{
					if( this.xplayUI.Index == 1 )
					{
						this.OnButtonBuy();
					}
				}
			}
			if( Utility.onUpArrow_check() || Utility.onLeftArrow_check() )
			{
				this.xplayUI.NextIndexShowEffectObject(false);
			}
			else
			{
				if( Utility.onDownArrow_check() || Utility.onRightArrow_check() )
				{
					this.xplayUI.NextIndexShowEffectObject(true);
				}
			}
		}
		// A finished purchase check cuts the wait to 0.1 s, so the buttons return shortly after;
		// at 0.016 s per frame that takes seven frames.
		if( myIABAndroidEventHandler.isPurchaseCheckDone == true)
		{
			if( Debug.isDebugBuild )
			{
				Debug.Log("myIABAndroidEventHandler.isPurchaseCheckDone");
			}
			myIABAndroidEventHandler.isPurchaseCheckDone = false;
			waitToContinueCnt = 0.1f;
		}
		if( waitToContinueCnt > 0 )
		{
			waitToContinueCnt -= Time.deltaTime;
			if( waitToContinueCnt <= 0 )
			{
				if(  Debug.isDebugBuild )
				{
					Debug.Log("Purchase  - Time UP!");
				}
				waitToContinueCnt = 0;
				buttonTextures[0].enabled = true;
				buttonTextures[1].enabled = true;
				loadingTexture.enabled = false;
				
				// The prompt closes only when the ad-removal item is now marked owned; otherwise
				// it stays open for another try.
				if( myIABAndroidEventHandler.ItemStatus[MyIABAndroidEventHandler.ItemIndex_AD_REMOVE] == true )
				{
					(prePageHandler as MainMenuHandler).doAdsRemove();
					showPrePage();
				}
			}
		}
		else
		{
			if( !isDraging )
			{
				for(int i = 0; i < this.pageButtons.Length; i++)
				{
					if( Utility.onButtonFocused_check(this.pageButtons[i], ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED) )
					{
						if( this.xplayUI != null )
						{
							if( (this.xplayUI.Index != i) )
							{
								this.xplayUI.SetShowEffectObject(0, i);
								this.xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
								this.xplayUI.SetObjectMaxIndex(0);
							}
						}
						if( Utility.onButtonClicked_check(this.pageButtons[i], false, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED) )
						{
							int _index = i;
							if( _index == 0  )
							{
								this.OnButtonCancel();
							}
							else
							{
								if( _index == 1  )
								{
									this.OnButtonBuy();
								}
							}
						}
						break;
					}
				}
			}
		}
	}
	
	public virtual void showPrePage()
	{
		showPage(false);
		
		HandlerSetPause(false);
		
		// Destroying the object makes the prompt one-shot: it must be created again to be shown.
		UnityEngine.Object.Destroy(gameObject);
	}
	
	public virtual void HandlerPlaySound( int idx )
	{
		// Other screen types get no sound, pause or purchase forwarding.
		if( (this.handlerIndex) == 0 )
		{
			(prePageHandler as  MainMenuHandler).PlaySound(idx);
		}
	}
	
	public virtual void HandlerSetPause( bool ispause )
	{
		if( (this.handlerIndex) == 0 )
		{
			(prePageHandler as  MainMenuHandler).setPause(ispause);
		}
	}
	
	public virtual void HandlerSetPurchaseWork( )
	{
		if( (this.handlerIndex) == 0 )
		{
			(prePageHandler as  MainMenuHandler).setPurchaseWork();
		}
	}
	
	public virtual void OnButtonCancel()
	{
		HandlerPlaySound(1);
		
		showPrePage();
	}
	
	public virtual void OnButtonBuy()
	{
		if( waitToContinueCnt <= 0 )
		{
			HandlerPlaySound(0);
			
			loadingTexture.enabled = true;
			// The coroutine runs on the event handler's object, so it keeps running after this
			// prompt is destroyed.
			this.myIABAndroidEventHandler.StartCoroutine_Auto((IEnumerator)(myIABAndroidEventHandler.purchaseProduct(MyIABAndroidEventHandler.ItemID_AD_REMOVE, false) as IEnumerator));
		
			buttonTextures[0].enabled = false;
			buttonTextures[1].enabled = false;
			
			// Starts the timeout that Update counts down.
			waitToContinueCnt = waitToContinue;
		}
	}
}
