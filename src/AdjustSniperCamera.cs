using System;
using UnityEngine;
using Paladin.Util;

/// <summary>
/// Sizes the sniper scope's camera to the screen: width by height pixels of the 960x640 design
/// screen; InputControl then moves it under the aim.
/// </summary>
[Serializable]
public class AdjustSniperCamera : MonoBehaviour
{
	public float width = 320f;
	public float height = 320f;

	public virtual void Awake()
	{
		Rect rect = camera.pixelRect;
		float scale = ScreenParameter.getCurrentScaleX();
		camera.pixelRect = new Rect(rect.x, rect.y, width * scale, height * scale);
	}
}
