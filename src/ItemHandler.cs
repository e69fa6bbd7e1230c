using System;
using UnityEngine;

/// <summary>
/// A dropped item: its kind and, for cash and gold, the money it is worth. setHit gives the kind the
/// first time it is hit and DropItem.nothing after, so that an item is picked up once.
/// </summary>
[Serializable]
public class ItemHandler : MonoBehaviour
{
	public DropItem itemType;
	private int money;
	private bool isHit;

	public virtual DropItem setHit()
	{
		if (isHit) return DropItem.nothing;
		isHit = true;
		return itemType;
	}

	public virtual int GetMoney() { return money; }
	public virtual void SetMoney(int value) { money = value; }
}
