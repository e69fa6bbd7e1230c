/*
 * Delays the reactivation of deactivated objects through one lazily created singleton that holds a
 * capped FIFO list of ObjectRebirth timers. Add queues an object; Update ticks the timers each
 * frame and reactivates an object once its delay has passed. If the list is full, the oldest entry
 * is reactivated early to make room. Clear and Init reactivate everything still waiting.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class ObjectRebirth
{
	public int RebirthTime;

	public GameObject GO;

	public float nowTime;

	public ObjectRebirth(GameObject go, int rebirthtime)
	{
		RebirthTime = rebirthtime;
		GO = go;
		nowTime = 0f;
	}

	/// <summary>
	/// Adds the frame time to nowTime and returns true once nowTime reaches RebirthTime; with
	/// RebirthTime 3 at 60 fps that is about 180 calls.
	/// </summary>
	public virtual bool RebirthDoing()
	{
		nowTime += Time.deltaTime;
		if (!(nowTime < RebirthTime))
		{
			GO.active = true;
			return true;
		}
		return false;
	}
}
[Serializable]
public class ObjectAmountManager : MonoBehaviour
{
	private static ObjectAmountManager instance;

	public object ClearAllObject;

	public int maxAmounts = 100;

	public UnityScript.Lang.Array objectArray;

	public int TestAmount;

	public virtual void Start()
	{
		if (instance == null)
		{
			instance = this;
			objectArray = new UnityScript.Lang.Array();
		}
	}

	public static void Init(int maxamount)
	{
		if (instance == null)
		{
			// The new component's Start sees instance already set, so it does not replace this
			// array.
			instance = (new GameObject("ObjectAmountManager").AddComponent("ObjectAmountManager") as ObjectAmountManager);
			instance.objectArray = new UnityScript.Lang.Array();
			instance.maxAmounts = maxamount;
		}
		else
		{
			Clear();
			instance.maxAmounts = maxamount;
		}
	}

	public static void Add(GameObject go, int rebirthtime)
	{
		if (instance == null)
		{
			instance = (new GameObject("ObjectAmountManager").AddComponent("ObjectAmountManager") as ObjectAmountManager);
			instance.objectArray = new UnityScript.Lang.Array();
		}
		// With maxAmounts 100, the 101st Add reactivates and drops the entry at index 0 before
		// appending.
		if (instance.objectArray.length >= instance.maxAmounts)
		{
			ObjectRebirth objectRebirth = instance.objectArray[0] as ObjectRebirth;
			if (!RuntimeServices.EqualityOperator(objectRebirth, null))
			{
				objectRebirth.GO.active = true;
			}
			instance.objectArray.RemoveAt(0);
		}
		instance.objectArray.Add(new ObjectRebirth(go, rebirthtime));
		instance.TestAmount = instance.objectArray.length;
	}

	public static void Clear()
	{
		ObjectRebirth objectRebirth = null;
		if (instance.objectArray.length > 0)
		{
			for (int i = 0; i < instance.objectArray.length; i++)
			{
				objectRebirth = (instance.objectArray[i] as ObjectRebirth);
				if (!RuntimeServices.EqualityOperator(objectRebirth, null))
				{
					objectRebirth.GO.active = true;
				}
			}
			instance.objectArray.Clear();
		}
	}

	public virtual void Update()
	{
		if (instance != null && instance.objectArray.length > 0)
		{
			ObjectRebirth objectRebirth = null;
			for (int i = 0; i < instance.objectArray.length; i++)
			{
				objectRebirth = (instance.objectArray[i] as ObjectRebirth);
				// Entries after the first one that comes due are not ticked this frame, because
				// the loop breaks after one removal; at most one object reactivates per frame.
				if (objectRebirth.RebirthDoing())
				{
					objectRebirth.GO.active = true;
					instance.objectArray.RemoveAt(i);
					instance.TestAmount = instance.objectArray.length;
					break;
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
