using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Caps how many effect objects (hit effects and particles) live at once: Add keeps a new one and
/// removes the oldest beyond maxAmounts; Init sets the cap for the effect level and removes what it
/// held. A pool is made on first use, one a level. BombEffectAmountManager and ShellAmountManager are
/// the pools of the blasts and of the shells.
/// </summary>
[Serializable]
public class EffectAmountManager : MonoBehaviour
{
	private static EffectAmountManager instance;

	public int maxAmounts = 5;
	public Array objectArray = new Array();

	public static void Init(int maxamount)
	{
		instance = Setup(instance, typeof(EffectAmountManager), maxamount);
	}

	public static void Add(GameObject go)
	{
		instance = Keep(instance, typeof(EffectAmountManager), go);
	}

	protected static EffectAmountManager Setup(EffectAmountManager pool, Type type, int maxamount)
	{
		if (pool == null)
			pool = (EffectAmountManager)new GameObject(type.Name).AddComponent(type);
		else
			pool.Clear();
		pool.maxAmounts = maxamount;
		return pool;
	}

	protected static EffectAmountManager Keep(EffectAmountManager pool, Type type, GameObject go)
	{
		if (pool == null)
			pool = Setup(null, type, 5);
		if (go == null)
			return pool;
		// Effects that removed themselves leave the list first.
		for (int i = pool.objectArray.length - 1; i >= 0; i--)
			if ((GameObject)pool.objectArray[i] == null)
				pool.objectArray.RemoveAt(i);
		while (pool.objectArray.length >= pool.maxAmounts && pool.objectArray.length > 0)
			Destroy((GameObject)pool.objectArray.Shift());
		pool.objectArray.Add(go);
		return pool;
	}

	public virtual void Clear()
	{
		foreach (object go in objectArray)
			if ((GameObject)go != null)
				Destroy((GameObject)go);
		objectArray.Clear();
	}
}
