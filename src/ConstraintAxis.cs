/*
 * Picks one axis, numbered 0, 1 and 2 for X, Y and Z.
 */
using System;
using UnityScript.Lang;

[Serializable]
public enum ConstraintAxis : int {
	X = 0,
	Y = 1,
	Z = 2,
}
