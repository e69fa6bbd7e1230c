using System;
using UnityEngine;

/// <summary>
/// The pool of the blasts (see EffectAmountManager).
/// </summary>
[Serializable]
public class BombEffectAmountManager : EffectAmountManager
{
	private static EffectAmountManager instance;

	public static new void Init(int maxamount)
	{
		instance = Setup(instance, typeof(BombEffectAmountManager), maxamount);
	}

	public static new void Add(GameObject go)
	{
		instance = Keep(instance, typeof(BombEffectAmountManager), go);
	}
}
