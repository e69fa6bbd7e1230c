/*
 * Runs the in-game pause menu with resume, option and quit buttons, selectable by pointer focus
 * and click through CustomButton or, when an XperiaPlayUI object exists, by arrow keys and the X
 * button. SmallGameControl.showPauseMenu opens and closes it through showGamePause, which
 * activates or deactivates this object, so its Update only runs while the menu is shown. Each
 * button leads back into the control, through showPauseMenu(false) or setGameOver, or hands over
 * to the option page. showGamePause also shows or hides an ad banner from whichever ad provider
 * ConstInstance enables.
 */
using UnityEngine;
using Paladin.Util;

///小遊戲遊戲中暫停的控制程序
[System.Serializable]
public class SmallGamePauseHandler : MonoBehaviour
{
	public GUITexture resumeTexture;
	public GUITexture optionTexture;
	public GUITexture quitTexture;

	private Paladin.GUI.CustomButton resumeButton;
	private Paladin.GUI.CustomButton optionButton;
	private Paladin.GUI.CustomButton quitButton;

	public GameObject mainObject;
	private SmallGameControl gameControl;


//option page class
	public GameObject gameOptionObject;	
	private GameOptionHandler gameOptionHandler;
	
	protected XperiaPlayInput xplayInput = null;
    protected XperiaPlayUI xplayUI = null;

    private System.Object adViewer = null;
    private InputControl playSoundScript = null;
    /// <summary>
    /// Looks up the control and option handler on the configured objects and wraps each texture in
    /// a button; the Xperia Play objects may be null and later code checks for that.
    /// </summary>
    public virtual void Awake()
    {
		gameControl = (SmallGameControl) mainObject.GetComponent(typeof(SmallGameControl));
		gameOptionHandler = (GameOptionHandler) gameOptionObject.GetComponent(typeof(GameOptionHandler));
        resumeButton = new Paladin.GUI.CustomButton(resumeTexture);
        optionButton = new Paladin.GUI.CustomButton(optionTexture);
        quitButton = new Paladin.GUI.CustomButton(quitTexture);

        xplayInput = ConstInstance.GetXPlayInputObject();
        xplayUI = ConstInstance.GetXPlayUIObject();
    }
    
    public virtual void Start()
    {
		// Sounds are played through the InputControl under the object tagged Player; if none is
		// found PlaySound does nothing.
		playSoundScript = (InputControl)GameObject.FindWithTag("Player").GetComponentInChildren(typeof(InputControl));
		if(playSoundScript==null){
			if(Debug.isDebugBuild)
				print(" InputControl is Empty!!");
		}
    }

    public virtual void PlaySound(int idx)
    {
        if(playSoundScript != null)
        {
            playSoundScript.PlayOtherSound(idx);
        }
    }
	
    public virtual void showGamePause(bool isShow) {
		//pass value
    	// This activates or deactivates this object and its children, so this Update runs only
    	// while the menu is shown.
    	gameObject.SetActiveRecursively(isShow);

        showAD(isShow);

    	// Resets the three textures to the normal color and registers them in column 0 at rows 0
    	// to 2, the same indexes Update maps to resume, option and quit; selection starts on row
    	// 0.
    	if (isShow && xplayUI != null)
    	{
            xplayUI.Init();

            resumeTexture.color = ConstParameter.COLOR_NORMAL;
            optionTexture.color = ConstParameter.COLOR_NORMAL;
            quitTexture.color = ConstParameter.COLOR_NORMAL;

            xplayUI.Add(resumeTexture.gameObject, 0, 0);
            xplayUI.Add(optionTexture.gameObject, 0, 1);
            xplayUI.Add(quitTexture.gameObject, 0, 2);

            xplayUI.SetObjectMaxKind();
            //初始化操作模式
            xplayUI.SetObjectMaxIndex(0);
            xplayUI.SetShowEffectObject(0, 0);
    	}
    }

