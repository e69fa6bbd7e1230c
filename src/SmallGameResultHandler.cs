using System;
using UnityEngine;
using Paladin.GUI;
using Paladin.Util;

/// <summary>
/// The result page at the end of the mini game. updateResults shows the game's results (the title
/// from SmallGameControl.gameResultText, then PlayerInfo.getResult's hits, kills, shots) and keeps,
/// once, what the game changed: the ammunition left, and the best shoot-down count of the chapter
/// (ConstInstance.SubLevelData's stars slot); checkUnlockPopUp tells a new record. Then it saves.
/// The buttons (SGRH_KIND): FunctionButton TryAgain plays the mini game again, Store opens the store
/// scene (whose Play comes back to the mini game); SystemButton Quit goes to the level select. The
/// mini game has no next level and no in-game store, so Play and BuyBullet are not on its page.
/// </summary>
[Serializable]
public class SmallGameResultHandler : MonoBehaviour
{
	public GUIText titleText;
	public GUIText[] resultTexts = new GUIText[3];
	public GUITexture[] functionTextures = new GUITexture[2];
	public GUITexture[] systemTextures = new GUITexture[1];
	public GUIText unlockText;
	public GameObject mainObject;

	// The entries of PlayerInfo.getResult shown, and their names.
	private int[] resultIndex = { 1, 2, 4 };
	private string[] resultNames = { "Hits", "Shoot down", "Shots" };
	private CustomButton[] functionButtons;
	private CustomButton[] systemButtons;
	private SmallGameControl gameControl;
	private object adViewer;
	private bool isUpdated;
	private int newRecord = -1;
	protected XperiaPlayInput xplayInput;
	protected XperiaPlayUI xplayUI;

	public virtual void Awake()
	{
		gameControl = mainObject.GetComponent(typeof(SmallGameControl)) as SmallGameControl;
		functionButtons = new CustomButton[functionTextures.Length];
		for (int i = 0; i < functionTextures.Length; i++)
			functionButtons[i] = new CustomButton(functionTextures[i]);
		systemButtons = new CustomButton[systemTextures.Length];
		for (int i = 0; i < systemTextures.Length; i++)
			systemButtons[i] = new CustomButton(systemTextures[i]);
		xplayInput = ConstInstance.GetXPlayInputObject();
		xplayUI = ConstInstance.GetXPlayUIObject();
	}

	public virtual void PlaySound(int idx)
	{
		AudioDynamicObject sound = GetComponent("AudioDynamicObject") as AudioDynamicObject;
		if (sound != null) sound.PlaySound(idx);
	}

	public virtual void showGameResult(bool isShow)
	{
		gameObject.SetActiveRecursively(isShow);
		if (isShow)
			unlockText.enabled = false;
		if (isShow && xplayUI != null)
		{
			// The keypad's grid (SGRH_KIND): the function buttons' row, then the system buttons'.
			xplayUI.Init();
			for (int i = 0; i < functionTextures.Length; i++) xplayUI.Add(functionTextures[i].gameObject, (int)SGRH_KIND.FunctionButton, i);
			for (int i = 0; i < systemTextures.Length; i++) xplayUI.Add(systemTextures[i].gameObject, (int)SGRH_KIND.SystemButton, i);
			xplayUI.SetObjectMaxKind();
			xplayUI.SetObjectMaxIndex(0);
			xplayUI.SetShowEffectObject(0, 0);
		}
		showAD(isShow);
	}

	public virtual void updateResults(int[] result, bool isDead)
	{
		if (isUpdated)
			return;
		isUpdated = true;
		titleText.text = gameControl.gameResultText[(int)(isDead ? SmallGameControl.GAME_RESULT.LEVEL_FAIL : SmallGameControl.GAME_RESULT.LEVEL_CLEAR)];
		for (int i = 0; i < resultTexts.Length; i++)
			resultTexts[i].text = resultNames[i] + ": " + result[resultIndex[i]];

		ConstInstance.getPlayerInfo().updateEquipmentInfo();
		int mode = (int)ConstInstance.gameMode;
		int[] level = ConstInstance.SubLevelData[mode][ConstInstance.mainLevelSelectIndex[mode]][ConstInstance.subLevelSelectIndex];
		if (result[2] > level[1])
		{
			level[1] = result[2];
			newRecord = result[2];
		}
		ConstInstance.storeData(StoreDataType.LevleStatus, true);
		ConstInstance.storeData(StoreDataType.Equipments, true);
		ConstInstance.writeFile();
	}

