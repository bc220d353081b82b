// Stand-in for the Unity player around the scripts (host API, not Unity): frames, scenes, assets and trigger contacts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		/* Destroys every object and clears PlayerPrefs, Resources, scenes, Time, the Random seed and pending coroutines. */
		public static void Reset()
		{
			foreach (GameObject g in Engine.objects.ToArray())
				if (!g.destroyed && g.transform.par == null)
					try { Engine.DestroyNow(g); } catch (Exception e) { Debug.LogException(e); }
			foreach (GameObject g in Engine.objects.ToArray()) Engine.Kill(g);
			Engine.objects.Clear();
			Engine.behaviours.Clear();
			Engine.tickers.Clear();
			Engine.doomed.Clear();
			Engine.scenes.Clear();
			Engine.pendingLoads.Clear();
			Engine.activeScene = "";
			Engine.deferDepth = 0;
			Engine.inFrame = false;
			Coroutines.all.Clear();
			PlayerPrefs.DeleteAll();
			Resources.assets.Clear();
			Time.Reset();
			Random.InitState(0);
		}

		/* One frame: Start, FixedUpdate steps, Update, coroutines, animations/audio, LateUpdate, end-of-frame coroutines, destruction, pending scene loads. */
		public static void Step(float dt = 1f / 30f)
		{
			Engine.inFrame = true;
			try
			{
				Time.Advance(dt);
				Engine.behaviours.RemoveAll(b => b.destroyed);
				Engine.tickers.RemoveAll(c => c.destroyed);
				for (bool any = true; any;)
				{
					any = false;
					foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
						if (mb.live && !mb.started && !mb.destroyed) { mb.started = any = true; Engine.Send(mb, "Start"); }
				}
				while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6)
				{
					Time.fixedNow += Time.fixedDeltaTime;
					Time.inFixed = true;
					try
					{
						Each("FixedUpdate");
						Coroutines.Run(Phase.Fixed);
					}
					finally { Time.inFixed = false; }
				}
				Each("Update");
				Coroutines.Run(Phase.Normal);
				foreach (Component c in Engine.tickers.ToArray())
					if (!c.destroyed && c.gameObject.activeInHierarchy && ((Behaviour)c).enabled) ((ITicking)c).Tick();
				Each("LateUpdate");
				Coroutines.Run(Phase.EndOfFrame);
				Engine.DestroyDue();
			}
			finally { Engine.inFrame = false; }
			var loads = Engine.pendingLoads.ToArray();
			Engine.pendingLoads.Clear();
			foreach (string l in loads) Engine.DoLoad(l);
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
				if (mb.live && mb.started && !mb.destroyed) Engine.Send(mb, message);
		}

		/* Steps frames of dt until that much unscaled time has passed. */
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (double end = Time.real + seconds - 1e-6; Time.real < end;) Step(dt);
		}

		/* What a scene file would hold: SceneManager.LoadScene(name) destroys the current scene's objects (not DontDestroyOnLoad ones)
		 * and runs build. Objects made inside build get Awake/OnEnable after it returns, so build may set fields after AddComponent. */
		public static void RegisterScene(string name, Action build)
		{
			Engine.scenes[name] = build;
		}

		/* What Resources.Load(path) returns; a GameObject becomes a prefab (see MakePrefab). */
		public static void RegisterResource(string path, Object asset)
		{
			if (asset is GameObject g) MakePrefab(g);
			Resources.assets[path] = asset;
		}

		/* Takes a root object out of the scene as a prefab asset: no messages, not found by Find*, kept over scene loads;
		 * Instantiate gives live copies. Call before adding components (or inside a scene builder). */
		public static GameObject MakePrefab(GameObject go)
		{
			bool before = go.activeInHierarchy;
			go.asset = true;
			Engine.HierarchyChanged(go, before);
			return go;
		}

		/* What a scene file's serialized data does for a private [SerializeField] field: sets it by name on target. */
		public static void SetField(Object target, string field, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(target, value); return; }
			}
			throw new ArgumentException(target.GetType().Name + " has no field " + field);
		}

		/* Sends OnTriggerEnter(other) to the behaviours of trigger's object (and its rigidbody's), OnTriggerEnter(trigger) to other's. */
		public static void TriggerEnter(Collider trigger, Collider other)
		{
			Contact(trigger, "OnTriggerEnter", other);
			Contact(other, "OnTriggerEnter", trigger);
		}

		public static void TriggerExit(Collider trigger, Collider other)
		{
			Contact(trigger, "OnTriggerExit", other);
			Contact(other, "OnTriggerExit", trigger);
		}

		static void Contact(Collider to, string message, Collider arg)
		{
			var targets = new List<GameObject> { to.gameObject };
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null && rb.gameObject != to.gameObject) targets.Add(rb.gameObject);
			foreach (GameObject g in targets)
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && !mb.destroyed) Engine.Send(mb, message, arg, true);
		}
	}
}
