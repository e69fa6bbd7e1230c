/*
 * Shows a paged help screen. Awake wraps the button textures in CustomButton objects and loads the
 * first page. Each frame, Update checks the back key, then keyboard focus, then pointer hover and
 * clicks, then touch swipes, in that order. Swipes and the two page buttons both go through
 * setPreTexture and setNextTexture, which wrap currentPage around totalPage and refresh the page
 * counter text. Quitting loads the main menu scene. When xplayUI is present, Start and showPage
 * register the quit and page-turn entries, so arrow keys can move focus and turn pages.
 */
using System;
using Boo.Lang;
using UnityEngine;
using Paladin.GUI;
using Paladin.Util;

[Serializable]
public class GameHelpHandler : MonoBehaviour
{
	public GUITexture gui_help;
	
	public GUIText gui_page;

	public Texture2D[] helpTextures = new Texture2D[1];
	
	public GUITexture[] buttonTextures = new GUITexture[3];
	
	private CustomButton[] pageButtons;

	/// <summary>
	/// Minimum horizontal movement of one touch within one frame, in pixels, needed to turn a page.
	/// Awake multiplies it by ScreenParameter.getCurrentScaleX(), so a scale of 2 makes it 48.
	/// </summary>
	private float dragX_Min = 24;
	
	private bool isDraging;
	
	private int lastFingerId = -1;
	
	/// <summary>
	/// Screen area where a swipe must begin; Awake copies it from the help image's pixelInset.
	/// </summary>
	private Rect dragSection;
	
	private int totalPage;
	
	private int currentPage;
	
	public bool isShowPage = false;

	protected XperiaPlayInput xplayInput;

	protected XperiaPlayUI xplayUI;

	/// <summary>
	/// Row i gives {index, kind} for pageButtons[i]: quit is kind 1 index 0, and the two page
	/// buttons share the page-turn entry, kind 0 index 0.
	/// </summary>
	protected int[][] xplayFocusedList = new int[][]{new int[]{0,1},new int[]{0,0},new int[]{0,0}};
	
	private AudioDynamicObject playSoundScript;
	
	private AudioSource myAudioSource;

	
	public virtual void Awake()
	{
		// Index i of pageButtons matches buttonTextures[i]: 0 quits, 1 turns back and 2 turns
		// forward, as the click dispatch in Update expects.
		pageButtons = new CustomButton[buttonTextures.Length];
		for( int i =  0; (i) < pageButtons.Length; ++i)
		{
			pageButtons[i] = new CustomButton(buttonTextures[i]);
		}
		
		dragX_Min *= ScreenParameter.getCurrentScaleX();
		
		// helpTextures must hold at least one texture; with none, this index throws and the later
		// modulo by totalPage would divide by zero.
		gui_help.texture = helpTextures[0];
		
		dragSection = gui_help.pixelInset;
		
		totalPage = helpTextures.Length;
		
		currentPage = 0;
		
		setPageText();
		
		this.xplayInput = ConstInstance.GetXPlayInputObject();
		this.xplayUI = ConstInstance.GetXPlayUIObject();
	}
	
	public virtual void Start()
	{
		this.playSoundScript = ((this.GetComponent("AudioDynamicObject") as AudioDynamicObject));
		if (this.xplayUI != null)
		{
			this.xplayUI.Init();
			for(int i = 0; i < this.buttonTextures.Length; i++)
			{
				this.buttonTextures[i].color = ConstParameter.COLOR_NORMAL;
			}
			// Kind 0 holds the page-turn entry (left and right turn the pages) and kind 1 the
			// quit button, matching xplayFocusedList.
			this.xplayUI.Add(this.buttonTextures[1].gameObject, 0, 0);
			this.xplayUI.Add(this.buttonTextures[0].gameObject, 1, 0);
			this.xplayUI.SetObjectMaxKind();
			this.xplayUI.SetObjectMaxIndex(0);
			this.xplayUI.SetShowEffectObject(0, 0);
		}
	}
	
	public virtual void setDisplayData( GameObject gameObject )
	{
	}
	
