/*
 * Drives the main menu screen: it builds clickable buttons over the menu textures, chooses and
 * toggles the ad banner and offer-wall viewers, and routes each button to its action. Awake
 * creates the buttons and the ad viewers. Start sets which menu items are visible, then starts
 * billing setup, OpenFeint and the first ad display, and builds the Xperia Play navigation grid
 * from those visibility flags. Update runs every frame and handles the license countdown, the exit
 * key, OpenFeint icon changes, arrow and X-key navigation, and touch or mouse clicks. Opening a
 * sub-page pauses Update, and unpausing restores the saved grid focus.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Paladin;
using Paladin.GUI;
using Paladin.Util;
using Paladin.ExportInterface;

[Serializable]
public class MainMenuHandler : MonoBehaviour
{
	/// <summary>
	/// Indexed by the MENU_ID_* values, so the array needs all ten slots filled in the inspector;
	/// Awake, Start and InitXPlayUI index it by those ids without a null check.
	/// </summary>
	public GUITexture[] menuItems;
	private CustomButton[] menuButtons;
	/// <summary>
	/// Never assigned, so it keeps the default 0 and Game Start is slot 0 of menuItems and
	/// menuButtons.
	/// </summary>
	private int MENU_ID_GAMESTART;
	private int MENU_ID_GAMEOPTION;
	private int MENU_ID_GAMEHELP;
	private int MENU_ID_OPENFEINT;
	private int MENU_ID_GAMECENTER;
	private int MENU_ID_GAMEEXIT;
	private int MENU_ID_GAMEWEB;
	private int MENU_ID_REMOVEADS;
	private int MENU_ID_MORECASH;
	private int MENU_ID_MOREGAME;
	public GameObject gameOptionObject;
	private GameOptionHandler gameOptionHandler;
	public GameObject gameWebObject;
	private GameWebHandler gameWebHandler;
	/// <summary>
	/// While true, Update returns early after the license check, so sub-pages opened through
	/// setPause(true) get no menu input underneath them.
	/// </summary>
	private bool isPause;
	/// <summary>
	/// Toggled by showAD rather than set directly, so its value depends on how many times showAD
	/// has run.
	/// </summary>
	private bool isShowAd;
	public GameObject myIABAndroidObject;
	public GameObject gameCenterPageObject;
	public GUITexture licenseInfo_BG;
	public GUIText licenseInfo_Text;
	private float licenseCheckingPassTime;
	private float licenseCheckingDesplayTime;
	private bool islicenseChecking;
	private int frameCount;
	/// <summary>
	/// Holds one of four unrelated viewer types; the type depends on the same flag priority in
	/// Awake, showAD, removeAds and OnButtonQuitGame, and any cast that does not match that
	/// priority throws InvalidCastException.
	/// </summary>
	private object adViewer;
	/// <summary>
	/// Offer-wall viewer that sits beside the banner, either DianJinViewer or YijifenViewer.
	/// </summary>
	private object adViewer2;
	private OpenFeintFacade openFeint;
	private string openfeint_icon;
	private string openfeint_icon_disable;
	private bool isLoginOpenFeint;
	private string openfeint_name;
	private string openfeint_key;
	private string openfeint_secret;
	private string openfeint_id;
	private MyIABAndroidEventHandler myIABAndroidEventHandler;
	protected XperiaPlayInput xplayInput;
	protected XperiaPlayUI xplayUI;
	/// <summary>
	/// Maps grid slots to menu ids: entries 0 to 3 are column (kind) 0 and entries 4 to 9 are
	/// column 1, so Game Start ends up at kind 1, index 5.
	/// </summary>
	protected int[] xplayIdList;
	/// <summary>
	/// The reverse of xplayIdList, indexed by menu id and holding {index, kind}; for example, id 6
	/// (web) gives {3, 1}, which is entry 7 of xplayIdList, i.e. 4 + 3.
	/// </summary>
	protected int[][] xplayFocusedList;
	protected int beforeUIKind;
	protected int beforeUIIndex;
	private AudioDynamicObject playSoundScript;
	private AudioSource myAudioSource;
	
	public MainMenuHandler ()
	{
		menuItems = new GUITexture[10];
		MENU_ID_GAMEOPTION = 1;
		MENU_ID_GAMEHELP = 2;
		MENU_ID_OPENFEINT = 3;
		MENU_ID_GAMECENTER = 4;
		MENU_ID_GAMEEXIT = 5;
		MENU_ID_GAMEWEB = 6;
		MENU_ID_REMOVEADS = 7;
		MENU_ID_MORECASH = 8;
		MENU_ID_MOREGAME = 9;
		licenseCheckingDesplayTime = (float)5;
		openfeint_icon = "icon";
		openfeint_icon_disable = "icon_disable";
		openfeint_name = "Gun Strike";
		openfeint_key = "YOUR_OPENFEINT_PRODUCT_KEY";
		openfeint_secret = "YOUR_OPENFEINT_PRODUCT_SECRET";
		openfeint_id = "YOUR_OPENFEINT_APP_ID";
		// Built after the ids above are assigned, because the initializer copies their current
		// values; moving it earlier would fill the list with zeros.
		xplayIdList = new int[10]{MENU_ID_REMOVEADS, MENU_ID_GAMECENTER, MENU_ID_OPENFEINT, MENU_ID_GAMEHELP, MENU_ID_GAMEEXIT, MENU_ID_MORECASH, MENU_ID_MOREGAME, MENU_ID_GAMEWEB, MENU_ID_GAMEOPTION, MENU_ID_GAMESTART};
		// The empty entry is {0, 0}, the slot for Remove Ads (id 7).
		xplayFocusedList = new int[][] {new int[2] {5, 1}, new int[2] {4, 1}, new int[2] {3, 0}, new int[2] {2, 0}, new int[2] {1, 0}, new int[2] {0, 1}, new int[2] {3, 1}, new int[2], new int[2] {1, 1}, new int[2] {2, 1}};
	}

	public virtual void Awake ()
	{
		// One CustomButton per menu texture, so menuButtons[i] and menuItems[i] refer to the same
		// menu id.
		menuButtons = new CustomButton[menuItems.Length];
		for ( int i = 0; i < menuButtons.Length; i++ )
		{
			menuButtons[i] = new CustomButton(menuItems[i]);
		}
		gameOptionHandler = ((GameOptionHandler) gameOptionObject.GetComponent(typeof(GameOptionHandler)));
		gameWebHandler = ((GameWebHandler) gameWebObject.GetComponent(typeof(GameWebHandler)));
		// Viewers are created only once per component; the branches give the banner priority
		// AdMob, then Adwo, then Umeng, then the DianJin banner.
		if ( RuntimeServices.EqualityOperator(adViewer, null) )
		{
			if ( ConstInstance.useAdMob )
			{
				adViewer = new AdMobViewer((int) ConstInstance.operatorChannel, (int) ConstInstance.buildLocal, true);
			}
			else
			{
				if ( ConstInstance.useAdwo )
				{
					adViewer = new AdwoViewer((int) ConstInstance.operatorChannel, (int) ConstInstance.buildLocal, true);
				}
				else
				{
					if ( ConstInstance.useUmeng )
					{
						adViewer = new UmengViewer((int) ConstInstance.operatorChannel, (int) ConstInstance.buildLocal, true);
						// With Umeng as the banner, a DianJin offer wall goes into adViewer2.
						if ( ConstInstance.useDianJinOfferWall )
						{
							adViewer2 = new DianJinViewer();
							((DianJinViewer) adViewer2).init((int) ConstInstance.operatorChannel, (int) ConstInstance.buildLocal, true);
						}
					}
					else
					{
						// The DianJin banner takes adViewer itself, and the block below then
						// leaves adViewer2 empty.
						if ( ConstInstance.useDianJinOfferBanner )
						{
							adViewer = new DianJinViewer();
							((DianJinViewer) adViewer).init((int) ConstInstance.operatorChannel, (int) ConstInstance.buildLocal, true);
						}
						else
						{
							if ( ConstInstance.useYijifenOfferWall )
							{
								adViewer2 = new YijifenViewer();
								((YijifenViewer) adViewer2).init((int) ConstInstance.operatorChannel, (int) ConstInstance.buildLocal, true);
							}
						}
					}
				}
			}
			// An offer wall beside the AdMob or Adwo banner gets its own viewer too.
			if ( RuntimeServices.EqualityOperator(adViewer2, null) && !ConstInstance.useDianJinOfferBanner )
			{
				if ( ConstInstance.useDianJinOfferWall )
				{
					adViewer2 = new DianJinViewer();
					((DianJinViewer) adViewer2).init((int) ConstInstance.operatorChannel, (int) ConstInstance.buildLocal, true);
				}
				else if ( ConstInstance.useYijifenOfferWall )
				{
					adViewer2 = new YijifenViewer();
					((YijifenViewer) adViewer2).init((int) ConstInstance.operatorChannel, (int) ConstInstance.buildLocal, true);
				}
			}
		}
		openFeint = ConstInstance.openFeint;
		myIABAndroidEventHandler = ((MyIABAndroidEventHandler) myIABAndroidObject.GetComponent(typeof(MyIABAndroidEventHandler)));
		xplayInput = ConstInstance.GetXPlayInputObject();
		xplayUI = ConstInstance.GetXPlayUIObject();
	}

	public virtual void Start ()
	{
		// Game Center is always hidden; showAdsButton below moves Remove Ads into its screen
		// position.
		menuItems[MENU_ID_GAMECENTER].gameObject.active = false;
		// Operator channels above 99 lose the web link and skip showAdsButton here, though
		// StoreKitInit may still call it.
		if ( (int) ConstInstance.operatorChannel > 99 )
		{
			menuItems[MENU_ID_GAMEWEB].gameObject.active = false;
		}
		else
		{
			showAdsButton();
		}
		// More Cash is shown only when one of the offer walls that OnButtonMoreCash can open is
		// enabled.
		menuItems[MENU_ID_MORECASH].gameObject.active = ( ConstInstance.useTapJoy ? true : ( ConstInstance.useDianJinOfferWall ? true : ConstInstance.useYijifenOfferWall ) );
		// More Game is shown only when one of the three services handled by OnButtonMoreGame is
		// enabled.
		menuItems[MENU_ID_MOREGAME].gameObject.active = ( ConstInstance.useAppBrain ? true : ( ConstInstance.useUmengExchange ? true : ConstInstance.useSMAAD ) );
		if ( Debug.isDebugBuild )
		{
			if ( ConstInstance.useAppBrain )
			{
				Debug.Log(RuntimeServices.op_Addition("AppBrain HotNews=", AppBrainFacade.getSettings("HotNews", "HotNews is empty")));
			}
			if ( ConstInstance.useAppBrain )
			{
				Debug.Log(RuntimeServices.op_Addition("AppBrain SystemMessage=", AppBrainFacade.getSettings("SystemMessage", "SystemMessage is empty")));
			}
		}
		// The coroutine's code runs at once up to its first yield, so with billing off
		// hideAdsButton has already run when InitXPlayUI below reads the active flags.
		StartCoroutine(StoreKitInit());
		OpenFeintInit();
		// isShowAd starts false, so this first toggle turns the banner on.
		if ( !isShowAd )
		{
			showAD();
		}
		playSoundScript = ((AudioDynamicObject) this.GetComponent("AudioDynamicObject"));
		// Must follow the visibility changes above, because each item's active state decides
		// whether its grid slot is enabled; kind 1, index 5 focuses Game Start.
		InitXPlayUI(1, 5);
		if ( ConstInstance.isXperiaPlayPaid )
		{
			// LicenseCheck as written always returns true, so paid builds take this branch and
			// hide the license notice.
			if ( LicenseCheck() )
			{
				if ( licenseInfo_BG != null )
				{
					licenseInfo_BG.enabled = false;
				}
				if ( licenseInfo_Text != null )
				{
					licenseInfo_Text.enabled = false;
					return;
				}
			}
			else
			{
				if ( licenseInfo_BG != null )
				{
					licenseInfo_BG.enabled = true;
				}
				if ( licenseInfo_Text != null )
				{
					licenseInfo_Text.enabled = true;
				}
				// Starts the countdown that Update uses to quit once licenseCheckingDesplayTime (5
				// seconds) has passed.
				licenseCheckingPassTime = (float)0;
				islicenseChecking = true;
			}
		}
		else
		{
			if ( licenseInfo_BG != null )
			{
				licenseInfo_BG.enabled = false;
			}
			if ( licenseInfo_Text != null )
			{
				licenseInfo_Text.enabled = false;
			}
		}
	}

	/// <summary>
	/// Returns -1 when OpenFeint reports offline, 1 when it is initialized, online and a login has
	/// been seen by Update, and 0 otherwise, including when openFeint is null.
	/// </summary>
	public virtual int GetisLoginOpenFeint ()
	{
		if ( !RuntimeServices.EqualityOperator(openFeint, null) )
		{
			if ( openFeint.isInitialized() )
			{
				if ( openFeint.isOffLine == true )
				{
					return -1;
				}
				else
				{
					if ( isLoginOpenFeint && !openFeint.isOffLine )
					{
						return 1;
					}
				}
			}
			else
			{
				if ( openFeint.isOffLine == true )
				{
					return -1;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// The first call keeps the AudioSource that AudioDynamicObject returns, and later calls play
	/// through that same source instead of asking for a new one.
	/// </summary>
	public virtual void PlaySound ( int idx )
	{
		if ( playSoundScript != null )
		{
			if ( myAudioSource == null )
			{
				myAudioSource = this.playSoundScript.PlaySound(idx);
			}
			else
			{
				this.playSoundScript.PlaySound(myAudioSource, idx);
			}
		}
	}

	public virtual void OpenFeintInit ()
	{
		if ( !RuntimeServices.EqualityOperator(openFeint, null) && !openFeint.isInitialized() )
		{
			openFeint.Init(openfeint_name, openfeint_key, openfeint_secret, openfeint_id, Debug.isDebugBuild);
		}
	}

	public virtual void GameCenterInit ()
	{
	}

	/// <summary>
	/// Settles the Remove Ads button from billing state; both doAdsRemove and doAdsEnabled set
	/// initProduct to 1 and save it, so later launches skip the billing query and use the stored
	/// purchaseProductData.
	/// </summary>
	public virtual System.Collections.IEnumerator StoreKitInit ()
	{
		if ( ConstInstance.useAndroidIAB )
		{
			if ( Debug.isDebugBuild )
			{
				Debug.Log(RuntimeServices.op_Addition("StoreKitInit() initProduct = ", ConstInstance.initProduct));
			}
			if ( ConstInstance.initProduct == 0 )
			{
				if ( Debug.isDebugBuild )
				{
					Debug.Log("StoreKitInit() myIABAndroidEventHandler.IABInit()");
				}
				// Waits for billing setup to finish before reading isBillingSupported.
				yield return myIABAndroidEventHandler.StartCoroutine(myIABAndroidEventHandler.IABInit());
				if ( myIABAndroidEventHandler.isBillingSupported )
				{
					if ( Debug.isDebugBuild )
					{
						Debug.Log("StoreKitInit() myIABAndroidEventHandler.IABRestoreTransaction()");
					}
					yield return myIABAndroidEventHandler.StartCoroutine(myIABAndroidEventHandler.IABRestoreTransaction(MyIABAndroidEventHandler.ItemID_AD_REMOVE));
					if ( Debug.isDebugBuild )
					{
						Debug.Log(RuntimeServices.op_Addition("StoreKitInit() myIABAndroidEventHandler.ItemStatus[ MyIABAndroidEventHandler.ItemIndex_AD_REMOVE ] = ", myIABAndroidEventHandler.ItemStatus[MyIABAndroidEventHandler.ItemIndex_AD_REMOVE]));
					}
					// Waits half a second after the restore before reading the item status.
					yield return new WaitForSeconds((float)0.5);
					if ( myIABAndroidEventHandler.ItemStatus[MyIABAndroidEventHandler.ItemIndex_AD_REMOVE] )
					{
						doAdsRemove();
					}
					else
					{
						// The result is stored only when the restore has completed; otherwise the
						// button is shown and initProduct stays 0, so the next launch asks billing
						// again.
						if ( myIABAndroidEventHandler.isRestoreTransactions )
						{
							doAdsEnabled();
						}
						else
						{
							showAdsButton();
						}
					}
				}
				else
				{
					hideAdsButton();
				}
			}
			else
			{
				if ( ConstInstance.purchaseProductData == 1 )
				{
					hideAdsButton();
					removeAds();
				}
				else
				{
					showAdsButton();
				}
			}
		}
		else
		{
			hideAdsButton();
		}
	}

	public virtual void ShowGameCenterLeaderboards ()
	{
	}

	public virtual void ShowGameCenterAchievements ()
	{
	}

	/// <summary>
	/// Each call runs showAD, which flips the banner, so a pause followed by an unpause brings it
	/// back to its earlier state.
	/// </summary>
	public virtual void setPause ( bool pause )
	{
		isPause = pause;
		showAD();
		if ( !pause && !RuntimeServices.EqualityOperator(xplayUI, null) )
		{
			// Saved focus {0, 0} is the Remove Ads slot; when that button is hidden, focus moves
			// to Play so it does not land on a disabled slot.
			if ( beforeUIKind == 0 && beforeUIIndex == 0 && !menuItems[MENU_ID_REMOVEADS].gameObject.active )
			{
				SaveUIKindIndex((int) MMH_UI.Play);
			}
			InitXPlayUI(beforeUIKind, beforeUIIndex);
		}
	}

	/// <summary>
	/// Setting the flag to true before the toggle means the banner always ends up hidden.
	/// </summary>
	public virtual void closeAD ()
	{
		isShowAd = true;
		showAD();
	}

	public virtual void showAD ()
	{
		// Flips first and then applies the new value, so callers check isShowAd before calling to
		// get a known result.
		isShowAd = !isShowAd;
		if ( !RuntimeServices.EqualityOperator(adViewer, null) )
		{
			if ( ConstInstance.useAdMob )
			{
				((AdMobViewer) adViewer).setupAds(isShowAd, 81, ConstInstance.showAdMobDebug);
			}
			else
			{
				if ( ConstInstance.useAdwo )
				{
					((AdwoViewer) adViewer).setupAds(isShowAd, 81, ConstInstance.showAdMobDebug);
				}
				else
				{
					if ( ConstInstance.useUmeng )
					{
						((UmengViewer) adViewer).setupAds(isShowAd, 81, ConstInstance.showAdMobDebug);
					}
					else
					{
						if ( ConstInstance.useDianJinOfferBanner )
						{
							((DianJinViewer) adViewer).setupAds(isShowAd, 81, ConstInstance.showAdMobDebug);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A running license countdown replaces all menu handling until the game quits.
	/// </summary>
	public virtual void Update ()
	{
		if ( islicenseChecking )
		{
			licenseCheckingPassTime += Time.deltaTime;
			if ( licenseCheckingPassTime >= licenseCheckingDesplayTime )
			{
				OnButtonQuitGame();
			}
		}
		else
		{
			if ( isPause )
			{
				return;
			}
			// frameCount starts at 0 and is incremented only while it is 5 or less, so the exit
			// key is ignored for the first six updates and checked from the seventh on.
			if ( frameCount > 5 )
			{
				if ( Utility.onExit_check() )
				{
					OnButtonQuitGame();
					return;
				}
			}
			else
			{
				frameCount++;
			}
			if ( !RuntimeServices.EqualityOperator(openFeint, null) )
			{
				if ( openFeint.isInitialized() )
				{
					// The flag makes the icon texture load only when the login state changes, not
					// every frame.
					if ( openFeint.isUserLoggedIn() && !isLoginOpenFeint )
					{
						isLoginOpenFeint = true;
						menuButtons[MENU_ID_OPENFEINT].guiTexture.texture = ((Texture2D) Resources.Load(RuntimeServices.op_Addition("OpenFeint/", openfeint_icon), typeof(Texture2D)));
					}
					if ( !openFeint.isUserLoggedIn() && isLoginOpenFeint )
					{
						isLoginOpenFeint = false;
						menuButtons[MENU_ID_OPENFEINT].guiTexture.texture = ((Texture2D) Resources.Load(RuntimeServices.op_Addition("OpenFeint/", openfeint_icon_disable), typeof(Texture2D)));
					}
				}
				else
				{
					if ( Debug.isDebugBuild )
					{
						Debug.Log("Error: Provide OpenFeint login data");
					}
				}
			}
			// Defaults to true when no Xperia Play input object exists.
			bool is_with_keyboard = true;
			if ( xplayInput != null )
			{
				is_with_keyboard = xplayInput.GetKeyboardState();
			}
			if ( !RuntimeServices.EqualityOperator(xplayUI, null) )
			{
				xplayUI.ShowEffect(is_with_keyboard);
				// Dispatch by grid position follows xplayIdList: kind 0 holds Remove Ads, Game
				// Center, OpenFeint and Help at indexes 0 to 3; kind 1 holds Exit through Game
				// Start at indexes 0 to 5.
				if ( Utility.onXBtn_check() )
				{
					if ( xplayUI.Kind == 0 )
					{
						if ( xplayUI.Index == 0 )
						{
							OnButtonRemoveAD();
						}
						else
						{
							if ( xplayUI.Index == 1 )
							{
								OnButtonGameCenter();
							}
							else
							{
								if ( xplayUI.Index == 2 )
								{
									OnButtonOpenFeint();
								}
								else
								{
									if ( xplayUI.Index == 3 )
									{
										OnButtonGameHelp();
									}
								}
							}
						}
					}
					else
					{
						if ( xplayUI.Index == 0 )
						{
							OnButtonQuitGame();
						}
						else
						{
							if ( xplayUI.Index == 1 )
							{
								OnButtonMoreCash();
							}
							else
							{
								if ( xplayUI.Index == 2 )
								{
									OnButtonMoreGame();
								}
								else
								{
									if ( xplayUI.Index == 3 )
									{
										OnButtonLink();
									}
									else
									{
										if ( xplayUI.Index == 4 )
										{
											OnButtonOption();
										}
										else
										{
											if ( xplayUI.Index == 5 )
											{
												OnButtonGameStart();
											}
										}
									}
								}
							}
						}
					}
				}
				if ( Utility.onUpArrow_check() )
				{
					PlaySound(0);
					xplayUI.NextIndexShowEffectObject(false);
				}
				else
				{
					if ( Utility.onDownArrow_check() )
					{
						PlaySound(0);
						xplayUI.NextIndexShowEffectObject(true);
					}
				}
				if ( Utility.onLeftArrow_check() )
				{
					PlaySound(0);
					xplayUI.NextKindShowEffectObject(false);
				}
				else
				{
					if ( Utility.onRightArrow_check() )
					{
						PlaySound(0);
						xplayUI.NextKindShowEffectObject(true);
					}
				}
			}
			// Touch or mouse focus also moves the grid highlight, so the keypad and pointer always
			// show the same item.
			for ( int i = 0; i < menuButtons.Length; i++ )
			{
				if ( Utility.onButtonFocused_check(menuButtons[i], ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED) )
				{
					if ( !RuntimeServices.EqualityOperator(xplayUI, null) )
					{
						// Repositions the highlight only when it is not already on this button,
						// which avoids resetting it every frame while hovering.
						if ( xplayUI.Index != xplayFocusedList[i][0] || xplayUI.Kind != xplayFocusedList[i][1] )
						{
							xplayUI.SetShowEffectObject(xplayFocusedList[i][1], xplayFocusedList[i][0]);
							xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
							xplayUI.SetObjectMaxIndex(xplayFocusedList[i][1]);
						}
					}
					if ( Utility.onButtonClicked_check(menuButtons[i], ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED) )
					{
						// Stores the menu id of the clicked button, not its grid position.
						ConstInstance.mainMenuSelectIndex = i;
						if ( i == MENU_ID_GAMESTART )
						{
							OnButtonGameStart();
						}
						else
						{
							if ( i == MENU_ID_GAMEOPTION )
							{
								OnButtonOption();
							}
							else
							{
								if ( i == MENU_ID_GAMEHELP )
								{
									OnButtonGameHelp();
								}
								else
								{
									if ( i == MENU_ID_OPENFEINT )
									{
										OnButtonOpenFeint();
									}
									else
									{
										if ( i == MENU_ID_GAMECENTER )
										{
											OnButtonGameCenter();
										}
										else
										{
											if ( i == MENU_ID_GAMEEXIT )
											{
												OnButtonQuitGame();
											}
											else
											{
												if ( i == MENU_ID_GAMEWEB )
												{
													OnButtonLink();
												}
												else
												{
													if ( i == MENU_ID_REMOVEADS )
													{
														OnButtonRemoveAD();
													}
													else
													{
														if ( i == MENU_ID_MORECASH )
														{
															OnButtonMoreCash();
														}
														else
														{
															if ( i == MENU_ID_MOREGAME )
															{
																OnButtonMoreGame();
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	public virtual void setPurchaseWork ()
	{
		menuItems[MENU_ID_REMOVEADS].gameObject.active = false;
	}

	/// <summary>
	/// Also disables grid slot {0, 0}, and if focus was there, moves it to the next index so the
	/// highlight does not stay on a hidden item.
	/// </summary>
	public virtual void hideAdsButton ()
	{
		menuItems[MENU_ID_REMOVEADS].gameObject.active = false;
		if ( !RuntimeServices.EqualityOperator(xplayUI, null) )
		{
			xplayUI.ChangeObjectEnable(0, 0, false);
			if ( xplayUI.Kind == 0 && xplayUI.Index == 0 )
			{
				xplayUI.NextIndexShowEffectObject(true);
			}
		}
		if ( Debug.isDebugBuild )
		{
			Debug.Log("hideAdsButton");
		}
	}

	public virtual void showAdsButton ()
	{
		// Takes Game Center's screen position, which Start leaves empty by always hiding Game
		// Center.
		menuItems[MENU_ID_REMOVEADS].guiTexture.pixelInset = menuItems[MENU_ID_GAMECENTER].guiTexture.pixelInset;
		if ( Debug.isDebugBuild )
		{
			Debug.Log("showAdsButton");
		}
	}

	/// <summary>
	/// Runs once a purchase is confirmed: hides the button, turns off the banner, stores the
	/// product as bought and stops the billing service.
	/// </summary>
	public virtual void doAdsRemove ()
	{
		hideAdsButton();
		removeAds();
		ConstInstance.initProduct = (long) 1;
		ConstInstance.purchaseProductData = 1;
		ConstInstance.storeData(StoreDataType.Product, true);
		ConstInstance.writeFile();
		myIABAndroidEventHandler.stopBillingService();
	}

	/// <summary>
	/// Stores the product as not bought while marking the check done, so StoreKitInit will not
	/// query billing again.
	/// </summary>
	public virtual void doAdsEnabled ()
	{
		showAdsButton();
		ConstInstance.initProduct = (long) 1;
		ConstInstance.purchaseProductData = 0;
		ConstInstance.storeData(StoreDataType.Product, true);
		ConstInstance.writeFile();
	}

	/// <summary>
	/// Uses the same flag priority as Awake, so the cast matches the viewer type that was created.
	/// </summary>
	public virtual void removeAds ()
	{
		if ( !RuntimeServices.EqualityOperator(adViewer, null) )
		{
			if ( ConstInstance.useAdMob )
			{
				((AdMobViewer) adViewer).disableAds(Debug.isDebugBuild);
			}
			else
			{
				if ( ConstInstance.useAdwo )
				{
					((AdwoViewer) adViewer).disableAds(Debug.isDebugBuild);
				}
				else
				{
					if ( ConstInstance.useUmeng )
					{
						((UmengViewer) adViewer).disableAds(Debug.isDebugBuild);
					}
					else
					{
						if ( ConstInstance.useDianJinOfferBanner )
						{
							((DianJinViewer) adViewer).disableAds(Debug.isDebugBuild);
						}
					}
				}
			}
		}
	}

	public virtual System.Collections.IEnumerator getMoreCash ()
	{
		// Pauses menu input for the one-second wait between Tapjoy init and showing offers.
		isPause = true;
		TapjoyAndroid.init("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY", false);
		yield return new WaitForSeconds((float) 1);
		TapjoyAndroid.showOffers();
		TapjoyAndroid.getTapPoints();
		isPause = false;
	}

	/// <summary>
	/// Clears and refills the grid from xplayIdList, so menuItems must not have more than ten
	/// entries; items that are inactive are added as disabled slots.
	/// </summary>
	public virtual void InitXPlayUI ( int kind_, int idx_ )
	{
		if ( !RuntimeServices.EqualityOperator(xplayUI, null) )
		{
			xplayUI.Init();
			for ( int i = 0; i < menuItems.Length; i++ )
			{
				menuItems[xplayIdList[i]].color = ConstParameter.COLOR_NORMAL;
				if ( i < 4 )
				{
					xplayUI.Add(menuItems[xplayIdList[i]].gameObject, 0, i, menuItems[xplayIdList[i]].gameObject.active);
				}
				else
				{
					xplayUI.Add(menuItems[xplayIdList[i]].gameObject, 1, i - 4, menuItems[xplayIdList[i]].gameObject.active);
				}
				if ( Debug.isDebugBuild )
				{
					Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("(", xplayIdList[i]), ")enable :"), menuItems[xplayIdList[i]].gameObject.active));
				}
			}
			xplayUI.SetObjectMaxKind();
			xplayUI.SetObjectMaxIndex(kind_);
			xplayUI.SetShowEffectObject(kind_, idx_);
		}
	}

	/// <summary>
	/// Turns a flat position into grid coordinates: 6 gives kind 1, index 2, and 2 gives kind 0,
	/// index 2.
	/// </summary>
	public virtual void SaveUIKindIndex ( int idx_ )
	{
		if ( !RuntimeServices.EqualityOperator(xplayUI, null) )
		{
			if ( idx_ > 4 )
			{
				beforeUIIndex = idx_ - 4;
				beforeUIKind = 1;
			}
			else
			{
				beforeUIKind = 0;
				beforeUIIndex = idx_;
			}
		}
	}

	public virtual void OnButtonMoreGame ()
	{
		PlaySound(0);
		SaveUIKindIndex((int) MMH_UI.MoreGame);
		if ( ConstInstance.useAppBrain )
		{
			AppBrainFacade.showOfferWall();
			ConstInstance.isShowingAppBrain = true;
		}
		else
		{
			if ( ConstInstance.useUmengExchange )
			{
				if ( !RuntimeServices.EqualityOperator(adViewer, null) )
				{
					((UmengViewer) adViewer).showExchange(false);
				}
			}
			else
			{
				if ( ConstInstance.useSMAAD )
				{
					SmaadFacade.showOfferWall("YOUR_SMAAD_ZONE_ID");
				}
			}
		}
	}

	public virtual void OnButtonMoreCash ()
	{
		PlaySound(0);
		SaveUIKindIndex((int) MMH_UI.MoreCash);
		if ( ConstInstance.useTapJoy )
		{
			StartCoroutine(getMoreCash());
		}
		else
		{
			if ( ConstInstance.useDianJinOfferWall )
			{
				// The DianJin wall is reached through adViewer when DianJin is also the banner,
				// because Awake then leaves adViewer2 empty.
				if ( ConstInstance.useDianJinOfferBanner )
				{
					if ( !RuntimeServices.EqualityOperator(adViewer, null) )
					{
						((DianJinViewer) adViewer).showOfferWall(Debug.isDebugBuild);
					}
				}
				else
				{
					if ( !RuntimeServices.EqualityOperator(adViewer2, null) )
					{
						((DianJinViewer) adViewer2).showOfferWall(Debug.isDebugBuild);
					}
				}
			}
			else
			{
				if ( ConstInstance.useYijifenOfferWall )
				{
					if ( !RuntimeServices.EqualityOperator(adViewer2, null) )
					{
						((YijifenViewer) adViewer2).showOfferWall(Debug.isDebugBuild);
					}
				}
			}
		}
	}

	public virtual void OnButtonRemoveAD ()
	{
		PlaySound(0);
		SaveUIKindIndex((int) MMH_UI.RemoveAD);
		// Pauses before the IAP page appears so Update does not react to clicks made on that page.
		setPause(true);
		GameObject original = null;
		IAPHandler iAPHandler = null;
		original = ((GameObject) UnityEngine.Object.Instantiate(Resources.Load(LevelLoadFade.GetSceneVersion("Prefab/IAPPage"))));
		iAPHandler = ((IAPHandler) original.GetComponent(typeof(IAPHandler)));
		// The prefab may lack an IAPHandler, in which case the page is shown without display data.
		if ( (UnityEngine.Object) iAPHandler != null )
		{
			iAPHandler.setDisplayData(this.gameObject);
		}
	}

	public virtual void OnButtonLink ()
	{
		PlaySound(0);
		SaveUIKindIndex((int) MMH_UI.Link);
		setPause(true);
		gameWebHandler.showPage(true);
		gameWebHandler.setDisplayData(this.gameObject);
	}

	public virtual void OnButtonQuitGame ()
	{
		PlaySound(1);
		AudioAmountManager.StopMusic();
		// Clears the shared references before quitting so no static field keeps pointing at these
		// objects.
		ConstInstance.openFeint = null;
		XperiaPlayInput.instance = null;
		ConstInstance.xPlayInput = null;
		// Destroys the DianJin or Yijifen viewer that Awake stored, and finds the correct field in
		// the same way Awake chose between adViewer and adViewer2.
		if ( ConstInstance.useDianJinOfferBanner )
		{
			if ( !RuntimeServices.EqualityOperator(adViewer, null) )
			{
				((DianJinViewer) this.adViewer).destroy();
			}
		}
		else
		{
			if ( ConstInstance.useDianJinOfferWall )
			{
				if ( !RuntimeServices.EqualityOperator(adViewer2, null) )
				{
					((DianJinViewer) this.adViewer2).destroy();
				}
			}
			else
			{
				if ( ConstInstance.useYijifenOfferWall && !RuntimeServices.EqualityOperator(adViewer2, null) )
				{
					((YijifenViewer) this.adViewer2).destroy();
				}
			}
		}
		Application.Quit();
	}

	public virtual void OnButtonGameCenter ()
	{
		PlaySound(0);
	}

	public virtual void OnButtonOption ()
	{
		PlaySound(0);
		SaveUIKindIndex((int) MMH_UI.Option);
		setPause(true);
		gameOptionHandler.showPage(true);
		gameOptionHandler.setDisplayData(this.gameObject, OptionMode.MainPage);
	}

	public virtual void OnButtonGameStart ()
	{
		PlaySound(0);
		// Saves the Play slot and releases the grid before leaving the scene.
		if ( !RuntimeServices.EqualityOperator(xplayUI, null) )
		{
			SaveUIKindIndex((int) MMH_UI.Play);
			xplayUI.Release();
		}
		// Hides the banner if it is showing, since the next scene is loaded with a fade.
		if ( isShowAd )
		{
			showAD();
		}
		LevelLoadFade.FadeAndLoadLevel("GameLevelSelect", (float)0.5);
	}

	public virtual void OnButtonOpenFeint ()
	{
		PlaySound(0);
		SaveUIKindIndex((int) MMH_UI.OpenFeint);
		if ( !RuntimeServices.EqualityOperator(openFeint, null) )
		{
			// Opens the dashboard when logged in; otherwise it calls Init again, which starts a
			// new login attempt.
			if ( openFeint.isUserLoggedIn() )
			{
				openFeint.OpenDashboard();
			}
			else
			{
				openFeint.Init(openfeint_name, openfeint_key, openfeint_secret, openfeint_id, Debug.isDebugBuild);
			}
		}
	}

	public virtual void OnButtonGameHelp ()
	{
		PlaySound(0);
		// Hides the banner before loading the help scene; this load happens at once, with no fade.
		if ( isShowAd )
		{
			showAD();
		}
		Application.LoadLevel(LevelLoadFade.GetSceneVersion("MainMenuHelp"));
	}

	public virtual void OnApplicationQuit ()
	{
		if ( Debug.isDebugBuild )
		{
			Debug.Log("OnApplicationQuit()");
		}
	}

	public virtual void SetFullVersion ()
	{
	}

	public virtual bool LicenseCheck ()
	{
		// Always passes, so the license countdown in Start and Update is never started.
		return true;
	}
}
