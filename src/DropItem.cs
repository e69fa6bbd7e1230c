/*
 * Kinds of dropped item numbered from 0, with nothing as -1 for no drop.
 */
using System;
using UnityScript.Lang;

[Serializable]
public enum DropItem : int {
	nothing = -1,
	Medic = 0,
	Ammo = 1,
	Grenade = 2,
	Scope = 3,
	SlowMotion = 4,
	Cash = 5,
	Gold = 6,
}
