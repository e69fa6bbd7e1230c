/*
 * Runs an options screen built from GUITextures. showPage copies the current settings from
 * ConstInstance into private working fields. The two tabs' buttons and bars change only those
 * fields. Accept writes them back, applies the volumes and saves, while Cancel or Back throws them
 * away. Update polls the touch buttons each frame through Utility's focus and click checks, and
 * when an xplayUI object exists it also moves a keypad focus over the kinds and indexes that
 * setTab registers. Closing hides the page and messages the opener given to setDisplayData;
 * without one, closing only hides the page and PlaySound does nothing.
 */
using System;
using UnityEngine;
using Paladin.GUI;
using Paladin.Util;

/// <summary>
/// The options page: tab Control (control mode, sensitivity, shake) and tab Effect (sound and music
/// volume, effect level). The page edits a copy of the options; Accept keeps it in ConstInstance and
/// saves it (GameSettings), Cancel and Back leave the options as they were. Closing returns to the page
/// that opened it, as setDisplayData's OptionMode says.
/// </summary>
[Serializable]
public class GameOptionHandler : MonoBehaviour
{
	// OptionButton order: Tab_Control, Tab_Effect, Cancel, Accept.
	public GUITexture[] optionButtonTextures = new GUITexture[4];
	/// <summary>
	/// Only one of the two page objects is active at a time, and setTab chooses which.
	/// </summary>
	public GameObject page1Object;
	public GameObject page2Object;
	// Page1Button order: Control_Relative, Control_Touch, Shake_Off, Shake_1, Shake_2, Shake_3.
	public GUITexture[] page1ButtonTextures = new GUITexture[6];
	// Page2Button order: Effect_Normal, Effect_High.
	public GUITexture[] page2ButtonTextures = new GUITexture[2];
	// A touch on a bar sets its value by where it lands, from left to right.
	public GUITexture sensitivityBar;
	public GUIText sensitivityText;
	public GUITexture soundBar;
	public GUIText soundText;
	public GUITexture musicBar;
	public GUIText musicText;

	/// <summary>
	/// Built in Awake from the texture arrays, so their indexes follow the same orders as the
	/// textures.
	/// </summary>
	private CustomButton[] optionButtons;
	private CustomButton[] page1Buttons;
	private CustomButton[] page2Buttons;
	private CustomButton sensitivityButton;
	private CustomButton soundButton;
	private CustomButton musicButton;
	private GameObject prePageObject;
	private OptionMode optionMode;
	/// <summary>
	/// Holds the GOH_UI value of the shown tab. refresh and OnOptionButton also use it as the tab
	/// button's index, so Tab_Control and Tab_Effect must equal GOH_UI.Control and GOH_UI.Effect.
	/// </summary>
	private int tabIndex;
	/// <summary>
	/// Working copies edited by the page; ConstInstance changes only on Accept.
	/// </summary>
	private Game_Control controlMode;
	private int sensitivity;
	private int shakeLevel;
	private float soundVolume;
	private float musicVolume;
	private Effect_Level effectLevel;
	protected XperiaPlayInput xplayInput;
	protected XperiaPlayUI xplayUI;

	public virtual void Awake()
	{
		optionButtons = CustomButton.makeButtons(optionButtonTextures);
		page1Buttons = CustomButton.makeButtons(page1ButtonTextures);
		page2Buttons = CustomButton.makeButtons(page2ButtonTextures);
		sensitivityButton = new CustomButton(sensitivityBar);
		soundButton = new CustomButton(soundBar);
		musicButton = new CustomButton(musicBar);
		xplayInput = ConstInstance.GetXPlayInputObject();
		xplayUI = ConstInstance.GetXPlayUIObject();
	}

	public virtual void setDisplayData(GameObject go, OptionMode mode)
	{
		prePageObject = go;
		optionMode = mode;
	}

	public virtual void showPage(bool isShow)
	{
		// Activating the whole page turns on both tab pages, and setTab then turns off the one not
		// shown.
		gameObject.SetActiveRecursively(isShow);
		if (!isShow) return;
		// Reloaded on every show, so edits left behind by a Cancel are discarded.
		controlMode = ConstInstance.getControlMode();
		sensitivity = ConstInstance.getControlSensitivity();
		shakeLevel = ConstInstance.getShakeLevel();
		soundVolume = ConstInstance.soundVolume;
		musicVolume = ConstInstance.musicVolume;
		effectLevel = ConstInstance.getEffectLevel();
		setTab((int)GOH_UI.Control);
	}

