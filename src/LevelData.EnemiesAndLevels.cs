/*
 * Looks up enemy stats by a numeric ID and copies the selected level's boxed entries into a fresh
 * int array.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

public partial class LevelData : MonoBehaviour {
	public static int[][][] Enemy_Level_Data;

	public static object[][][] Level_Data;

	public static int[] getEnemyData (int enemyID){
		// ID 305 gives family 3, entry 5.
		int family = enemyID / 100;
		int index = enemyID % 100;
		return Enemy_Level_Data[family][index];
	}
	public static int[] getLevelData (){
		return getLevelData (ConstInstance.subLevelSelectIndex);
	}
	public static int[] getLevelData (int subIndex){
		// The main level chosen for the current game mode picks the row, and subIndex picks the
		// sub-level.
		Array data = (Array)Level_Data[ConstInstance.mainLevelSelectIndex[(int)ConstInstance.gameMode]][subIndex];
		int[] ret = new int[data.length];
		for (int i = 0; i < data.length; i++){
			ret[i] = RuntimeServices.UnboxInt32(data[i]);
		}
		return ret;
	}
}
