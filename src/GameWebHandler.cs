/*
 * Shows a page of link buttons opened over the main menu. Button 0 closes the page, and buttons 1
 * to 4 open webURL entries 0 to 3; any empty entry is greyed out and skipped. setDisplayData must
 * first store the MainMenuHandler, which supplies the sounds and is unpaused by showPrePage when
 * the page closes. showPage greys buttons based on their child names and, when xplayUI exists,
 * registers focus entries and puts focus on the first usable link. Update checks the back key,
 * then keyboard navigation, then pointer hover and clicks, then a tap outside the background,
 * which closes the page.
 */
using System;
using Boo.Lang;
using UnityEngine;
using Paladin.GUI;
using Paladin.Util;

[Serializable]
public class GameWebHandler : MonoBehaviour
{
	public GUITexture gameBG;
	
	public GUITexture[] buttonTextures = new GUITexture[5];
	
	private CustomButton[] pageButtons;
	
	private object prePageHandler;
	
	public GameObject gameRatingObject;
	
	private GameRatingHandler gameRatingHandler;
	
	/// <summary>
	/// Entries are the link targets for buttons 1 to 4 in order. The last entry is chosen by
	/// operatorChannel and buildLocal and is empty when no channel branch applies, which greys out
	/// and disables its button throughout this class.
	/// </summary>
	public static string[] webURL = new string[]{"http://www.facebook.com/ExampleGameStudio", (ConstInstance.buildLocal != Local.zh_CN) ? "http://mobile.twitter.com/ExampleGameStudio" : "http://weibo.cn/examplegamestudio", "mailto:support@gamestudio.example", (ConstInstance.operatorChannel == OperatorChannel.AndroidMarket) ? ((ConstInstance.buildLocal != Local.ja_JP) ? ((ConstInstance.buildLocal != Local.zh_CN) ? ((ConstInstance.buildLocal != Local.zh_TW) ? ((!ConstInstance.isXperiaPlayPaid) ? "market://details?id=com.example.GunStrike" : "market://details?id=com.example.GunStrikeXPlay") : "market://details?id=com.example.GunStrikeTW") : "market://details?id=com.example.GunStrikeCN") : "market://details?id=com.example.GunStrikeJP") : ((ConstInstance.operatorChannel != OperatorChannel.Amazon) ? ((ConstInstance.operatorChannel != OperatorChannel.SMart) ? string.Empty : "smart://details?id=com.example.GunStrikeTW") : "http://www.amazon.com/gp/mas/dl/android?p=com.example.GunStrike")};

	private float dragX_Min = 24;

	private bool isDraging;

	private int lastFingerId = -1;
	
	/// <summary>
	/// Background area; a touch that begins outside it closes the page.
	/// </summary>
	private Rect dragSection;
	
	/// <summary>
	/// Greyed buttons are recognised later by exact equality with this color, so it must differ
	/// from the normal, focused and clicked colors.
	/// </summary>
	public Color greyBtnColor = new Color(0.1f, 0.1f, 0.1f, 0.5f);
	
	protected XperiaPlayInput xplayInput;

	protected XperiaPlayUI xplayUI;

	/// <summary>
	/// Row j gives {index, kind} for pageButtons[j]: quit is kind 1, index 0, and link buttons 1 to
	/// 4 are kind 0, indexes 0 to 3.
	/// </summary>
	protected int[][] xplayFocusedList = new int[][]{new int[]{0,1},new int[]{0,0},new int[]{1,0},new int[]{2,0},new int[]{3,0}};

	public virtual void Awake()
	{
		gameRatingHandler = ((GameRatingHandler)gameRatingObject.GetComponent(typeof(GameRatingHandler)));
		pageButtons = new CustomButton[buttonTextures.Length];
		for( int i =  0; (i) < pageButtons.Length; ++i)
		{
			pageButtons[i] = new CustomButton(buttonTextures[i]);
		}
		
		dragX_Min *= ScreenParameter.getCurrentScaleX();
		dragSection = gameBG.pixelInset;
		
		this.xplayInput = ConstInstance.GetXPlayInputObject();
		this.xplayUI = ConstInstance.GetXPlayUIObject();
	}
	
	public virtual void Start()
	{
	}
	
	/// <summary>
	/// Requires setDisplayData to have stored a MainMenuHandler; otherwise the as cast yields null.
	/// </summary>
	public virtual void PlaySound( int idx )
	{
		(prePageHandler as  MainMenuHandler).PlaySound(idx);
	}
	
	public virtual void setDisplayData( GameObject gameObject )
	{
		prePageHandler = ((MainMenuHandler)gameObject.GetComponent(typeof(MainMenuHandler)));
	}
	
