using System;
using UnityEngine;

/// <summary>
/// The player's sounds: Clips are the weapons' (fire and reload of slot A, then B, then the grenade),
/// OtherClips the others (OTHER_SOUND_LIST: button, back, buy bullet, error...). They play on the
/// given source at the sound volume of the options.
/// </summary>
[Serializable]
public class AudioObjectResource : MonoBehaviour
{
	public AudioClip[] Clips = new AudioClip[0];
	public AudioClip[] OtherClips = new AudioClip[0];
	public int Priority = 128;
	public float Volume = 1f;

	public virtual void PlaySound(AudioSource source, int idx)
	{
		play(source, Clips, idx);
	}

	public virtual void PlayOtherSound(AudioSource source, int idx)
	{
		play(source, OtherClips, idx);
	}

	protected virtual void play(AudioSource source, AudioClip[] clips, int idx)
	{
		if (source == null || idx < 0 || idx >= clips.Length)
			return;
		source.clip = clips[idx];
		source.volume = Volume * AudioAmountManager.GetManagerSoundVolume();
		source.Play();
	}
}
