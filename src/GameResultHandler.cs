using System;
using UnityEngine;

/// <summary>
/// The result page at the end of a level.
/// </summary>
[Serializable]
public class GameResultHandler : MonoBehaviour
{
	// True while the rating prompt is to be offered from this page.
	public bool isShowRatingPop;

	public virtual void PlaySound(int idx)
	{
		AudioDynamicObject sound = GetComponent("AudioDynamicObject") as AudioDynamicObject;
		if (sound != null) sound.PlaySound(idx);
	}

	public virtual void showGameResult(bool isShow, bool isReturn)
	{
		gameObject.SetActiveRecursively(isShow);
	}
}