	private void setTab(int tab)
	{
		tabIndex = tab;
		page1Object.SetActiveRecursively(tab == (int)GOH_UI.Control);
		page2Object.SetActiveRecursively(tab == (int)GOH_UI.Effect);
		refresh();
		if (xplayUI != null)
		{
			// The keypad list is rebuilt on each tab change. The two tab buttons, Cancel and
			// Accept come first, then only the shown tab's controls, each under a kind with an
			// index within that kind.
			xplayUI.Init();
			xplayUI.Add(optionButtonTextures[(int)OptionButton.Tab_Control].gameObject, (int)GOH_KIND.Page, (int)GOH_UI.Control);
			xplayUI.Add(optionButtonTextures[(int)OptionButton.Tab_Effect].gameObject, (int)GOH_KIND.Page, (int)GOH_UI.Effect);
			xplayUI.Add(optionButtonTextures[(int)OptionButton.Cancel].gameObject, (int)GOH_KIND.Quit, (int)GOH_UI.Cancel);
			xplayUI.Add(optionButtonTextures[(int)OptionButton.Accept].gameObject, (int)GOH_KIND.Quit, (int)GOH_UI.Accept);
			if (tab == (int)GOH_UI.Control)
			{
				xplayUI.Add(page1ButtonTextures[(int)Page1Button.Control_Relative].gameObject, (int)GOH_KIND.Page1Action, (int)GOH_UI.RelativePic);
				xplayUI.Add(page1ButtonTextures[(int)Page1Button.Control_Touch].gameObject, (int)GOH_KIND.Page1Action, (int)GOH_UI.TouchPic);
				xplayUI.Add(sensitivityBar.gameObject, (int)GOH_KIND.Page1Sensitivity, (int)GOH_UI.Sensitivity);
				// The shake buttons are registered with indexes 0 to 3, which updateKeypad turns
				// back into Shake_Off + index.
				for (int i = 0; i < 4; i++)
					xplayUI.Add(page1ButtonTextures[(int)Page1Button.Shake_Off + i].gameObject, (int)GOH_KIND.Page1Shake, (int)GOH_UI.ShakeOff + i);
			}
			else
			{
				xplayUI.Add(soundBar.gameObject, (int)GOH_KIND.Page2Sound, (int)GOH_UI.SoundV);
				xplayUI.Add(musicBar.gameObject, (int)GOH_KIND.Page2Music, (int)GOH_UI.MusicV);
				xplayUI.Add(page2ButtonTextures[(int)Page2Button.Effect_Normal].gameObject, (int)GOH_KIND.Page2Effect, (int)GOH_UI.EffectNormal);
				xplayUI.Add(page2ButtonTextures[(int)Page2Button.Effect_High].gameObject, (int)GOH_KIND.Page2Effect, (int)GOH_UI.EffectHigh);
			}
			xplayUI.SetObjectMaxKind();
			xplayUI.SetObjectMaxIndex((int)GOH_KIND.Page);
			// The keypad focus starts on the button of the tab being shown.
			xplayUI.SetShowEffectObject((int)GOH_KIND.Page, tab);
		}
	}

	// The chosen tab and choices rest at the clicked tint, the others at the normal one.
	private Color restColor(bool isChosen)
	{
		return isChosen ? ConstParameter.COLOR_CLICKED : ConstParameter.COLOR_NORMAL;
	}

	private void refresh()
	{
		// Only the two tab buttons have a chosen state; Cancel and Accept are not reset here.
		for (int i = 0; i < 2; i++) optionButtons[i].reset(restColor(i == tabIndex));
		if (tabIndex == (int)GOH_UI.Control)
		{
			page1Buttons[(int)Page1Button.Control_Relative].reset(restColor(controlMode == Game_Control.Relative));
			page1Buttons[(int)Page1Button.Control_Touch].reset(restColor(controlMode == Game_Control.Touch));
			// Shake button i shows as chosen when shakeLevel is i, so levels run from 0 (off) to
			// 3.
			for (int i = 0; i < 4; i++) page1Buttons[(int)Page1Button.Shake_Off + i].reset(restColor(shakeLevel == i));
			sensitivityText.text = "" + sensitivity;
		}
		else
		{
			// Any effect level other than High shows Normal as chosen.
			page2Buttons[(int)Page2Button.Effect_Normal].reset(restColor(effectLevel != Effect_Level.High));
			page2Buttons[(int)Page2Button.Effect_High].reset(restColor(effectLevel == Effect_Level.High));
			// Volumes run from 0 to 1 and are shown as a percentage: 0.7 gives 70%.
			soundText.text = Mathf.RoundToInt(soundVolume * 100) + "%";
			musicText.text = Mathf.RoundToInt(musicVolume * 100) + "%";
		}
	}