	public virtual void showPage( bool isShow )
	{
		base.gameObject.SetActiveRecursively(isShow);
		if( isShow == true && this.xplayUI != null )
		{
			this.xplayUI.Init();
			for(int i = 0; i < this.buttonTextures.Length; i++)
			{
				this.buttonTextures[i].color = ConstParameter.COLOR_NORMAL;
			}
			this.xplayUI.Add(this.buttonTextures[1].gameObject, 0, 0);
			this.xplayUI.Add(this.buttonTextures[0].gameObject, 1, 0);
			this.xplayUI.SetObjectMaxKind();
			this.xplayUI.SetObjectMaxIndex(0);
			this.xplayUI.SetShowEffectObject(0, 0);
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
			OnButtonQuit();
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
			// X acts only on the quit entry (kind other than 0, index 0); in kind 0 the left and
			// right keys turn pages instead.
			if( Utility.onXBtn_check() )
			{
				if( this.xplayUI.Kind != 0 )
				{
					if( this.xplayUI.Index == 0 )
					{
						this.OnButtonQuit();
					}
				}
			}
			if( Utility.onUpArrow_check() )
			{
				this.PlaySound(0);
				this.xplayUI.NextKindShowEffectObject(false);
			}
			else
			{
				if( Utility.onDownArrow_check() )
				{
					this.PlaySound(0);
					this.xplayUI.NextKindShowEffectObject(true);
				}
			}
			if( Utility.onLeftArrow_check() )
			{
				if( this.xplayUI.Kind == 0 )
				{
					this.OnButtonUpPage();
				}
				else
				{
					this.xplayUI.NextIndexShowEffectObject(false);
				}
			}
			else
			{
				if( Utility.onRightArrow_check() )
				{
					if( this.xplayUI.Kind == 0 )
					{
						this.OnButtonDownPage();
					}
					else
					{
						this.xplayUI.NextIndexShowEffectObject(true);
					}
				}
			}
		}
		// Buttons are ignored while a swipe is in progress. Returning as soon as any button has
		// focus keeps a touch over a button from starting a swipe.
		if( !this.isDraging )
		{
			for(int i = 0; i < this.pageButtons.Length; i++)
			{
				if( Utility.onButtonFocused_check(this.pageButtons[i], ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED) )
				{
					if( this.xplayUI != null )
					{
						// Moves the keyboard highlight to the hovered button, so pointer and keys
						// agree on which button has focus.
						if( (this.xplayUI.Index != this.xplayFocusedList[i][0]) || (this.xplayUI.Kind != this.xplayFocusedList[i][1]) )
						{
							this.xplayUI.SetShowEffectObject(this.xplayFocusedList[i][1], this.xplayFocusedList[i][0]);
							this.xplayUI.OriginalColor = ConstParameter.COLOR_NORMAL;
							this.xplayUI.SetObjectMaxIndex(this.xplayFocusedList[i][1]);
						}
					}
					if( Utility.onButtonClicked_check(this.pageButtons[i], false, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED) )
					{
						int _index = i;
						if( _index == 0  )
						{
							this.OnButtonQuit();
						}
						else
						{
							if( _index == 1  )
							{
								this.OnButtonUpPage();
							}
							else
							{
								if( _index == 2  )
								{
									this.OnButtonDownPage();
								}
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
		// A swipe starts only for a touch that begins inside the help image while no finger is
		// tracked; only touch 0 is ever examined.
		if( ((lastFingerId == -1) && dragSection.Contains(t.position)) && (t.phase == TouchPhase.Began) )
		{
			lastFingerId = t.fingerId;
			isDraging = true;
		}
		if( isDraging )
		{
			if( lastFingerId == t.fingerId )
			{
				// deltaPosition is this frame's movement, so a slow drag that never passes
				// dragX_Min in one frame turns no page. A rightward swipe goes back and a leftward
				// one goes forward, and Reset makes one swipe turn exactly one page.
				if( t.deltaPosition.x > dragX_Min )
				{
					setPreTexture();
					Reset();
				}
				else
				{
					if( t.deltaPosition.x < -dragX_Min )
					{
						setNextTexture();
						Reset();
					}
				}
			}
			else
			{
				// If touch 0 is a different finger, the tracked swipe is dropped once that touch
				// ends or is cancelled.
				if( t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended )
				{
					Reset();
				}
			}
		}
	}
	
	public virtual void setPreTexture()
	{
		// Adding totalPage before the modulo keeps the result non-negative: on page 0 of 3, -1 + 3
		// = 2, which wraps to the last page.
		currentPage = (((currentPage -= 1) + totalPage) % totalPage);
		
		if( Debug.isDebugBuild )
		{
			Debug.Log(("setPreTexture() currentPage = " + currentPage));
		}
		
		gui_help.texture = helpTextures[currentPage];
		
		setPageText();
	}
	
	public virtual void setNextTexture()
	{
		// Wraps from the last page to the first: page 2 of 3 gives 3 % 3 = 0.
		currentPage = ((currentPage += 1) % totalPage);
		
		if( Debug.isDebugBuild )
		{
			Debug.Log(("setPreTexture() currentPage = " + currentPage));
		}
		
		gui_help.texture = helpTextures[currentPage];
		
		setPageText();
	}
	
	public virtual void setPageText()
	{
		// The counter is one-based, so currentPage 0 of 3 reads 1/3.
		gui_page.text = ((((currentPage + 1)) + "/") + totalPage);
	}

	public virtual void showPrePage()
	{
		showPage(false);
	}
	
	public virtual void OnButtonQuit()
	{
		PlaySound(1);
		
		Application.LoadLevel(LevelLoadFade.GetSceneVersion("MainMenu"));
	}
	
	public virtual void OnButtonDownPage()
	{
		PlaySound(0);
		
		setNextTexture();
	}
	
	public virtual void OnButtonUpPage()
	{
		PlaySound(0);
		
		setPreTexture();
	}
	
	public virtual void PlaySound( int idx )
	{
		if( this.playSoundScript != null )
		{
			// The first call keeps the AudioSource returned by AudioDynamicObject, and later calls
			// reuse it. Index 0 is used for navigation and page turns, index 1 for quitting.
			if( this.myAudioSource == null )
			{
				this.myAudioSource = this.playSoundScript.PlaySound(idx);
			}
			else
			{
				this.playSoundScript.PlaySound(this.myAudioSource, idx);
			}
		}
	}
}
