// Stand-in for the Unity engine's coroutine scheduler, yield instructions and MonoBehaviour.Invoke timers.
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

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}
	public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> p; public WaitUntil(Func<bool> predicate) { p = predicate; } public override bool keepWaiting => !p(); }
	public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> p; public WaitWhile(Func<bool> predicate) { p = predicate; } public override bool keepWaiting => p(); }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; private set; }
		public float progress => isDone ? 1 : 0;
		public bool allowSceneActivation = true;
		public event Action<AsyncOperation> completed;
		internal void Done() { isDone = true; completed?.Invoke(this); }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal double until;
		internal bool done;
	}

	internal sealed class Invocation
	{
		internal MonoBehaviour owner;
		internal string name;
		internal double at;
		internal float repeat;
	}

	internal enum Phase { Fixed, Normal, EndOfFrame }

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> all = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (!mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = mb, name = name, root = routine };
			c.stack.Push(routine);
			all.Add(c);
			Advance(c);
			return c;
		}

		// Runs the coroutine (and the nested enumerators it yields) up to its next wait.
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more = top.MoveNext();
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) Stop(c);
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator e) { c.stack.Push(e); continue; }
				c.wait = y;
				c.frame = Time.frameCount;
				c.until = y is WaitForSeconds w ? Time.now + w.seconds : y is WaitForSecondsRealtime r ? Time.real + r.waitTime : 0;
				return;
			}
		}

		static bool Ready(Coroutine c, Phase phase)
		{
			object w = c.wait;
			if (phase == Phase.Fixed) return w is WaitForFixedUpdate;
			if (phase == Phase.EndOfFrame) return w is WaitForEndOfFrame;
			if (w is WaitForFixedUpdate || w is WaitForEndOfFrame || Time.frameCount <= c.frame) return false;
			return w is WaitForSeconds ? Time.now + 1e-5 >= c.until
				: w is WaitForSecondsRealtime ? Time.real + 1e-5 >= c.until
				: w is Coroutine h ? h.done
				: w is AsyncOperation op ? op.isDone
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

		internal static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.at > Time.now + 1e-5 || !invokes.Contains(i)) continue;
				if (i.repeat > 0) i.at += i.repeat;
				else invokes.Remove(i);
				MethodInfoCall(i);
			}
		}

		static void MethodInfoCall(Invocation i)
		{
			var m = Engine.FindMethod(i.owner.GetType(), i.name, false);
			if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
			else Engine.Call(m, i.owner, null);
		}
	}
}