	// Tells a new best shoot-down count, once.
	public virtual void checkUnlockPopUp()
	{
		if (newRecord < 0)
			return;
		unlockText.text = "New record: " + newRecord + "!";
		unlockText.enabled = true;
		newRecord = -1;
	}

	public virtual void showAD(bool isShow)
	{
		if (adViewer == null)
		{
			if (ConstInstance.useAdMob)
				adViewer = new AdMobViewer((int)ConstInstance.operatorChannel, (int)ConstInstance.buildLocal, false);
			else if (ConstInstance.useAdwo)
				adViewer = new AdwoViewer((int)ConstInstance.operatorChannel, (int)ConstInstance.buildLocal, false);
			else if (ConstInstance.useUmeng)
				adViewer = new UmengViewer((int)ConstInstance.operatorChannel, (int)ConstInstance.buildLocal, false);
		}
		if (adViewer is AdMobViewer)
			(adViewer as AdMobViewer).setupAds(isShow, 81, ConstInstance.showAdMobDebug);
		else if (adViewer is AdwoViewer)
			(adViewer as AdwoViewer).setupAds(isShow, 81, ConstInstance.showAdMobDebug);
		else if (adViewer is UmengViewer)
			(adViewer as UmengViewer).setupAds(isShow, 81, ConstInstance.showAdMobDebug);
	}

	public virtual void Update()
	{
		if (Utility.onBack_check())
		{
			OnButtonQuit();
			return;
		}
		if (xplayUI != null)
		{
			xplayUI.ShowEffect(xplayInput == null || xplayInput.GetKeyboardState());
			if (Utility.onXBtn_check())
			{
				OnButton(xplayUI.Kind, xplayUI.Index);
				return;
			}
			if (Utility.onLeftArrow_check()) xplayUI.NextIndexShowEffectObject(false);
			else if (Utility.onRightArrow_check()) xplayUI.NextIndexShowEffectObject(true);
			if (Utility.onUpArrow_check()) xplayUI.NextKindShowEffectObject(false);
			else if (Utility.onDownArrow_check()) xplayUI.NextKindShowEffectObject(true);
		}
		for (int i = 0; i < functionButtons.Length; i++)
			if (Utility.onButtonFocused_check(functionButtons[i], ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED)
				&& Utility.onButtonClicked_check(functionButtons[i], ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
			{
				OnButton((int)SGRH_KIND.FunctionButton, i);
				return;
			}
		for (int i = 0; i < systemButtons.Length; i++)
			if (Utility.onButtonFocused_check(systemButtons[i], ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED)
				&& Utility.onButtonClicked_check(systemButtons[i], ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
			{
				OnButton((int)SGRH_KIND.SystemButton, i);
				return;
			}
	}

	// A button touched, or pressed with the keypad's X, by its kind (SGRH_KIND) and index (SGRH_UI).
	public virtual void OnButton(int kind, int i)
	{
		if (kind == (int)SGRH_KIND.SystemButton) OnButtonQuit();
		else if (i == (int)SGRH_UI.TryAgain) OnButtonTryAgain();
		else OnButtonStore();
	}

	public virtual void OnButtonTryAgain()
	{
		PlaySound(0);
		leave(Application.loadedLevelName);
	}

	public virtual void OnButtonStore()
	{
		PlaySound(0);
		ConstInstance.openStorefromGame = true;
		leave("StoreMenu");
	}

	public virtual void OnButtonQuit()
	{
		PlaySound(1);
		leave("GameLevelSelect");
	}

	protected virtual void leave(string scene)
	{
		if (xplayUI != null) xplayUI.Release();
		showAD(false);
		gameControl.reset();
		enabled = false;
		LevelLoadFade.FadeAndLoadLevel(scene, 0.5f);
	}
}
