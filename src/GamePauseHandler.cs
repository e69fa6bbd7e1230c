/*
 * Runs the in-game pause menu with Resume, Option and Quit buttons that can be chosen by touch or
 * through the shared xplayUI keypad selector. showGamePause switches the menu on or off, toggles a
 * banner ad through showAD and rebuilds the keypad list, and Update then reads back, keypad and
 * touch input each frame. Each action hands control back to GameControl or opens the option page.
 * When a button is touched, the keypad selection is moved onto it so both inputs point at the same
 * button. Awake has to run before showGamePause, since it builds the buttons and looks up the
 * controllers.
 */
using UnityEngine;
using Paladin.GUI;
using Paladin.Sprites;
using Paladin.Util;

[System.Serializable]
public class GamePauseHandler :  MonoBehaviour {
	    public  GUITexture resumeTexture;
	    public  GUITexture optionTexture;
	    public  GUITexture quitTexture;
	    private  CustomButton resumeButton;
	    private CustomButton optionButton;
	    private  CustomButton quitButton;
	    public  GameObject mainObject;
	    private GameControl gameControl;
	    public  GameObject gameOptionObject;
	    private  GameOptionHandler gameOptionHandler;
	    protected XperiaPlayInput xplayInput;
	    protected  XperiaPlayUI xplayUI;
	    /// <summary>
	    /// Holds whichever ad viewer showAD created; it is typed as object because it can be one of
	    /// four unrelated viewer classes, and it stays null when no ad flag is set.
	    /// </summary>
	    private  object adViewer;
	    /// <summary>
	    /// Found in Start and may stay null, which PlaySound tolerates by doing nothing.
	    /// </summary>
	    private  InputControl playSoundScript;
	    
public virtual void Awake() {
	        this.gameControl = this.mainObject.GetComponent(typeof(GameControl)) as GameControl;
	        this.gameOptionHandler = this.gameOptionObject.GetComponent(typeof(GameOptionHandler)) as GameOptionHandler;
	        this.gameOptionHandler.showPage(true);
	        this.gameOptionHandler.showPage(false);
	        this.resumeButton  = new CustomButton(this.resumeTexture);
	        this.optionButton  = new CustomButton(this.optionTexture);
	        this.quitButton  = new CustomButton(this.quitTexture);
	        this.xplayInput = ConstInstance.GetXPlayInputObject();
	        this.xplayUI = ConstInstance.GetXPlayUIObject();
		}
	    
public virtual void Start() {
	        // A missing InputControl only logs, and only in debug builds; PlaySound then stays
	        // silent.
	        this.playSoundScript = (InputControl)GameObject.FindWithTag("Player").GetComponentInChildren(typeof(InputControl));
	        if (this.playSoundScript==null && Debug.isDebugBuild)
	            Debug.Log(" InputControl is Empty!!");
		}
	    
public virtual void  PlaySound(int idx) {
	        if (this.playSoundScript!=null) this.playSoundScript.PlayOtherSound(idx);
		}
	    
public virtual void  showGamePause(bool isShow) {
	        this.gameObject.SetActiveRecursively(isShow);
	        this.showAD(isShow);
	        if (isShow && this.xplayUI != null) {
	            this.resumeTexture.color = ConstParameter.COLOR_NORMAL;
	            this.optionTexture.color = ConstParameter.COLOR_NORMAL;
	            this.quitTexture.color = ConstParameter.COLOR_NORMAL;
	            // Each button is reset to the normal color and the keypad list is rebuilt from
	            // scratch every time the menu opens, in the order Resume, Option, Quit, with the
	            // entry at index 0 selected.
	            this.xplayUI.Init();
	            this.xplayUI.Add(this.resumeTexture.gameObject, 0, (int)GP_UI.Resume);
	            this.xplayUI.Add(this.optionTexture.gameObject, 0, (int)GP_UI.Option);
	            this.xplayUI.Add(this.quitTexture.gameObject, 0, (int)GP_UI.Quit);
	            this.xplayUI.SetObjectMaxKind();
	            this.xplayUI.SetObjectMaxIndex(0);
	            this.xplayUI.SetShowEffectObject(0, 0);
	        }
		}
	    
public virtual void  showAD(bool isShow) {
	        // The viewer is created only on the first call. The first enabled flag in the order
	        // AdMob, Adwo, Umeng, DianJin picks its type, and if none is set it stays null so
	        // later calls do nothing.
	        if (this.adViewer==null ) {
	            if (ConstInstance.useAdMob)
	                this.adViewer = new AdMobViewer(((int)(ConstInstance.operatorChannel)), ((int)(ConstInstance.buildLocal)), false);
	            else if (ConstInstance.useAdwo)
	                this.adViewer = new AdwoViewer(((int)(ConstInstance.operatorChannel)), ((int)(ConstInstance.buildLocal)), false);
	            else if (ConstInstance.useUmeng)
	                this.adViewer = new UmengViewer(((int)(ConstInstance.operatorChannel)), ((int)(ConstInstance.buildLocal)), false);
	            else if (ConstInstance.useDianJinOfferBanner)
	                this.adViewer = new DianJinViewer();
	        }
	        if (this.adViewer!=null) {
	            // The flags are tested in the same order as at creation, so each cast matches the
	            // viewer built above.
	            if (ConstInstance.useAdMob)
	                (this.adViewer as AdMobViewer).setupAds(isShow, 81, ConstInstance.showAdMobDebug);
	            else if (ConstInstance.useAdwo)
	                (this.adViewer as AdwoViewer).setupAds(isShow, 81, ConstInstance.showAdMobDebug);
	            else if (ConstInstance.useUmeng)
	                (this.adViewer as UmengViewer).setupAds(isShow, 81, ConstInstance.showAdMobDebug);
	            else if (ConstInstance.useDianJinOfferBanner)
	                (this.adViewer as DianJinViewer).setupAds(isShow, 81, ConstInstance.showAdMobDebug);
	        }
		}
	    
public virtual void  Update() {
	        // Back takes priority: it closes the menu through GameControl and skips all other
	        // input this frame.
	        if (Utility.onBack_check()) {
	            this.PlaySound(0);
	            this.gameControl.showPauseMenu(false);
	         }
	        else {
	            bool input_Touchable = true;
	            // Without the keypad input object, touch is assumed to be available; the result is
	            // passed to ShowEffect.
	            if (this.xplayInput!=null) input_Touchable = this.xplayInput.GetKeyboardState();
	            if (this.xplayUI!=null) {
	                this.xplayUI.ShowEffect(input_Touchable);
	                // The X button triggers whichever entry the keypad highlight is on.
	                if (Utility.onXBtn_check()) {
	                    if (this.xplayUI.Index == (int)GP_UI.Resume) {
	                        this.OnButtonResume();
	                    }
	                    else if (this.xplayUI.Index == (int)GP_UI.Option) {
	                        this.OnButtonOption();
	                    }
	                    else if (this.xplayUI.Index == (int)GP_UI.Quit) {
	                        this.OnButtonQuit();
	                    }
	                }
	                // Up steps the highlight with false and down with true; because of the else,
	                // only one step happens per frame.
	                if (Utility.onUpArrow_check()) {
	                    this.PlaySound(0);
	                    this.xplayUI.NextIndexShowEffectObject(false);
	                }
	                else if (Utility.onDownArrow_check()) {
	                    this.PlaySound(0);
	                    this.xplayUI.NextIndexShowEffectObject(true);
	                }
	            }
	            // Touch checks Resume, then Option, then Quit, and acts only on the first focused
	            // button. If that button is not the keypad selection, the selection jumps to it so
	            // a later X press acts on the same button; a click then runs its action.
	            if (Utility.onButtonFocused_check(resumeButton, ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED)) {
	                if (this.xplayUI!=null &&  (this.xplayUI.Index != (int)GP_UI.Resume)) {
	                    this.xplayUI.SetShowEffectObject(0, (int)GP_UI.Resume);
	                    this.xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
	                    this.xplayUI.SetObjectMaxIndex(0);
	                }
	                if (Utility.onButtonClicked_check(resumeButton, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED)) {
	                    this.OnButtonResume();
						}
	             }
	            else if (Utility.onButtonFocused_check(optionButton, ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED)) {
	                if (this.xplayUI!=null && (this.xplayUI.Index !=(int)GP_UI.Option)) {
	                    this.xplayUI.SetShowEffectObject(0, (int)GP_UI.Option);
	                    this.xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
	                    this.xplayUI.SetObjectMaxIndex(0);
	                }
	                if (Utility.onButtonClicked_check(optionButton, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED)) 
	                    this.OnButtonOption();
	            }
	            else if (Utility.onButtonFocused_check(quitButton, ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED)) {
	                if (this.xplayUI!=null && (this.xplayUI.Index !=(int)GP_UI.Quit)) {
	                    this.xplayUI.SetShowEffectObject(0, (int)GP_UI.Quit);
	                    this.xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
	                    this.xplayUI.SetObjectMaxIndex(0);
	                }
	                if (Utility.onButtonClicked_check(quitButton, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED)) {
	                    this.OnButtonQuit();
	                }
	            }
	        }
		}
	    
/// <summary>
/// Plays sound 1 rather than 0, releases the keypad list, closes the menu and starts the game-over
/// coroutine on gameControl, so the coroutine belongs to that component and not to this pause
/// object.
/// </summary>
public virtual void  OnButtonQuit() {
	        this.PlaySound(1);
	        if (this.xplayUI!=null) this.xplayUI.Release();
	        this.gameControl.showPauseMenu(false);
	        this.gameControl.StartCoroutine_Auto(this.gameControl.setGameOver(true));
		}
	    
public virtual void  OnButtonOption() {
	        this.PlaySound(0);
	        // Hides this menu and its ad before opening the option page, and passes this object
	        // with OptionMode.GamePage to the option handler.
	        this.showGamePause(false);
	        this.gameOptionHandler.showPage(true);
	        this.gameOptionHandler.setDisplayData(this.gameObject, OptionMode.GamePage);
		}
	    
public virtual void  OnButtonResume() {
		    this.PlaySound(0);
	        this.gameControl.showPauseMenu(false);
		}
	}
