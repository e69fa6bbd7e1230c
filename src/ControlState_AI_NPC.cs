/*
 * Two states numbered 0 and 1: waiting for movement, then moving the character.
 */
using System;
using UnityScript.Lang;

[Serializable]
public enum ControlState_AI_NPC : int {
	WaitingForMovement = 0,
	MovingCharacter = 1,
}
