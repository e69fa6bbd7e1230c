using System;
using UnityEngine;

/// <summary>
/// Tells input over the OnGUI menus from input over the world: a menu reports its screen rects (GUI
/// coordinates) in each OnGUI pass, and onGUIFlag is true while the pointer is over one of them.
/// </summary>
[Serializable]
public class KeyEvent
{
	public static bool onGUIFlag;

	public static void setOnGUIFlag(Rect[] rects)
	{
		onGUIFlag = false;
		foreach (Rect rect in rects)
			if (rect.Contains(Event.current.mousePosition)) onGUIFlag = true;
	}
}
