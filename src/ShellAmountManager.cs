using System;
using UnityEngine;

/// <summary>
/// The pool of the spent shells (see EffectAmountManager).
/// </summary>
[Serializable]
public class ShellAmountManager : EffectAmountManager
{
	private static EffectAmountManager instance;

	public static new void Init(int maxamount)
	{
		instance = Setup(instance, typeof(ShellAmountManager), maxamount);
	}

	public static new void Add(GameObject go)
	{
		instance = Keep(instance, typeof(ShellAmountManager), go);
	}
}
