using System;
using UnityEngine;

/// <summary>
/// Plays a sprite sheet of uvAnimationTileX by uvAnimationTileY frames on the object's material by
/// moving the texture's offset: animateOnce runs through the frames once in the given time (the reload
/// circle) and stops on the last one.
/// </summary>
[Serializable]
public class AnimatedTextureUV : MonoBehaviour
{
	public int uvAnimationTileX = 4;
	public int uvAnimationTileY = 4;

	private float playTime;
	private float passTime;
	private bool isPlaying;

	public virtual void animateOnce(float seconds)
	{
		playTime = seconds;
		passTime = 0;
		isPlaying = true;
		setFrame(0);
	}

	public virtual void Update()
	{
		if (!isPlaying)
			return;
		passTime += Time.deltaTime;
		int frames = uvAnimationTileX * uvAnimationTileY;
		int frame = (playTime > 0) ? (int)(passTime / playTime * frames) : frames;
		if (frame >= frames)
		{
			frame = frames - 1;
			isPlaying = false;
		}
		setFrame(frame);
	}

	protected virtual void setFrame(int frame)
	{
		if (renderer == null)
			return;
		Vector2 size = new Vector2(1f / uvAnimationTileX, 1f / uvAnimationTileY);
		renderer.material.SetTextureScale("_MainTex", size);
		renderer.material.SetTextureOffset("_MainTex", new Vector2((frame % uvAnimationTileX) * size.x, 1f - size.y - (frame / uvAnimationTileX) * size.y));
	}
}