	public virtual void showPage( bool isShow )
	{
		GameObject gpage = base.gameObject;
		gpage.SetActiveRecursively(isShow);
		if( isShow )
		{
			Transform[] transforms = gpage.GetComponentsInChildren<Transform> ();
			for(int i = 0; i < transforms.Length; i++)
			{
				if( (transforms[i].gameObject.Equals(gpage) ) == true )
				{
					continue;
				}
				// The part after the first underscore, up to any next one, is a one-based webURL
				// position, so a child named X_4 checks webURL[3]. That part must parse as a
				// number from 1 to 4, or this throws.
				string[] tempstr = transforms[i].name.Split(new char[]{"_"[0]});
				if( tempstr.Length > 1 )
				{
					if( webURL[int.Parse(tempstr[1]) - 1] == string.Empty )
					{
						transforms[i].guiTexture.color = this.greyBtnColor;
					}
				}
			}
		}
		if( isShow == true && this.xplayUI != null )
		{
			this.xplayUI.Init();
			for(int i = 0; i < this.buttonTextures.Length; i++)
			{
				// Greyed buttons keep their grey color, and Add is told for each link button
				// whether it is not greyed.
				if( this.buttonTextures[i].color != this.greyBtnColor )
				{
					this.buttonTextures[i].color = ConstParameter.COLOR_NORMAL;
				}
			}
			this.xplayUI.Add(this.buttonTextures[1].gameObject, 0, 0, (this.buttonTextures[1].color == this.greyBtnColor ) == false);
			this.xplayUI.Add(this.buttonTextures[2].gameObject, 0, 1, (this.buttonTextures[2].color == this.greyBtnColor ) == false);
			this.xplayUI.Add(this.buttonTextures[3].gameObject, 0, 2, (this.buttonTextures[3].color == this.greyBtnColor ) == false);
			this.xplayUI.Add(this.buttonTextures[4].gameObject, 0, 3, (this.buttonTextures[4].color == this.greyBtnColor ) == false);
			this.xplayUI.Add(this.buttonTextures[0].gameObject, 1, 0);
			this.xplayUI.SetObjectMaxKind();
			this.xplayUI.SetObjectMaxIndex(0);
			// Initial focus goes to the first non-empty link: if webURL[0] is empty and webURL[1]
			// is set, focus starts on kind 0, index 1.
			for(int i = 0; i < webURL.Length; i++)
			{
				if( webURL[i] != string.Empty )
				{
					this.xplayUI.Index = 0 + i;
					this.xplayUI.Kind = 0;
					break;
				}
			}
			this.xplayUI.SetShowEffectObject(this.xplayUI.Kind, this.xplayUI.Index);
		}
	}
	
	public virtual void Reset()
	{
		lastFingerId = -1;
		
		isDraging = false;
	}
	
