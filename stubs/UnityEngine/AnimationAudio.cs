// Stand-in for the engine's animation and audio (Unity is not available here): animation states per
// clip whose time advances with the frames and whose events call SendMessage when passed; audio
// sources that keep their state and play for the clip's length. Nothing moves on screen or is heard.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }
	public enum QueueMode { PlayNow = 2 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// A curve through its keys, straight between them (no tangents).
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		// Curves of a child's local position ("localPosition.x" / ".y" / ".z"), applied as the clip plays.
		internal readonly List<KeyValuePair<string[], AnimationCurve>> curves = new List<KeyValuePair<string[], AnimationCurve>>();
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add(new KeyValuePair<string[], AnimationCurve>(new string[] { relativePath, propertyName }, curve));
		}
		float m_length;
		// A clip of the given length (the host builds these; curves only move children).
		public AnimationClip(string name, float length) { this.name = name; m_length = length; }
		public float length { get { return m_length; } }
		public WrapMode wrapMode;
		public void AddEvent(AnimationEvent e) { events.Add(e); events.Sort((a, b) => a.time.CompareTo(b.time)); }
	}

	public sealed class AnimationState
	{
		internal bool queuedClone;
		internal bool justStarted;
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip == null ? 0f : clip.length; } }
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_states = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_states) if (s.name == name) return s;
				if (clip != null && clip.name == name) return AddState(clip, name);
				return null;
			}
		}

		AnimationState AddState(AnimationClip c, string name)
		{
			AnimationState s = new AnimationState();
			s.clip = c; s.name = name; s.wrapMode = c.wrapMode;
			m_states.Add(s);
			return s;
		}

		public void AddClip(AnimationClip c, string newName)
		{
			AnimationState old = null;
			foreach (AnimationState s in m_states) if (s.name == newName) old = s;
			if (old != null) m_states.Remove(old);
			AddState(c, newName);
		}
		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }

		public bool isPlaying { get { foreach (AnimationState s in m_states) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name)
		{
			foreach (AnimationState s in m_states) if (s.enabled && (s.name == name || (s.queuedClone && s.clip != null && s.clip.name == name))) return true;
			return false;
		}

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			StartState(s);
			return true;
		}

		void StartState(AnimationState s)
		{
			foreach (AnimationState o in m_states.ToArray()) if (o != s && o.enabled) StopState(o);
			if (!s.enabled) { s.enabled = true; s.justStarted = true; }
		}

		void StopState(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
			if (s.queuedClone) m_states.Remove(s);
		}

		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// The fade length is ignored and the switch is immediate, unlike Unity, which blends the
		/// two clips over that time.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }

		// A queued play runs a copy of the state, so the same clip can restart while it still plays.
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue)
		{
			AnimationState s = this[name];
			if (s == null) return null;
			AnimationState copy = s.Copy();
			copy.name = name + " - Queued Clone";
			copy.queuedClone = true;
			copy.enabled = false;
			copy.time = 0f;
			m_states.Add(copy);
			// The queued copy starts at once and stops every other state with no fade, whereas
			// Unity fades it in over fadeLength.
			StartState(copy);
			return copy;
		}

		public void Stop() { foreach (AnimationState s in m_states.ToArray()) StopState(s); }

		internal override void OnEngineActivate()
		{
			if (playAutomatically && clip != null && enabled) Play(clip.name);
		}

		WrapMode Wrap(AnimationState s)
		{
			if (s.wrapMode != WrapMode.Default) return s.wrapMode;
			if (wrapMode != WrapMode.Default) return wrapMode;
			return s.clip != null ? s.clip.wrapMode : WrapMode.Once;
		}

		internal void Step(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in m_states.ToArray())
			{
				if (!s.enabled) continue;
				float prev = s.time;
				bool first = s.justStarted;
				s.justStarted = false;
				s.time += dt * s.speed;
				ApplyCurves(s, Math.Min(s.time, s.length));
				FireEvents(s, prev, s.time, first);
				if (!s.enabled || m_destroyed || s.length <= 0f) continue;
				WrapMode w = Wrap(s);
				if (s.time < s.length) continue;
				if (w == WrapMode.Loop) s.time -= s.length;
				else StopState(s);
			}
		}

		void ApplyCurves(AnimationState s, float t)
		{
			if (s.clip == null) return;
			foreach (KeyValuePair<string[], AnimationCurve> c in s.clip.curves)
			{
				Transform target = c.Key[0] == "" ? transform : transform.Find(c.Key[0]);
				if (target == null) continue;
				Vector3 p = target.localPosition;
				int axis = c.Key[1].EndsWith(".x") ? 0 : c.Key[1].EndsWith(".y") ? 1 : 2;
				p[axis] = c.Value.Evaluate(t);
				target.localPosition = p;
			}
		}

		void FireEvents(AnimationState s, float from, float to, bool first)
		{
			if (s.clip == null) return;
			foreach (AnimationEvent e in s.clip.events.ToArray())
			{
				if ((e.time > from && e.time <= to) || (first && e.time == from))
				{
					if (m_destroyed || gameObject.m_destroyed) return;
					EngineHost.SendMessage(gameObject, e.functionName, null);
				}
			}
		}

		internal override Component CloneComponent(Dictionary<object, object> map)
		{
			Animation a = (Animation)base.CloneComponent(map);
			a.m_states = new List<AnimationState>();
			foreach (AnimationState s in m_states) if (!s.queuedClone) { AnimationState c = s.Copy(); c.enabled = false; c.time = 0f; a.m_states.Add(c); }
			return a;
		}
	}

	public sealed class AudioClip : Object
	{
		// A silent placeholder of one second.
		internal AudioClip(string path) { name = path; }
		public float length { get { return 1f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop, bypassEffects;
		public bool playOnAwake = true;
		public int priority = 128;
		public float time;
		bool m_playing;
		List<float> m_oneShots = new List<float>();
		// The last clip started on this source and how many times a clip was started (for tests).
		public AudioClip lastPlayed { get; private set; }
		public int playCount { get; private set; }

		public bool isPlaying { get { return m_playing || m_oneShots.Count > 0; } }

		public void Play()
		{
			if (clip == null) return;
			m_playing = true; time = 0f; lastPlayed = clip; playCount++;
		}
		/// <summary>
		/// The delay is ignored and the clip starts at once, unlike Unity, which starts it after
		/// that delay.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { m_playing = false; time = 0f; m_oneShots.Clear(); }
		public void Pause() { m_playing = false; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			if (c == null) return;
			m_oneShots.Add(c.length); lastPlayed = c; playCount++;
		}

		internal override void OnEngineActivate() { if (playOnAwake && clip != null && enabled) Play(); }

		internal void Step(float dt)
		{
			for (int i = m_oneShots.Count - 1; i >= 0; i--)
			{
				m_oneShots[i] -= dt;
				if (m_oneShots[i] <= 0f) m_oneShots.RemoveAt(i);
			}
			if (!m_playing || clip == null) return;
			time += dt * Math.Abs(pitch);
			if (time < clip.length) return;
			if (loop) time -= clip.length;
			else { m_playing = false; time = 0f; }
		}

		internal override Component CloneComponent(Dictionary<object, object> map)
		{
			AudioSource a = (AudioSource)base.CloneComponent(map);
			a.m_oneShots = new List<float>();
			a.m_playing = false;
			return a;
		}
	}

	public class AudioListener : Behaviour
	{
		/// <summary>
		/// Setting pause here has no effect, because the sources keep stepping; in Unity it pauses
		/// all audio.
		/// </summary>
		public static bool pause;
	}
}
