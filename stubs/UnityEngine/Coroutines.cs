// Stand-in for the Unity engine's coroutine scheduler and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForSecondsRealtime : YieldInstruction { public float waitTime; public WaitForSecondsRealtime(float time) { waitTime = time; } }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator root;
		internal object wait;
		internal int frame;
		internal double until;
		internal bool done;
	}

	internal enum Phase { Fixed, Normal, EndOfFrame }

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> all = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (!mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = mb, name = name, root = routine };
			all.Add(c);
			Advance(c);
			return c;
		}

		// Runs the coroutine up to its next wait.
		static void Advance(Coroutine c)
		{
			bool more = c.root.MoveNext();
			if (c.done) return;
			if (!more) { Stop(c); return; }
			object y = c.root.Current;
			c.wait = y;
			c.frame = Time.frameCount;
			c.until = y is WaitForSeconds w ? Time.now + w.seconds : y is WaitForSecondsRealtime r ? Time.real + r.waitTime : 0;
		}

		static bool Ready(Coroutine c, Phase phase)
		{
			object w = c.wait;
			if (phase == Phase.Fixed) return w is WaitForFixedUpdate;
			if (phase == Phase.EndOfFrame) return w is WaitForEndOfFrame;
			if (w is WaitForFixedUpdate || w is WaitForEndOfFrame || Time.frameCount <= c.frame) return false;
			// Any other yielded value, including a Coroutine or a nested IEnumerator, resumes on
			// the next frame in this stub, unlike Unity, which waits until that coroutine has
			// finished.
			return w is WaitForSeconds ? Time.now + 1e-5 >= c.until
				: w is WaitForSecondsRealtime ? Time.real + 1e-5 >= c.until
				: true;
		}

		internal static void Run(Phase phase)
		{
			foreach (Coroutine c in all.ToArray())
				if (!c.done && Ready(c, phase)) Advance(c);
		}

		static void Stop(Coroutine c)
		{
			c.done = true;
			all.Remove(c);
		}

		internal static void StopWhere(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in all.FindAll(match)) Stop(c);
		}
	}
}
