/*
 * Shows a two-button prompt, No at index 0 and Yes at index 1, driven by hover and click through
 * CustomButton wrappers and, when an Xperia Play input and UI exist, by arrow and X keys. Awake
 * wraps each texture and Start registers both buttons with the Xperia UI. setDisplayData must be
 * given an object carrying GameLevelSelect before any button is handled, because sounds and
 * pausing go through that component. Each frame Update checks the back key first, then the keypad,
 * then pointer focus and clicks. No records that teaching was seen, saves it and loads StoreMenu;
 * Yes loads the teaching level.
 */
using UnityEngine;

[System.Serializable]
public class TeachingPage : MonoBehaviour
{
	/// <summary>
	/// Two are expected: Start and Update address indexes 0 and 1 directly.
	/// </summary>
	public GUITexture[] buttonTextures = new GUITexture[2];
	private Paladin.GUI.CustomButton[] pageButtons;		// 自訂的button元件
	
	private object prePageHandler = null;
	private int handlerIndex;
		
	// Manager for Xperia Play device.
	protected XperiaPlayInput xplayInput;
	protected XperiaPlayUI xplayUI;
    
	// 檢查是否在拖拉中
	private bool isDraging = false;

	// Use this for initialization
	public virtual void Awake ()
	{
		// Wrappers keep the texture order, so index i in Update is the same button as in xplayUI.
		pageButtons = new Paladin.GUI.CustomButton[buttonTextures.Length];			// 每一個GUITexture object 設定 Paladin.GUI.CustomButton
		for(int i=0; i<pageButtons.Length; ++i)
		{
			pageButtons[i] = new Paladin.GUI.CustomButton(buttonTextures[i]);
		}
		// Either may be null; every later use checks for it.
		xplayInput = ConstInstance.GetXPlayInputObject();
		xplayUI = ConstInstance.GetXPlayUIObject();
	}
	
	public virtual void Start()
	{
		if(xplayUI != null)
		{
			xplayUI.Init();
			xplayUI.Add(buttonTextures[0].gameObject, 0, 0);
			xplayUI.Add(buttonTextures[1].gameObject, 0, 1);
			xplayUI.SetObjectMaxKind();
			xplayUI.SetObjectMaxIndex(0);
			xplayUI.SetShowEffectObject(0, 1);
		}        
	}

	/**
	 * display page setting
	 */
	public virtual void setDisplayData(GameObject gameObject)
	{
		prePageHandler = gameObject.GetComponent(typeof(GameLevelSelect)) as GameLevelSelect;
		// handlerIndex becomes 1 only when the component is found; otherwise prePageHandler stays
		// null.
		if(prePageHandler!=null)handlerIndex = 1;
	}
	
	
	/**
	 * show page
	 */
	public virtual void showPage(bool isShow)
	{
		
		this.gameObject.SetActiveRecursively(isShow);
	}
	
	/**
	 * 重置拖移狀態
	 */
	public virtual void Reset()
	{
		isDraging=false;
	}

	// Update is called once per frame
	public virtual void Update ()
	{
		// The back key acts as No and ends the frame before any other input is read.
		if(Paladin.Util.Utility.onBack_check())
		{
			OnButtonNo();		// Button : No
			return;
		}
  		
		bool isIdle = true;
		if(xplayInput != null)
		{
			// The keyboard state decides whether the selection effect is shown.
			isIdle = xplayInput.GetKeyboardState();
		}
		if(xplayUI != null)
		{
			xplayUI.ShowEffect(isIdle);
			
			// --------------------------------
			// onXBtn
			// --------------------------------
			if(Paladin.Util.Utility.onXBtn_check())
			{
				if(xplayUI.Index == 0)			// Button : No
				{
					OnButtonNo();
				}
				else if(xplayUI.Index == 1)		// Button : Yes
				{
					OnButtonYes();
				}
			}

			// --------------------------------
			// onUpArrow / onLeftArrow 
			// --------------------------------
			if(Paladin.Util.Utility.onUpArrow_check() || Paladin.Util.Utility.onLeftArrow_check())
			{
				// Up or left steps the selection back, down or right forward; the else allows one
				// step per frame.
				xplayUI.NextIndexShowEffectObject(false);
			}
			// --------------------------------
			// onDownArrow / onRightArrow
			// --------------------------------
			else if(Paladin.Util.Utility.onDownArrow_check() || Paladin.Util.Utility.onRightArrow_check())
			{
				xplayUI.NextIndexShowEffectObject(true);
			}
		}

		// 沒有在拖移中
		if(!isDraging)
		{
			// -----------------------------------
			// focus : hover
			// -----------------------------------
			for(int i=0; i<pageButtons.Length; ++i)
			{
				if( Paladin.Util.Utility.onButtonFocused_check(pageButtons[i], Paladin.Util.ConstParameter.COLOR_NORMAL, Paladin.Util.ConstParameter.COLOR_FOCUSED))
				{
					if(xplayUI != null)
					{
						// Hovering moves the keypad selection to the same button, so both inputs
						// agree.
						if(xplayUI.Index != i)
						{
							xplayUI.SetShowEffectObject(0, i);
							xplayUI.OriginalColor = Paladin.Util.ConstParameter.COLOR_NORMAL;
							xplayUI.SetObjectMaxIndex(0);
						}
					}

					// -----------------------------------
					// focus : hover  &  clicked : first time click
					// -----------------------------------
					if(Paladin.Util.Utility.onButtonClicked_check(pageButtons[i], false, Paladin.Util.ConstParameter.COLOR_FOCUSED, Paladin.Util.ConstParameter.COLOR_CLICKED))
					{
						switch(i)
						{
							case 0:					// Button : No
								OnButtonNo();
								break;		     				
							case 1:					// Button : Yes
								OnButtonYes();
								break;
						}
					}
					// Stops at the first focused button, so at most one button is handled per
					// frame.
					break;
				}
			}
		}     	
	}
	
	/**
	 * show the pre page
	 */
	public virtual void showPrePage()
	{
		// Unpauses the previous page before this object is destroyed.
		showPage(false);
		HandlerSetPause(false);
		Destroy(this.gameObject);
	}
	
	
	public virtual void HandlerPlaySound(int idx)
	{
		(prePageHandler as GameLevelSelect).PlaySound(idx);
	}
	public virtual void HandlerSetPause(bool ispause)
	{
		(prePageHandler as GameLevelSelect).setPause(ispause);
	}

	
	// --------------------------------
	// OnButtonNo
	// --------------------------------
	public virtual void OnButtonNo()
	{
		HandlerPlaySound(1);
		// 目前心得簡介/心得教學故事說明只會於一經老王口說故事之後才會生效，並永遠記錄。
		ConstInstance.hasTeaching = 1;
		// The flag is set first, then stored, then written to file, so the saved data includes it.
		ConstInstance.storeData(StoreDataType.Teaching, true);
		ConstInstance.writeFile();
		LevelLoadFade.FadeAndLoadLevel("StoreMenu", 0.5f);
	}
	
	// --------------------------------
	// OnButtonYes
	// --------------------------------
	public virtual void OnButtonYes()
	{
		// Unlike No, Yes loads the teaching level without marking teaching as seen.
		HandlerPlaySound(0);
		LevelLoadFade.FadeAndLoadLevel(ConstInstance.teachingLevelName, 0.5f);
	}
}
