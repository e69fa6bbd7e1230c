using System;
using UnityEngine;

/// <summary>
/// The game's global state: the build's settings, the level and store tables, the player, the options
/// and the save file.
/// </summary>
[Serializable]
public class ConstInstance
{
	//############# Build settings.
	public static Local buildLocal = Local.en_US;
	public static OperatorChannel operatorChannel = OperatorChannel.AndroidMarket;

	//############# Run state.
	public static bool isPlaytomicInit;
	public static bool isFadeLoadingLevel;
}
