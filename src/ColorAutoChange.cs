using System;
using UnityEngine;

/// <summary>
/// Makes a GUITexture button draw the eye: while enabled, its tint swings between two colours, one
/// swing a period. StoreMain enables it on the offer-wall button only when an offer wall is in use.
/// </summary>
[Serializable]
public class ColorAutoChange : MonoBehaviour
{
	public Color colorFrom = Paladin.Util.ConstParameter.COLOR_NORMAL;
	public Color colorTo = Paladin.Util.ConstParameter.COLOR_CLICKED;
	public float period = 1f;

	public virtual void Update()
	{
		if (guiTexture != null)
			guiTexture.color = Color.Lerp(colorFrom, colorTo, Mathf.PingPong(Time.time * 2f / period, 1f));
	}
}