    /// <summary>
    /// The viewer is created on the first call from the first enabled flag in the order AdMob,
    /// Adwo, Umeng, DianJin; with none enabled nothing is shown. Later calls pick the cast with the
    /// same flag order, so it matches the created type. isShow is cast to bool.
    /// </summary>
    public virtual void showAD( object isShow ) {
    	//init AD
        if (adViewer == null)
        {
            if (ConstInstance.useAdMob)
            {
                adViewer = new AdMobViewer((int)ConstInstance.operatorChannel, (int)ConstInstance.buildLocal, false);

            }else if (ConstInstance.useAdwo)
            {
                adViewer = new AdwoViewer((int)ConstInstance.operatorChannel, (int)ConstInstance.buildLocal, false);
            }
            else if (ConstInstance.useUmeng)
            {
                adViewer = new UmengViewer((int)ConstInstance.operatorChannel, (int)ConstInstance.buildLocal, false); 
            }
            else if (ConstInstance.useDianJinOfferBanner)
            {
                adViewer = new DianJinViewer(); 
            }
        }
        if (adViewer != null) 
		{
            if (ConstInstance.useAdMob)
			{
				(adViewer as AdMobViewer).setupAds((bool)isShow, 81, ConstInstance.showAdMobDebug);
			}
	 		else if (ConstInstance.useAdwo)
			{
				(adViewer as AdwoViewer).setupAds((bool)isShow, 81, ConstInstance.showAdMobDebug);
			}
			else if  (ConstInstance.useUmeng)
			{
				(adViewer as UmengViewer).setupAds((bool)isShow, 81, ConstInstance.showAdMobDebug);
			}
            else if(ConstInstance.useDianJinOfferBanner)
            {
                (adViewer as DianJinViewer).setupAds((bool)isShow, 81, ConstInstance.showAdMobDebug);
            }
			
		}
    }

    public virtual void Update() {
        // The back key plays a sound and closes the menu, which unpauses the game; only otherwise
        // are keys and buttons read.
        if (Utility.onBack_check()) {
            PlaySound(0);
            gameControl.showPauseMenu(false);
        }
        else {
            // 潘朵拉設備 //
            bool idKeyControl = true;
            // Without an input object the keyboard state counts as true.
            if (xplayInput != null)
                idKeyControl = xplayInput.GetKeyboardState();

            if(xplayUI != null)
            {
                xplayUI.ShowEffect(idKeyControl);

                // The X button triggers the item at the current selection index.
                if(Utility.onXBtn_check()){
                    if( xplayUI.Index == 0 )
                        OnButtonResume();
                    else if( xplayUI.Index == 1 )
                        OnButtonOption();
                    else if( xplayUI.Index == 2 )
                        OnButtonQuit();
                }

                // Up passes false and down passes true to move the selection.
                if (Utility.onUpArrow_check())
                {
                    PlaySound(0);
                    xplayUI.NextIndexShowEffectObject(false);
                }
                else if (Utility.onDownArrow_check())
                {
                    PlaySound(0);
                    xplayUI.NextIndexShowEffectObject(true);
                }
            }

            // 按下按鈕離開 //
            if(Utility.onButtonFocused_check(resumeButton, ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED)){
                // Hovering a button moves the keyboard highlight to its row, so both ways of input
                // agree on the selection.
                if (xplayUI != null && xplayUI.Index != 0) {
                    xplayUI.SetShowEffectObject(0, 0);
                    xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
                    xplayUI.SetObjectMaxIndex(0);
                }
				
                if(Utility.onButtonClicked_check(resumeButton, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
                    OnButtonResume();
            }
            else if(Utility.onButtonFocused_check(optionButton, ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED)){
                if (xplayUI != null && xplayUI.Index != 1) {
                    xplayUI.SetShowEffectObject(0, 1);
                    xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
                    xplayUI.SetObjectMaxIndex(0);
                }

                if(Utility.onButtonClicked_check(optionButton, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
                    OnButtonOption(); 
			}
            else if(Utility.onButtonFocused_check(quitButton, ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED)){
                if (xplayUI != null && xplayUI.Index != 2) {
                    xplayUI.SetShowEffectObject(0, 2);
                    xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
                    xplayUI.SetObjectMaxIndex(0);
                }

                if(Utility.onButtonClicked_check(quitButton, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
                    OnButtonQuit();
            }
        }
    }

    /// <summary>
    /// Closes the menu first, which restarts time and input, then ends the round; setGameOver locks
    /// input and starts the real-time wait before the result page.
    /// </summary>
    public virtual void OnButtonQuit()
    {
        PlaySound(1);

        if (xplayUI != null)
            xplayUI.Release();

        gameControl.showPauseMenu(false);
        gameControl.setGameOver(false);
    }

    /// <summary>
    /// Hides the menu without unpausing the game and passes this menu's object to the option page
    /// in SmallGamePage1 mode.
    /// </summary>
    public virtual void OnButtonOption()
    {
        //play sound
        PlaySound(0);
		//hide all menu
		showGamePause(false);
		//show option page
		gameOptionHandler.showPage(true);
  		gameOptionHandler.setDisplayData(gameObject, OptionMode.SmallGamePage1);  		
    }

    /// <summary>
    /// Closing through showPauseMenu also reapplies the effect level.
    /// </summary>
    public virtual void OnButtonResume()
    {
        PlaySound(0);
        gameControl.showPauseMenu(false);
    }

    public virtual void Main ()
    {
    }
}
