/*
 * Holds integer values as public static fields on a serializable MonoBehaviour; being static, they
 * are shared by every instance and Unity's serializer does not save them.
 */
using System;
using UnityEngine;

[Serializable]
public partial class LevelData : MonoBehaviour
{
	// UNIT ARM

    public static int ENEMY_UNIT_ARMY;

	// enemy AI name.

    public static int ENEMY_AI_FORWARD;

	public static int ENEMY_AI_FORWARD_DATA_1;

    public static int ENEMY_AI_UP_DATA_1;

    public static int ENEMY_AI_ZOMBIE_DATA_1;

    public static int ENEMY_AI_FLY_DATA_1;

    public static int ENEMY_AI_PATHING_CAMERA_1;

    public static int ENEMY_AI_BOSS_DATA_M67;

	public static int ENEMY_DATA_WEIGHT;

	public static int ITEM_LARGE_TEXTURE;

    //############# モバイル固有項目.
    //取得アチーブメントID.
    public static int Archievement_ID_Killer_100;
    /// <summary>
    /// Like every field here, starts at zero until assigned.
    /// </summary>
    public static int LeaderBoard_ID_Total_Play_Time;
}
