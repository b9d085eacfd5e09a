// Stand-in for the Unity engine: audio and legacy animation as state that advances with time (no sound, no skinning).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public class AudioClip : Object
	{
		internal float _length;
		public float length { get { return _length; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f, pitch = 1f;
		bool _playing, _paused;
		float _time;
		public bool isPlaying { get { return _playing && !_paused; } }
		public float time { get { return _time; } set { _time = value; } }
		public void Play() { _playing = clip != null; _paused = false; _time = 0f; }
		public void Pause() { if (_playing) _paused = true; }
		public void Stop() { _playing = _paused = false; _time = 0f; }
		// Plays for the clip's length divided by the pitch, unless looping.
		internal void Advance(float dt)
		{
			if (!_playing || _paused) return;
			if (clip == null) { Stop(); return; }
			_time += dt * pitch;
			if (_time < clip.length) return;
			if (loop && clip.length > 0) _time %= clip.length;
			else Stop();
		}
	}

	public class AnimationClip : Object
	{
		internal float _length;
		public WrapMode wrapMode;
		public float length { get { return _length; } }
	}

	public sealed class AnimationState : TrackedReference
	{
		internal Animation owner;
		public string name;
		public float time, speed = 1f, weight;
		public bool enabled;
		WrapMode _wrap;
		bool _wrapSet;
		internal AnimationClip _clip;
		public AnimationClip clip { get { return _clip; } }
		public float length { get { return _clip == null ? 0f : _clip.length; } }
		public WrapMode wrapMode
		{
			get { return _wrapSet ? _wrap : _clip != null && _clip.wrapMode != WrapMode.Default ? _clip.wrapMode : owner.wrapMode; }
			set { _wrap = value; _wrapSet = true; }
		}
		internal AnimationState Copy(Animation to) { AnimationState s = (AnimationState)MemberwiseClone(); s.owner = to; return s; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		List<AnimationState> states = new List<AnimationState>();
		bool _autoPlayed;

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { owner = this, name = newName, _clip = clip });
			if (this.clip == null) this.clip = clip;
		}
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }
		public int GetClipCount() { return states.Count; }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play()
		{
			AnimationState s = states.Find(x => x.clip == clip);
			return s != null && Play(s.name);
		}
		// Stops the other states; an already playing state is not rewound; a clip of no length ends at once.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states) if (o != s) { o.enabled = false; o.time = 0f; }
			if (s.length <= 0f) { s.enabled = false; s.time = 0f; return true; }
			s.enabled = true;
			s.weight = 1f;
			return true;
		}
		/// <summary>
		/// CrossFade switches at once, as Play does; Unity instead fades this state in and the
		/// others out over a fade length of 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }

		internal void Advance(float dt)
		{
			if (!enabled) return;
			if (!_autoPlayed) { _autoPlayed = true; if (playAutomatically && clip != null) Play(); }
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				float len = s.length;
				if (len <= 0f) { s.enabled = false; s.time = 0f; continue; }
				if (s.time < len && s.time >= 0f) continue;
				// ClampForever and PingPong keep the state enabled while its time runs on past the
				// length; unlike Unity, PingPong never plays backwards here.
				WrapMode w = s.wrapMode;
				if (w == WrapMode.Loop) s.time = ((s.time % len) + len) % len;
				else if (w == WrapMode.ClampForever || w == WrapMode.PingPong) continue;
				else { s.enabled = false; s.time = 0f; }
			}
		}
		internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
		{
			Animation a = (Animation)src;
			clip = a.clip; playAutomatically = a.playAutomatically; wrapMode = a.wrapMode;
			states = a.states.ConvertAll(s => s.Copy(this));
		}
	}
}
