using System;
using UnityEngine;
using Paladin.GUI;
using Paladin.Util;

/// <summary>
/// The result page at the end of a level. updateResults shows the level's results (PlayerInfo.getResult
/// order: hurt, or the waves reached in survival, hits, kills, head shots, shots, score, money, items)
/// and keeps what the level earned, once: the money, the ammunition and armour left (which tells
/// whether the store is needed), and on a campaign clear the sub-level's stars (one for the clear,
/// one for half the shots hitting, none without a shot, one for less than half the hp lost), the
/// next sub-level (and the next chapter after the last one) unlocked; then it saves. In survival the
/// stars keep the best number of waves. The buttons (GRH_KIND): TryAgain plays the level again, Store
/// opens the store scene, BuyBullet the in-game store (whose Back comes back here); Quit goes to the
/// level select, Play (shown when there is a next level) goes on to it. SmallGameResultHandler is the
/// mini game's page.
/// </summary>
[Serializable]
public class GameResultHandler : MonoBehaviour
{
	// True while the rating prompt is to be offered from this page.
	public bool isShowRatingPop;
	public bool isShowNextLevel;

	public GUIText titleText;
	public GUIText[] resultTexts = new GUIText[8];
	public GUITexture[] functionTextures = new GUITexture[3];
	public GUITexture[] systemTextures = new GUITexture[2];
	public GUIText unlockText;
	public GameObject mainObject;
	public GameObject gameStoreObject;
	public GameObject gameRatingObject;

	private string[] resultNames = { "Hurt", "Hits", "Kills", "Head shots", "Shots", "Score", "Money", "Items" };
	protected CustomButton[] functionButtons;
	protected CustomButton[] systemButtons;
	protected GameControlBase gameControl;
	private GameStoreHandler gameStoreHandler;
	private GameRatingHandler gameRatingHandler;
	private object adViewer;
	protected bool isUpdated;
	private bool isNeedSupply;
	// What the results unlocked, told once by checkUnlockPopUp.
	protected string unlockMessage;
	protected XperiaPlayInput xplayInput;
	protected XperiaPlayUI xplayUI;

	public virtual void Awake()
	{
		gameControl = mainObject.GetComponent(typeof(GameControlBase)) as GameControlBase;
		// The mini game's page has no in-game store and no rating prompt.
		if (gameStoreObject != null)
			gameStoreHandler = gameStoreObject.GetComponent(typeof(GameStoreHandler)) as GameStoreHandler;
		if (gameRatingObject != null)
			gameRatingHandler = gameRatingObject.GetComponent(typeof(GameRatingHandler)) as GameRatingHandler;
		functionButtons = CustomButton.makeButtons(functionTextures);
		systemButtons = CustomButton.makeButtons(systemTextures);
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
		showGameResult(isShow, false);
	}

	// isReturn: hidden or shown again around a prompt over the page, whose banner and unlock message stay.
	public virtual void showGameResult(bool isShow, bool isReturn)
	{
		gameObject.SetActiveRecursively(isShow);
		if (isShow)
		{
			if (systemTextures.Length > (int)GRH_UI.Play)
				systemTextures[(int)GRH_UI.Play].enabled = isShowNextLevel;
			if (functionTextures.Length > (int)GRH_UI.BuyBullet)
				functionTextures[(int)GRH_UI.BuyBullet].color = isNeedSupply ? ConstParameter.COLOR_FOCUSED : ConstParameter.COLOR_NORMAL;
			if (!isReturn)
				unlockText.enabled = false;
			if (xplayUI != null)
			{
				// The keypad's grid (GRH_KIND): the function buttons' row, then the system buttons'.
				xplayUI.Init();
				for (int i = 0; i < functionTextures.Length; i++) xplayUI.Add(functionTextures[i].gameObject, (int)GRH_KIND.FunctionButton, i);
				for (int i = 0; i < systemTextures.Length; i++) xplayUI.Add(systemTextures[i].gameObject, (int)GRH_KIND.SystemButton, i, systemTextures[i].enabled);
				xplayUI.SetObjectMaxKind();
				xplayUI.SetObjectMaxIndex(0);
				xplayUI.SetShowEffectObject(0, 0);
			}
		}
		if (!isReturn)
			showAD(isShow);
	}

