// Stand-in for the Unity engine's legacy Animation (named clips of set lengths that play in time) and the Animator's triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Loop = 2, Default = 0 }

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
		public float time;
		public bool enabled;
		public float length => clip.length;
	}

	public class Animation : Behaviour, ITicking
	{
		public AnimationClip clip;
		[SerializeField] List<AnimationState> states = new List<AnimationState>();
		List<string> queue = new List<string>();
		bool autoPlayed;

		/* host helper, not Unity's signature: adds a clip of the given length in seconds; the first added becomes the default clip */
		public void AddClip(string name, float length, WrapMode wrap = WrapMode.Default)
		{
			var c = new AnimationClip { name = name, length = length, wrapMode = wrap };
			states.RemoveAll(s => s.name == name);
			states.Add(new AnimationState { clip = c, name = name });
			if (clip == null) clip = c;
		}
		public AnimationState this[string name] => states.Find(s => s.name == name);
		public bool isPlaying => states.Exists(s => s.enabled);
		public bool IsPlaying(string name) => this[name]?.enabled == true;

		public bool Play() => clip != null && Play(clip.name);
		// Stops the others; a clip already playing goes on without rewinding.
		public bool Play(string animation)
		{
			AnimationState st = this[animation];
			if (st == null) return false;
			foreach (AnimationState s in states) if (s != st) { s.enabled = false; s.time = 0; }
			st.enabled = true;
			return true;
		}
		public AnimationState PlayQueued(string animation)
		{
			if (!isPlaying) Play(animation);
			else queue.Add(animation);
			return this[animation];
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } queue.Clear(); }

		void ITicking.Tick()
		{
			if (!autoPlayed) { autoPlayed = true; if (!isPlaying) Play(); }
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime;
				if (s.time < s.length) continue;
				if (s.clip.wrapMode == WrapMode.Loop) s.time %= Mathf.Max(s.length, 1e-4f);
				else { s.enabled = false; s.time = 0; }
			}
			if (!isPlaying && queue.Count > 0) { Play(queue[0]); queue.RemoveAt(0); }
		}
	}

	public class Animator : Behaviour
	{
		/* host record, not Unity: hashes of the triggers set, in order */
		public readonly List<int> firedTriggers = new List<int>();
		public static int StringToHash(string name) { int h = 0; foreach (char c in name) h = h * 31 + c; return h; }
		public void SetTrigger(int id) => firedTriggers.Add(id);
	}
}
