using System;
using UnityEngine;

/// <summary>
/// One wave of a troop point (TroopsFPoint.TroopsData): the time within which its objects are
/// launched (TimeOut, seconds), the push each is given (ForcePower, a velocity change by default),
/// the prefabs launched (ObjectIdx, indices into AllGameObject; -1 launches nothing) and Resistance,
/// which DataIn and DataOut carry.
/// </summary>
[Serializable]
public class TroopsFStruct
{
	public float TimeOut;
	public float Resistance;
	public Vector3 ForcePower;
	public int[] ObjectIdx = new int[0];
}
