using System;
using UnityEngine;

/// <summary>
/// Holds a scene's music tracks and plays one through AudioAmountManager, which keeps the music
/// across scene loads and applies the music volume.
/// </summary>
[Serializable]
public class MusicObject : MonoBehaviour
{
	public AudioClip[] musicClips = new AudioClip[0];
	public float volume = 1f;
	public int priority = 0;

	public virtual void PlayMusic(int idx)
	{
		if (idx < 0 || idx >= musicClips.Length) return;
		AudioAmountManager.AddMusic(musicClips[idx], AudioPriorityKind.NORMAL, false, true, priority, volume);
	}
}
