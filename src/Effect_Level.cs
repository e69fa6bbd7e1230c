using System;
using UnityScript.Lang;

[Serializable]
public enum Effect_Level : int {
	Low = 0,
	Normal = 1,
	High = 2,
}