	public virtual void Update()
	{
		if( Utility.onBack_check())
		{
			this.PlaySound(1);
			this.showPrePage();
			return;
		}
		bool state = true;
		int i = 0;
		if( this.xplayInput != null )
		{
			 state = this.xplayInput.GetKeyboardState();
		}
		if( this.xplayUI != null)
		{
			this.xplayUI.ShowEffect(state);
			if( Utility.onXBtn_check() )
			{
				if( this.xplayUI.Kind == 0 )
				{
					// Kind 0 indexes 0 to 3 map to buttons 1 to 4, hence the + 1.
					this.OnButtonBtn(this.xplayUI.Index + 1);
				}
				else
				{
					if( this.xplayUI.Index == 0 )
					{
						this.OnButtonQuit();
					}
				}
			}
			// findPre stays true when the arrow only needs a plain step within the current kind.
			// It turns false when the code below has set Kind and Index itself.
			bool findPre = true;
			if( Utility.onUpArrow_check() )
			{
				this.PlaySound(0);
				if( this.xplayUI.Kind == 0 )
				{
					if(this.xplayUI.Index == 0 )
					{
						findPre = false;
						this.xplayUI.Kind = 1;
						this.xplayUI.Index = 0;
					}
					else
					{
						// Looks for any earlier non-empty link; if there is none, focus wraps to
						// the quit entry. When one exists, the actual step is left to
						// NextIndexShowEffectObject.
						i = this.xplayUI.Index - 1;
						for(;i >= 0; --i)
						{
							if( webURL[i] != string.Empty )
							{
								break;
							}
						}
						if( i < 0 )
						{
							findPre = false;
							this.xplayUI.Kind = 1;
							this.xplayUI.Index = 0;
						}
					}
				}
				else
				{
					if( this.xplayUI.Kind == 1)
					{
						if( this.xplayUI.Index == 0 )
						{
							// From quit, up goes to the last non-empty link: with webURL[3] empty,
							// the search skips index 3 and lands on index 2.
							i = webURL.Length - 1;
							for(;i >= 0; --i)
							{
								if( webURL[i] != string.Empty )
								{
									this.xplayUI.Index = 0 + i;
									this.xplayUI.Kind = 0;
									findPre = false;
									break;
								}
							}
						}
					}
				}
				if( findPre == false )
				{
					this.xplayUI.SetShowEffectObject(this.xplayUI.Kind, this.xplayUI.Index);
					this.xplayUI.SetObjectMaxIndex(this.xplayUI.Kind);
				}
				else
				{
					this.xplayUI.NextIndexShowEffectObject(false);
				}
			}
			else
			{
				if( Utility.onDownArrow_check() )
				{
					this.PlaySound(0);
					if( this.xplayUI.Kind == 0 )
					{
						if(this.xplayUI.Index == webURL.Length - 1 )
						{
							findPre = false;
							this.xplayUI.Kind = 1;
							this.xplayUI.Index = 0;
						}
						else
						{
							// Mirrors the up case. Past the last usable link, focus goes to quit,
							// and from quit, down goes to the first non-empty link.
							i = this.xplayUI.Index + 1;
							for(;i < webURL.Length; ++i)
							{
								if( webURL[i] != string.Empty )
								{
									break;
								}
							}
							if( i == webURL.Length )
							{
								findPre = false;
								this.xplayUI.Kind = 1;
								this.xplayUI.Index = 0;
							}
						}
					}
					else
					{
						if( this.xplayUI.Kind == 1)
						{
							if( this.xplayUI.Index == 0 )
							{
								i = 0;
								for(;i < webURL.Length; ++i)
								{
									if( webURL[i] != string.Empty )
									{
										this.xplayUI.Index = 0 + i;
										this.xplayUI.Kind = 0;
										findPre = false;
										break;
									}
								}
							}
						}
					}
					if( findPre == false )
					{
						this.xplayUI.SetShowEffectObject(this.xplayUI.Kind, this.xplayUI.Index);
						this.xplayUI.SetObjectMaxIndex(this.xplayUI.Kind);
					}
					else
					{
						this.xplayUI.NextIndexShowEffectObject(true);
					}
				}
			}
			// Left and right switch between the link kind and the quit kind.
			if( Utility.onLeftArrow_check() )
			{
				this.PlaySound(0);
				this.xplayUI.NextKindShowEffectObject(false);
			}
			else
			{
				if( Utility.onRightArrow_check() )
				{
					this.PlaySound(0);
					this.xplayUI.NextKindShowEffectObject(true);
				}
			}
		}
		if( !this.isDraging )
		{
			for(int j = 0; j < this.pageButtons.Length; j++)
			{
				// Buttons for empty links are never focused or clicked.
				if( (j > 0) && (webURL[j - 1] == string.Empty) )
				{
					continue;
				}
				if( Utility.onButtonFocused_check(this.pageButtons[j], ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED) )
				{
					if( this.xplayUI != null )
					{
						if( (this.xplayUI.Index != this.xplayFocusedList[j][0]) || (this.xplayUI.Kind != this.xplayFocusedList[j][1]) )
						{
							this.xplayUI.SetShowEffectObject(this.xplayFocusedList[j][1], this.xplayFocusedList[j][0]);
							this.xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
							this.xplayUI.SetObjectMaxIndex(this.xplayFocusedList[j][1]);
						}
					}
					if( Utility.onButtonClicked_check(this.pageButtons[j], false, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED) )
					{
						int _index = j;
						if( _index == 0  )
						{
							this.OnButtonQuit();
						}
						else
						{
							if( (((_index == 1) || (_index == 2)) || (_index == 3)) || (_index == 4) )
							{
								this.OnButtonBtn(j);
							}
						}
					}
					return;
				}
			}
		}
		int fingerCount = Input.touchCount;
		if( fingerCount == 0 )
		{
			Reset();
			 return;
		}
		Touch t = Input.GetTouch(0);
		// Unlike the help page, tracking starts for a touch that begins outside the background.
		// Ending or cancelling that touch closes the page just as the quit button does. The phase
		// check does not compare finger ids.
		if( ((lastFingerId == -1) && !dragSection.Contains(t.position)) && (t.phase == TouchPhase.Began) )
		{
			lastFingerId = t.fingerId;
			isDraging = true;
		}
		if( isDraging )
		{
			if( t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended )
			{
				OnButtonQuit();
				Reset();
			}
		}
	}
	
	/// <summary>
	/// Hides this page, then unpauses the main menu stored by setDisplayData.
	/// </summary>
	public virtual void showPrePage()
	{
		showPage(false);
		(prePageHandler as  MainMenuHandler).setPause(false);
	}
	
	public virtual void OnButtonQuit()
	{
		PlaySound(1);
		
		showPrePage();
	}
	
	public virtual void OnButtonBtn( int i )
	{
		// Button 4 opens the rating page instead of its link while no rating bonus has been given
		// and rating rewards are enabled. Otherwise a non-empty link opens and an empty one does
		// nothing.
		if( ((i == 4) && (ConstInstance.hasRatingBonus == 0)) && (ConstInstance.isNoRatingReward == false) && (webURL[i - 1] != string.Empty) )
		{
			gameRatingHandler.setDisplayData(gameObject, OptionMode.MainPage);
			gameRatingHandler.showPage(true);
		}
		else
		{
			if( webURL[i - 1] != string.Empty )
			{
				PlaySound(0);
				Playtomic.Link.Open(webURL[i - 1], "Website", "MyLinks");
			}
		}
	}
}
