/*
 * Runs a rating prompt with Cancel and OK buttons, chosen by keypad or touch, that temporarily
 * takes the place of either the game result page or the web page. setDisplayData is called with
 * the page being left, which it hides and remembers, and showPage then opens the prompt and builds
 * its keypad list. Choosing either button through OnButtonClick records the rating as handled, may
 * grant money and open a link, then closes the prompt and restores the remembered page.
 */
using UnityEngine;
using System.Collections;
using Paladin.Sprites;
using Paladin.GUI;
using Paladin.Util;

[System.Serializable]
public class GameRatingHandler :  MonoBehaviour {
	/// <summary>
	/// Indexed by GRP_UI values, so Cancel and OK must be valid indices here; Awake builds one
	/// CustomButton per texture at the same index.
	/// </summary>
	public GUITexture[]       buttonTextures = new GUITexture[2];
	    private  CustomButton[] pageButtons;
	    protected XperiaPlayInput xplayInput;
	    protected XperiaPlayUI xplayUI;
	    /// <summary>
	    /// Set once a choice starts. It blocks all input in Update until setDisplayData clears it,
	    /// so a single prompt cannot act twice.
	    /// </summary>
	    private bool isOpenURL;
	    private OptionMode prePageOption;
	    /// <summary>
	    /// Holds a GameResultHandler or a GameWebHandler depending on prePageOption, and is cast
	    /// back by that mode in OnButtonClick.
	    /// </summary>
	    private object prePageHandler;
	    
public virtual void Awake() {
	        this.pageButtons = new CustomButton[buttonTextures.Length];
	        for (var i = 0; i < this.pageButtons.Length; i++) {
	            this.pageButtons[i] = new CustomButton(this.buttonTextures[i]);
	        }
	        this.xplayInput = ConstInstance.GetXPlayInputObject();
	        this.xplayUI = ConstInstance.GetXPlayUIObject();
		}
	    
public virtual void Start() {
		}
	    
public virtual void setDisplayData(GameObject gameObject, OptionMode mode) {
	        this.prePageOption = mode;
	        // Modes other than GamePage and MainPage hide nothing and leave the previous handler
	        // unchanged.
	        switch (this.prePageOption) {
	            case OptionMode.GamePage:
	                this.prePageHandler = gameObject.GetComponent(typeof(GameResultHandler)) as GameResultHandler;
	                (this.prePageHandler as GameResultHandler).showGameResult(false, true);
	                break;
	            case OptionMode.MainPage:
	                this.prePageHandler = gameObject.GetComponent(typeof(GameWebHandler)) as GameWebHandler;
	                (this.prePageHandler as GameWebHandler).showPage(false);
	                break;
	        }
	        this.isOpenURL = false;
		}
	    
public virtual void showPage(bool isShow) {
	        this.gameObject.SetActiveRecursively(isShow);
	        if (isShow && this.xplayUI != null) {
	            this.xplayUI.Init();
	            this.xplayUI.Add(this.buttonTextures[(int)GRP_UI.Cancel].gameObject,0,(int)GRP_UI.Cancel);
	            this.xplayUI.Add(this.buttonTextures[(int)GRP_UI.OK].gameObject,0,(int)GRP_UI.OK);
	            this.xplayUI.SetObjectMaxKind();
	            this.xplayUI.SetObjectMaxIndex(0);
	            this.xplayUI.SetShowEffectObject(0, 0);
	        }
		}
	    
public virtual void  Update() {
	        if (this.isOpenURL) return;
	        // The back key is ignored: the prompt stays open and no other input is read this
	        // frame.
	        if (Utility.onBack_check()) return;
	        bool input_Touchable = true;
	        if (this.xplayInput != null) input_Touchable = this.xplayInput.GetKeyboardState();
	        if (this.xplayUI!=null) {
	            this.xplayUI.ShowEffect(input_Touchable);
	            if (Utility.onXBtn_check()) {
	                if (this.xplayUI.Index == (int)GRP_UI.Cancel) {
	                    this.StartCoroutine_Auto(this.OnButtonClick(false));
	                }
	                else if (this.xplayUI.Index == (int)GRP_UI.OK) {
	                    this.StartCoroutine_Auto(this.OnButtonClick(true));
	                }
	            }
	            // Up or left steps the highlight one way, and down or right steps it the other
	            // way.
	            if (Utility.onUpArrow_check() || Utility.onLeftArrow_check()) {
	                this.xplayUI.NextIndexShowEffectObject(false);
	            }
	            else if (Utility.onDownArrow_check() || Utility.onRightArrow_check()) {
	                this.xplayUI.NextIndexShowEffectObject(true);
	            }
	        }
	        // i is both the button's array index and its GRP_UI value; the break stops at the
	        // first focused button, so only one button is handled per frame.
	        for (var i = 0; i < pageButtons.Length; i++) {
	            if (Utility.onButtonFocused_check(pageButtons[i], ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED)) {
	                if (this.xplayUI!=null && (this.xplayUI.Index != i)) {
	                    this.xplayUI.SetShowEffectObject(0, i);
	                    this.xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
	                    this.xplayUI.SetObjectMaxIndex(0);
	                }
	                if (Utility.onButtonClicked_check(pageButtons[i], false, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED)) {
	                    switch (i) {
	                        case (int)GRP_UI.Cancel:
	                            this.StartCoroutine_Auto(this.OnButtonClick(false));
	                            break;
	                        case (int)GRP_UI.OK:
	                            this.StartCoroutine_Auto(this.OnButtonClick(true));
	                            break;
	                    }
	                }
	                break;
	            }
	        }
		}
	    
public virtual   IEnumerator  OnButtonClick(bool isOK) {
	        Playtomic.Log.CustomMetric((isOK) ? "OK":"Cancel", "RatingSelect");
	        this.isOpenURL = true;
	        // Both answers mark the rating as done and store it. Only OK adds 10000 to the
	        // player's money, and only when isNoRatingReward is false, before writeFile saves
	        // everything.
	        ConstInstance.hasRatingBonus = 1;
	        ConstInstance.storeData(StoreDataType.Rating, true);
	        if (isOK && !ConstInstance.isNoRatingReward) ConstInstance.updatePlayerMoney(10000);
	        ConstInstance.writeFile();
	        if (isOK) {
	            Playtomic.Link.Open(GameWebHandler.webURL[3], "Website", "MyLinks");
	            // Yielding the integer 5 in a Unity coroutine waits one frame, not five seconds,
	            // before the prompt closes.
	            yield return 5;
	        }
	        if (this.xplayUI!=null) this.xplayUI.Release();
	        this.showPage(false);
	        // Restores the page that setDisplayData hid; for the result page, isShowRatingPop is
	        // also cleared.
	        switch (this.prePageOption) {
	            case OptionMode.GamePage:
	                (this.prePageHandler as GameResultHandler).PlaySound(0);
	                (this.prePageHandler as GameResultHandler).showGameResult(true, true);
	                (this.prePageHandler as GameResultHandler).isShowRatingPop = false;
	                break;
	            case OptionMode.MainPage:
	                (this.prePageHandler as GameWebHandler).PlaySound(0);
	                (this.prePageHandler as GameWebHandler).showPage(true);
	                break;
	        }
		}
	}