	public virtual void updateResults(int[] result, bool isDead)
	{
		if (isUpdated)
			return;
		isUpdated = true;
		PlayerInfo playerInfo = ConstInstance.getPlayerInfo();
		titleText.text = (gameControl as GameControl).gameResultText[(int)(isDead ? GameControl.GAME_RESULT.LEVEL_FAIL : GameControl.GAME_RESULT.LEVEL_CLEAR)];
		resultNames[0] = (ConstInstance.gameMode == GameMode.Survival) ? "Waves" : "Hurt";
		for (int i = 0; i < resultTexts.Length; i++)
			resultTexts[i].text = resultNames[i] + ": " + result[i];

		playerInfo.updatePlayerMoney(result[6]);
		isNeedSupply = playerInfo.updateEquipmentInfo();
		int mode = (int)ConstInstance.gameMode;
		int main = ConstInstance.mainLevelSelectIndex[mode];
		int sub = ConstInstance.subLevelSelectIndex;
		int[] level = ConstInstance.SubLevelData[mode][main][sub];
		if (ConstInstance.gameMode == GameMode.Survival)
			level[1] = Mathf.Max(level[1], result[0]);
		else if (ConstInstance.gameMode == GameMode.Campaign && !isDead)
		{
			int stars = 1 + ((result[4] > 0 && result[1] * 2 >= result[4]) ? 1 : 0) + ((result[0] * 2 < PlayerInfo.MAX_HP) ? 1 : 0);
			level[1] = Mathf.Max(level[1], stars);
			int[] next = ConstInstance.getNextLevel();
			if (next[0] != main || next[1] != sub)
			{
				if (next[0] != main && ConstInstance.MainLevelData[mode][next[0]] == 0)
				{
					ConstInstance.MainLevelData[mode][next[0]] = 1;
					unlockMessage = "Level " + (next[0] + 1) + "-" + (next[1] + 1) + " unlocked!";
				}
				if (ConstInstance.SubLevelData[mode][next[0]][next[1]][0] == 0)
				{
					ConstInstance.SubLevelData[mode][next[0]][next[1]][0] = 1;
					unlockMessage = "Level " + (next[0] + 1) + "-" + (next[1] + 1) + " unlocked!";
				}
				isShowNextLevel = true;
			}
		}
		isShowRatingPop = !isDead;
		ConstInstance.storeData(StoreDataType.StageStatus, true);
		ConstInstance.storeData(StoreDataType.LevleStatus, true);
		ConstInstance.storeData(StoreDataType.Equipments, true);
		ConstInstance.storeData(StoreDataType.PlayerInfo, true);
		ConstInstance.writeFile();
	}

	// Tells what the results unlocked, if anything.
	public virtual void checkUnlockPopUp()
	{
		if (unlockMessage == null)
			return;
		unlockText.text = unlockMessage;
		unlockText.enabled = true;
		unlockMessage = null;
	}

	// After a clear, asks once for a rating, as the links page does.
	public virtual void checkRatingPopUp()
	{
		if (isShowRatingPop && ConstInstance.hasRatingBonus == 0 && !ConstInstance.isNoRatingReward && GameWebHandler.webURL[3] != string.Empty)
		{
			gameRatingHandler.setDisplayData(gameObject, OptionMode.GamePage);
			gameRatingHandler.showPage(true);
		}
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
				OnButton((int)GRH_KIND.FunctionButton, i);
				return;
			}
		for (int i = 0; i < systemButtons.Length; i++)
			if (Utility.onButtonFocused_check(systemButtons[i], ConstParameter.COLOR_NORMAL, ConstParameter.COLOR_FOCUSED)
				&& Utility.onButtonClicked_check(systemButtons[i], ConstParameter.COLOR_FOCUSED, ConstParameter.COLOR_CLICKED))
			{
				OnButton((int)GRH_KIND.SystemButton, i);
				return;
			}
	}

	// A button touched, or pressed with the keypad's X, by its kind (GRH_KIND) and index (GRH_UI).
	public virtual void OnButton(int kind, int i)
	{
		if (kind == (int)GRH_KIND.SystemButton)
		{
			if (i == (int)GRH_UI.Quit) OnButtonQuit();
			else OnButtonPlay();
		}
		else if (i == (int)GRH_UI.TryAgain) OnButtonTryAgain();
		else if (i == (int)GRH_UI.Store) OnButtonStore();
		else OnButtonBuyBullet();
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

	public virtual void OnButtonBuyBullet()
	{
		PlaySound(0);
		showGameResult(false);
		gameStoreHandler.showGameStore(true);
	}

	public virtual void OnButtonQuit()
	{
		PlaySound(1);
		leave("GameLevelSelect");
	}

	public virtual void OnButtonPlay()
	{
		showGameResult(false);
		gameStoreHandler.OnButtonPlay();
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
