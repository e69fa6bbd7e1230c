using System;
using UnityEngine;

/// <summary>
/// The screen masks of a level: the hurt flash that animate() starts when the player is hit (it fades
/// out over hurtTime), and the black mask behind the end-of-level banner, set by SetBlackMask.
/// </summary>
[Serializable]
public class AnimatedCameraMask : MonoBehaviour
{
	public GUITexture hurtMask;
	public GUITexture blackMask;
	public float hurtTime = 0.5f;

	private static AnimatedCameraMask instance;
	private float hurtTimeCnt;

	public virtual void Awake()
	{
		instance = this;
		hurtMask.enabled = false;
		blackMask.enabled = false;
	}

	public static void animate()
	{
		if (instance == null) return;
		instance.hurtTimeCnt = instance.hurtTime;
		instance.hurtMask.enabled = true;
	}

	public static void SetBlackMask(bool isShow)
	{
		if (instance != null) instance.blackMask.enabled = isShow;
	}

	public virtual void Update()
	{
		if (hurtTimeCnt <= 0) return;
		hurtTimeCnt -= Time.deltaTime;
		Color color = hurtMask.color;
		color.a = 0.5f * Mathf.Max(0, hurtTimeCnt) / hurtTime;
		hurtMask.color = color;
		if (hurtTimeCnt <= 0) hurtMask.enabled = false;
	}
}
