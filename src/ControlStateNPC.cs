/*
 * Touch-control states, numbered 0 to 6, for moving a character and handling the camera.
 */
using System;
using UnityScript.Lang;

[Serializable]
public enum ControlStateNPC : int {
	WaitingForFirstTouch = 0,
	WaitingForSecondTouch = 1,
	MovingCharacter = 2,
	WaitingForMovement = 3,
	ZoomingCamera = 4,
	RotatingCamera = 5,
	WaitingForNoFingers = 6,
}
