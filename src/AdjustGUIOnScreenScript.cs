using System;
using UnityEngine;
using Paladin.Util;

/// <summary>
/// Fits a GUITexture laid out for the 960x640 design screen to the real screen, and scales it about a
/// point: aligmentPivot (the point of the texture that marks its place, such as an aim's centre; the
/// texture's centre when not set) or its middle. texCenterX/texCenterY are the texture's centre on the
/// design screen. Awake reads the inset and pivot again when called after they change.
/// </summary>
[Serializable]
public class AdjustGUIOnScreenScript : MonoBehaviour
{
	public enum Scale_Alignment
	{
		PivotPosition,
		PivotPositionMiddle
	}

	public float texCenterX;
	public float texCenterY;
	public Vector2 aligmentPivot;
	private Rect originalInset;
	private Vector2 originalPivot;
	private bool isFitted;

	public virtual void Awake()
	{
		GUITexture texture = guiTexture;
		if (texture == null) return;
		Rect inset = texture.pixelInset;
		if (!isFitted)
		{
			isFitted = true;
			texCenterX = inset.x + inset.width / 2;
			texCenterY = inset.y + inset.height / 2;
			float scaleX = ScreenParameter.getCurrentScaleX(), scaleY = ScreenParameter.getCurrentScaleY();
			inset = new Rect(ScreenParameter.getCurrentOffsetX() + inset.x * scaleX, inset.y * scaleY, inset.width * scaleX, inset.height * scaleY);
			texture.pixelInset = inset;
		}
		if (aligmentPivot == Vector2.zero) aligmentPivot = new Vector2(inset.width / 2, inset.height / 2);
		originalInset = inset;
		originalPivot = aligmentPivot;
	}

	public virtual void setScale(float scale)
	{
		setScale(scale, Scale_Alignment.PivotPosition);
	}

	// Sizes the texture to scale times its fitted size, keeping the pivot (or the middle) in place.
	public virtual void setScale(float scale, Scale_Alignment alignment)
	{
		GUITexture texture = guiTexture;
		Rect inset = texture.pixelInset;
		Vector2 oldPoint, newPivot = originalPivot * scale;
		if (alignment == Scale_Alignment.PivotPositionMiddle)
			oldPoint = new Vector2(inset.x + inset.width / 2, inset.y + inset.height / 2);
		else
			oldPoint = new Vector2(inset.x + aligmentPivot.x, inset.y + aligmentPivot.y);
		float width = originalInset.width * scale, height = originalInset.height * scale;
		if (alignment == Scale_Alignment.PivotPositionMiddle)
			texture.pixelInset = new Rect(oldPoint.x - width / 2, oldPoint.y - height / 2, width, height);
		else
			texture.pixelInset = new Rect(oldPoint.x - newPivot.x, oldPoint.y - newPivot.y, width, height);
		aligmentPivot = newPivot;
	}
}
