// Stand-in for the Unity engine's native core: object registry, lifecycle messages, destruction, cloning and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal interface ITicking { void Tick(); }

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Component> tickers = new List<Component>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> pendingLoads = new List<string>();
		internal static string activeScene = "";
		internal static int deferDepth;
		internal static bool inFrame;
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		// Message methods: the most derived declaration with that name, any access.
		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name, withArg), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					int n = mi.GetParameters().Length;
					if (n == 0 && m == null || n == 1 && withArg) m = mi;
				}
			return methods[(type, name, withArg)] = m;
		}

		/// <summary>
		/// An exception thrown by a message method propagates out to the caller here and ends the
		/// rest of that pass, unlike Unity, which logs it and goes on with the other objects.
		/// </summary>
		internal static object Call(MethodInfo m, object target, object arg) =>
			m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);

		internal static bool Send(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, withArg);
			if (m == null) return false;
			Call(m, mb, arg);
			return true;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!rc.type.IsAbstract && go.GetComponent(rc.type) == null) AddComponent(go, rc.type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			Register(c);
			if (c is MonoBehaviour mb && go.activeInHierarchy && deferDepth == 0) Activate(mb);
			return c;
		}

		static void Register(Component c)
		{
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			if (c is ITicking) tickers.Add(c);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.awakened)
			{
				mb.awakened = true;
				Send(mb, "Awake");
			}
			if (mb.enabled && !mb.live && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.live = true;
				Send(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			Coroutines.StopWhere(c => c.owner == mb);
			if (!mb.live) return;
			mb.live = false;
			Send(mb, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.awakened || !mb.go.activeInHierarchy) return;
			if (mb.enabled && !mb.live) { mb.live = true; Send(mb, "OnEnable"); }
			else if (!mb.enabled && mb.live) { mb.live = false; Send(mb, "OnDisable"); }
		}

		internal static void HierarchyChanged(GameObject go, bool before)
		{
			if (before != go.activeInHierarchy) Propagate(go, !before);
		}

		// Runs Awake/OnEnable (on) or OnDisable (off) through a subtree whose activity in the hierarchy changed.
		static void Propagate(GameObject go, bool on, bool dying = false)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && (dying || go.activeInHierarchy == on))
				{
					if (!on) Deactivate(mb);
					else if (deferDepth == 0) Activate(mb);
				}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.go.active) Propagate(t.go, on, dying);
		}

		internal static void ActivateRoots()
		{
			foreach (GameObject g in objects.ToArray())
				if (g.transform.par == null && !g.destroyed && g.activeInHierarchy) Propagate(g, true);
		}

		internal static IEnumerable<Component> InChildren(GameObject go, bool includeInactive)
		{
			if (!includeInactive && !go.ActiveInTree) yield break;
			foreach (Component c in go.components.ToArray()) yield return c;
			foreach (Transform t in go.transform.children.ToArray())
				foreach (Component c in InChildren(t.go, includeInactive)) yield return c;
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void Destroy(Object obj)
		{
			if (obj) doomed.Add(obj);
		}

		internal static void DestroyDue()
		{
			for (int guard = 0; guard < 100 && doomed.Count > 0; guard++)
			{
				Object[] due = doomed.ToArray();
				doomed.Clear();
				foreach (Object d in due) DestroyNow(d);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject g)
			{
				if (g.activeInHierarchy) Propagate(g, false, true);
				SendDestroy(g);
				g.transform.par?.children.Remove(g.transform);
				Kill(g);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					Deactivate(mb);
					if (mb.awakened) Send(mb, "OnDestroy");
				}
				c.go.components.Remove(c);
				c.destroyed = true;
			}
		}

		static void SendDestroy(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour mb && mb.awakened && !mb.destroyed) Send(mb, "OnDestroy");
			foreach (Transform t in g.transform.children.ToArray()) SendDestroy(t.go);
		}

		internal static void Kill(GameObject g)
		{
			foreach (Transform t in g.transform.children.ToArray()) Kill(t.go);
			foreach (Component c in g.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb) Coroutines.StopWhere(co => co.owner == mb);
			}
			g.destroyed = true;
			objects.Remove(g);
		}

		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<Object, Object>();
			deferDepth++;
			GameObject root;
			try
			{
				root = CloneTree(src, map);
				foreach (var pair in map)
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
				root.name = src.name + "(Clone)";
			}
			finally { deferDepth--; }
			if (deferDepth == 0 && root.activeInHierarchy) Propagate(root, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.lp = src.transform.lp;
			g.transform.lr = src.transform.lr;
			g.transform.ls = src.transform.ls;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.go = g;
				g.components.Add(cc);
				Register(cc);
				map[c] = cc;
			}
			foreach (Transform t in src.transform.children)
			{
				GameObject child = CloneTree(t.go, map);
				child.transform.par = g.transform;
				g.transform.children.Add(child.transform);
			}
			return g;
		}

		// Copies what Unity serializes: public or [SerializeField] fields of serializable types.
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
						f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static bool Serializable(Type t) =>
			t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Namespace == "UnityEngine"
			|| t.IsArray && Serializable(t.GetElementType())
			|| t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0])
			|| t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object m) ? m : o;
				case Array a:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
					return na;
				case IList l when v.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) nl.Add(CopyValue(e, map));
					return nl;
			}
			Type t = v.GetType();
			if (t.IsValueType || t == typeof(string)) return v;
			object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, n, map);
			return n;
		}

		internal static void LoadScene(string name)
		{
			// A scene in this stub is a registered action that builds its objects, so a name never
			// registered only logs an error, where Unity looks the name up among the scenes added
			// to the build settings.
			if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered."); return; }
			if (inFrame) pendingLoads.Add(name);
			else DoLoad(name);
		}

		internal static void DoLoad(string name)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.par == null && !g.keep && !g.asset) DestroyNow(g);
			activeScene = name;
			deferDepth++;
			try { scenes[name](); }
			finally { deferDepth--; }
			if (deferDepth == 0) ActivateRoots();
			SceneManager.RaiseLoaded(name);
		}
	}
}
