using System;
using UnityEngine;

/// <summary>
/// The result page at the end of the mini game, a GameResultHandler of its own results and buttons.
/// updateResults shows the game's results (the title from SmallGameControl.gameResultText, then
/// PlayerInfo.getResult's hits, kills, shots) and keeps, once, what the game changed: the ammunition
/// left, and the best shoot-down count of the chapter (ConstInstance.SubLevelData's stars slot), which
/// checkUnlockPopUp tells when it is a new record. Then it saves. The buttons (SGRH_KIND):
/// FunctionButton TryAgain plays the mini game again, Store opens the store scene (whose Play comes
/// back to the mini game); SystemButton Quit goes to the level select. The mini game has no next level
/// and no in-game store, so Play and BuyBullet are not on its page.
/// </summary>
[Serializable]
public class SmallGameResultHandler : GameResultHandler
{
	// The entries of PlayerInfo.getResult shown, and their names.
	private int[] resultIndex = { 1, 2, 4 };
	private string[] resultNames = { "Hits", "Shoot down", "Shots" };

	public override void updateResults(int[] result, bool isDead)
	{
		if (isUpdated)
			return;
		isUpdated = true;
		titleText.text = (gameControl as SmallGameControl).gameResultText[(int)(isDead ? SmallGameControl.GAME_RESULT.LEVEL_FAIL : SmallGameControl.GAME_RESULT.LEVEL_CLEAR)];
		for (int i = 0; i < resultTexts.Length; i++)
			resultTexts[i].text = resultNames[i] + ": " + result[resultIndex[i]];

		ConstInstance.getPlayerInfo().updateEquipmentInfo();
		int mode = (int)ConstInstance.gameMode;
		int[] level = ConstInstance.SubLevelData[mode][ConstInstance.mainLevelSelectIndex[mode]][ConstInstance.subLevelSelectIndex];
		if (result[2] > level[1])
		{
			level[1] = result[2];
			unlockMessage = "New record: " + result[2] + "!";
		}
		ConstInstance.storeData(StoreDataType.LevleStatus, true);
		ConstInstance.storeData(StoreDataType.Equipments, true);
		ConstInstance.writeFile();
	}

	// A button touched, or pressed with the keypad's X, by its kind (SGRH_KIND) and index (SGRH_UI).
	public override void OnButton(int kind, int i)
	{
		if (kind == (int)SGRH_KIND.SystemButton) OnButtonQuit();
		else if (i == (int)SGRH_UI.TryAgain) OnButtonTryAgain();
		else OnButtonStore();
	}
}
