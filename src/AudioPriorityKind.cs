/*
 * Audio priority levels; the values skip 1 and 2, and MAX is 5.
 */
using System;
using UnityScript.Lang;

[Serializable]
public enum AudioPriorityKind : int {
	NORMAL = 0,
	BOOM = 3,
	FIRE = 4,
	MAX = 5,
}
