using System;
using UnityEngine;

/// <summary>
/// A page's or an object's sounds: PlaySound plays one of its clips at the sound volume of the options,
/// on an AudioSource of its object that it adds the first time.
/// </summary>
[Serializable]
public class AudioDynamicObject : MonoBehaviour
{
	public AudioClip[] Clips = new AudioClip[0];
	public float Volume = 1f;
	public int Priority = 128;

	public virtual AudioSource PlaySound(int idx)
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.priority = Priority;
		}
		PlaySound(source, idx);
		return source;
	}

	public virtual void PlaySound(AudioSource source, int idx)
	{
		if (source == null || idx < 0 || idx >= Clips.Length) return;
		source.volume = Volume * AudioAmountManager.GetManagerSoundVolume();
		source.PlayOneShot(Clips[idx]);
	}

	public virtual void PlaySound()
	{
		PlaySound(0);
	}
}
