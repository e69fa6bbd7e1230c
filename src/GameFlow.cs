/*
 * Declares camera zoom and rotate touch states plus more button-kind, menu and sound indexes, all
 * numbered from zero.
 */
using UnityEngine;
public enum ZoomControlState
{
	WaitingForFirstTouch,
	WaitingForSecondTouch,
	WaitingForMovement,
	ZoomingCamera,
	RotatingCamera,
	WaitingForNoFingers
}
public enum GSH_KIND
{
	FunctionButton, 
	SystemButton
}
public enum GRH_KIND
{
	FunctionButton, 
	SystemButton
}
public enum GLS_KIND
{
	GameMode, 
	MainLevel, 
	SubLevel, 
	Return, 
}
public enum MMH_UI
{
	RemoveAD, 
	GameCenter, 
	OpenFeint, 
	HelpPage, 
	Quit, 
	MoreCash,
	MoreGame,
	Link,
	Option,
	Play
}
/// <summary>
/// Error is 1 and Back is 3 here, the reverse of OTHER_SOUND_LIST.
/// </summary>
public enum PSM_SOUND_LIST
{
	Button, 
	Error, 
	BuyBullet, 
	Back, 
	Buy, 
	Armor, 
	Max
}
public enum SM_SOUND_LIST
{
	Button, 
	Error, 
	BuyBullet, 
	Back, 
	Buy, 
	Armor, 
	Max
}
