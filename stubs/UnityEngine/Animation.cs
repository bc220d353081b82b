// Stand-in for the Unity engine's legacy Animation (named clips of set lengths that play in time) and the Animator's parameters.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	[Serializable]
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time, speed = 1, weight;
		public bool enabled;
		public WrapMode wrapMode;
		public float length => clip.length;
		public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
	}

	public class Animation : Behaviour, ITicking, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		[SerializeField] List<AnimationState> states = new List<AnimationState>();
		List<string> queue = new List<string>();
		bool autoPlayed;

		/* host helper, not Unity's signature: adds a clip of the given length in seconds; the first added becomes the default clip */
		public void AddClip(string name, float length, WrapMode wrap = WrapMode.Default)
		{
			var c = new AnimationClip { name = name, length = length, wrapMode = wrap };
			AddClip(c, name);
			if (clip == null) clip = c;
		}
		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode });
		}
		public AnimationClip GetClip(string name) => this[name]?.clip;
		public int GetClipCount() => states.Count;
		public AnimationState this[string name] => states.Find(s => s.name == name);
		public bool isPlaying => states.Exists(s => s.enabled);
		public bool IsPlaying(string name) => this[name]?.enabled == true;
		public IEnumerator GetEnumerator() => states.GetEnumerator();

		public bool Play() => clip != null && Play(clip.name);
		public bool Play(PlayMode mode) => Play();
		// Stops the others; a clip already playing goes on without rewinding.
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState st = this[animation];
			if (st == null) return false;
			foreach (AnimationState s in states) if (s != st) { s.enabled = false; s.time = 0; }
			st.enabled = true;
			st.weight = 1;
			return true;
		}
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(animation, mode);
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
			else this.queue.Add(animation);
			return this[animation];
		}
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers) => PlayQueued(animation, queue);
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } queue.Clear(); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0; }

		void ITicking.Tick()
		{
			if (!autoPlayed) { autoPlayed = true; if (playAutomatically && !isPlaying) Play(); }
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				if (s.time < s.length) continue;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (w == WrapMode.Loop || w == WrapMode.PingPong) s.time %= Mathf.Max(s.length, 1e-4f);
				else if (w == WrapMode.ClampForever) s.time = s.length;
				else { s.enabled = false; s.time = 0; }
			}
			if (!isPlaying && queue.Count > 0) { Play(queue[0]); queue.RemoveAt(0); }
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> values = new Dictionary<int, object>();
		/* host record, not Unity: hashes of the triggers set, in order */
		public readonly List<int> firedTriggers = new List<int>();
		public float speed = 1;
		public static int StringToHash(string name) { int h = 0; foreach (char c in name) h = h * 31 + c; return h; }
		public void SetTrigger(string name) => SetTrigger(StringToHash(name));
		public void SetTrigger(int id) { values[id] = true; firedTriggers.Add(id); }
		public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
		public void ResetTrigger(int id) => values[id] = false;
		public void SetBool(string name, bool value) => values[StringToHash(name)] = value;
		public void SetBool(int id, bool value) => values[id] = value;
		public bool GetBool(string name) => GetBool(StringToHash(name));
		public bool GetBool(int id) => values.TryGetValue(id, out object v) && v is bool b && b;
		public void SetFloat(string name, float value) => values[StringToHash(name)] = value;
		public void SetFloat(int id, float value) => values[id] = value;
		public float GetFloat(string name) => GetFloat(StringToHash(name));
		public float GetFloat(int id) => values.TryGetValue(id, out object v) && v is float f ? f : 0;
		public void SetInteger(string name, int value) => values[StringToHash(name)] = value;
		public void SetInteger(int id, int value) => values[id] = value;
		public int GetInteger(string name) => GetInteger(StringToHash(name));
		public int GetInteger(int id) => values.TryGetValue(id, out object v) && v is int i ? i : 0;
	}
}