	public virtual void PlaySound(int idx)
	{
		// The page plays no sound itself. It asks its opener, passing 0 for a click and 1 for a
		// cancel.
		if (prePageObject != null) prePageObject.SendMessage("PlaySound", idx, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Update()
	{
		// Back cancels the same way as the Cancel button and ends this frame's handling.
		if (Utility.onBack_check())
		{
			OnButtonCancel();
			return;
		}
		if (xplayUI != null) updateKeypad();
		for (int i = 0; i < optionButtons.Length; i++)
		{
			// The tab buttons rest at the same chosen or normal tint that refresh sets, so the
			// focus check restores the right tint.
			Color rest = i < 2 ? restColor(i == tabIndex) : ConstParameter.COLOR_NORMAL;
			if (Utility.onButtonFocused_check(optionButtons[i], rest, ConstParameter.COLOR_FOCUSED)
				&& Utility.onButtonClicked_check(optionButtons[i], ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
			{
				OnOptionButton(i);
				// At most one button acts per frame. A tab change also swaps the button set that
				// the next loop reads.
				return;
			}
		}
		CustomButton[] buttons = tabIndex == (int)GOH_UI.Control ? page1Buttons : page2Buttons;
		for (int i = 0; i < buttons.Length; i++)
		{
			if (Utility.onButtonFocused_check(buttons[i], ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED)
				&& Utility.onButtonClicked_check(buttons[i], ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
			{
				if (tabIndex == (int)GOH_UI.Control) OnPage1Button(i);
				else OnPage2Button(i);
				return;
			}
		}
		// Bars are checked only when no button acted this frame.
		if (tabIndex == (int)GOH_UI.Control) checkBar(sensitivityButton, GOH_KIND.Page1Sensitivity);
		else
		{
			checkBar(soundButton, GOH_KIND.Page2Sound);
			checkBar(musicButton, GOH_KIND.Page2Music);
		}
	}

	private void checkBar(CustomButton bar, GOH_KIND kind)
	{
		if (!Utility.onButtonFocused_check(bar, ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED)) return;
		if (!Utility.onButtonClicked_check(bar, ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED)) return;
		Rect r = bar.guiTexture.GetScreenRect();
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (!r.Contains(Input.GetTouch(i).position)) continue;
			// The touch's x across the bar becomes a rate from 0 to 1: a bar at x 100 that is 200
			// wide, touched at x 150, gives 0.25.
			setBarValue(kind, Mathf.Clamp01((Input.GetTouch(i).position.x - r.x) / r.width));
			PlaySound(0);
			return;
		}
	}

	private void setBarValue(GOH_KIND kind, float rate)
	{
		// Sensitivity runs from 1 to 10 and volumes go in tenths. Rate 0.25 gives sensitivity 1 +
		// round(2.25) = 3, and rate 0.34 gives volume round(3.4) / 10 = 0.3.
		if (kind == GOH_KIND.Page1Sensitivity) sensitivity = 1 + Mathf.RoundToInt(rate * 9);
		else if (kind == GOH_KIND.Page2Sound) soundVolume = Mathf.Round(rate * 10) / 10f;
		else musicVolume = Mathf.Round(rate * 10) / 10f;
		refresh();
	}

	// A bar's keypad step: one sensitivity degree, or a tenth of a volume.
	private void stepBar(GOH_KIND kind, bool up)
	{
		// The step goes back through setBarValue's rounding. Sensitivity 3 stepped up gives rate
		// 3/9 and so 4; at 10 the clamp keeps it at 10.
		if (kind == GOH_KIND.Page1Sensitivity) setBarValue(kind, Mathf.Clamp01((sensitivity - 1 + (up ? 1 : -1)) / 9f));
		else if (kind == GOH_KIND.Page2Sound) setBarValue(kind, Mathf.Clamp01(soundVolume + (up ? 0.1f : -0.1f)));
		else setBarValue(kind, Mathf.Clamp01(musicVolume + (up ? 0.1f : -0.1f)));
	}

	private void updateKeypad()
	{
		// With no input object, the keyboard is treated as present.
		bool keyboard = xplayInput != null ? xplayInput.GetKeyboardState() : true;
		xplayUI.ShowEffect(keyboard);
		GOH_KIND kind = (GOH_KIND)xplayUI.Kind;
		// On a bar, the left and right keys change its value instead of moving the focus.
		bool isBar = kind == GOH_KIND.Page1Sensitivity || kind == GOH_KIND.Page2Sound || kind == GOH_KIND.Page2Music;
		if (Utility.onXBtn_check())
		{
			// The X button turns the focused kind and index back into a button index. This relies
			// on each kind's entries having been added in the same order as the button enums.
			if (kind == GOH_KIND.Page) OnOptionButton(xplayUI.Index);
			else if (kind == GOH_KIND.Quit) OnOptionButton((int)OptionButton.Cancel + xplayUI.Index);
			else if (kind == GOH_KIND.Page1Action) OnPage1Button((int)Page1Button.Control_Relative + xplayUI.Index);
			else if (kind == GOH_KIND.Page1Shake) OnPage1Button((int)Page1Button.Shake_Off + xplayUI.Index);
			else if (kind == GOH_KIND.Page2Effect) OnPage2Button(xplayUI.Index);
		}
		else if (Utility.onUpArrow_check())
		{
			PlaySound(0);
			xplayUI.NextKindShowEffectObject(false);
		}
		else if (Utility.onDownArrow_check())
		{
			PlaySound(0);
			xplayUI.NextKindShowEffectObject(true);
		}
		else if (Utility.onLeftArrow_check())
		{
			PlaySound(0);
			if (isBar) stepBar(kind, false);
			else xplayUI.NextIndexShowEffectObject(false);
		}
		else if (Utility.onRightArrow_check())
		{
			PlaySound(0);
			if (isBar) stepBar(kind, true);
			else xplayUI.NextIndexShowEffectObject(true);
		}
	}

	public virtual void OnOptionButton(int idx)
	{
		if (idx == (int)OptionButton.Tab_Control || idx == (int)OptionButton.Tab_Effect)
		{
			PlaySound(0);
			setTab(idx);
		}
		else if (idx == (int)OptionButton.Cancel) OnButtonCancel();
		else OnButtonAccept();
	}

	public virtual void OnPage1Button(int idx)
	{
		PlaySound(0);
		if (idx == (int)Page1Button.Control_Relative) controlMode = Game_Control.Relative;
		else if (idx == (int)Page1Button.Control_Touch) controlMode = Game_Control.Touch;
		else shakeLevel = idx - (int)Page1Button.Shake_Off;
		refresh();
	}

	public virtual void OnPage2Button(int idx)
	{
		PlaySound(0);
		// Any button other than Effect_High chooses Normal.
		effectLevel = idx == (int)Page2Button.Effect_High ? Effect_Level.High : Effect_Level.Normal;
		refresh();
	}

	public virtual void OnButtonAccept()
	{
		PlaySound(0);
		ConstInstance.controlMode = controlMode;
		ConstInstance.controlSensitivity = sensitivity;
		ConstInstance.shakeLevel = shakeLevel;
		ConstInstance.soundVolume = soundVolume;
		ConstInstance.musicVolume = musicVolume;
		ConstInstance.effectLevel = effectLevel;
		// The new volumes take effect at once, and the settings are stored before the file is
		// written.
		AudioAmountManager.SetManagerSoundVolume(soundVolume);
		AudioAmountManager.SetManagerMusicVolume(musicVolume);
		ConstInstance.storeData(StoreDataType.GameSettings, true);
		ConstInstance.writeFile();
		closePage();
	}

	public virtual void OnButtonCancel()
	{
		// Cancel uses the second sound and leaves ConstInstance untouched.
		PlaySound(1);
		closePage();
	}

	// Back to the page that opened this one.
	private void closePage()
	{
		// The keypad list is released before the page is hidden.
		if (xplayUI != null) xplayUI.Release();
		showPage(false);
		if (prePageObject == null) return;
		// From the main page the opener is unpaused; from the game, its pause page is shown again.
		if (optionMode == OptionMode.MainPage) prePageObject.SendMessage("setPause", false);
		else prePageObject.SendMessage("showGamePause", true);
	}
}
