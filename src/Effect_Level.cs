/*
 * Effect level from Low 0 to High 2, with Unknown as -1.
 */
using System;
using UnityScript.Lang;

[Serializable]
public enum Effect_Level : int {
	Unknown = -1,
	Low = 0,
	Normal = 1,
	High = 2,
}
