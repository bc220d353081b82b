// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and script attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		string ownName = "";
		public virtual string name { get => ownName; set => ownName = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && !Alive(this);
		public override int GetHashCode() => id;
		static bool Alive(Object o) => (object)o != null && !o.destroyed;
		// Destroyed objects compare equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) => (object)a == null ? !Alive(b) : (object)b == null ? !Alive(a) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);

		public static void Destroy(Object obj) => Engine.Destroy(obj);
		/// <summary>
		/// Marks the root of the target's hierarchy as kept even when the target is a child; Unity
		/// applies DontDestroyOnLoad only to root objects and logs a warning otherwise.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? target as GameObject).transform.root.gameObject.keep = true;
		public static Object Instantiate(Object original) => Engine.Instantiate(original);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static Object FindObjectOfType(Type type) { foreach (Object o in Engine.FindAll(type)) return o; return null; }
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var r = new List<T>();
			foreach (Object o in Engine.FindAll(typeof(T))) r.Add((T)o);
			return r.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, asset, keep;
		/// <summary>
		/// Any string is accepted as a tag, and CompareTag only compares strings; Unity rejects
		/// tags that are not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is accepted here; Unity requires a layer in the range 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public Transform transform { get; }
		public GameObject gameObject => this;
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }
		public bool activeSelf => active;
		public bool activeInHierarchy => !transform.root.gameObject.asset && ActiveInTree;
		// Active up the tree; a prefab asset's components are searched as if it were active.
		internal bool ActiveInTree => active && (transform.par == null || transform.par.go.ActiveInTree);
		public void SetActive(bool value)
		{
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			Engine.HierarchyChanged(this, before);
		}
		public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));
		public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);
		public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { var r = new List<T>(); foreach (Component c in components) if (c is T t) r.Add(t); return r.ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { T[] a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { foreach (Component c in Engine.InChildren(this, includeInactive)) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var r = new List<T>(); foreach (Component c in Engine.InChildren(this, includeInactive)) if (c is T t) r.Add(t); return r.ToArray(); }
		public T GetComponentInParent<T>(bool includeInactive = false) { T[] a = GetComponentsInParent<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var r = new List<T>();
			for (Transform p = transform; p != null; p = p.parent)
				if (includeInactive || p.go.ActiveInTree)
					foreach (Component c in p.gameObject.components) if (c is T t) r.Add(t);
			return r.ToArray();
		}
		public void SendMessage(string methodName)
		{
			bool found = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed) found |= Engine.Send(mb, methodName);
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		/// <summary>
		/// Compares the whole string with each object's name, so a name with slashes matches only
		/// an object named exactly that; Unity treats slashes as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy && g.name == name) return g;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string tag) => go.tag == tag;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		[SerializeField] bool on = true;
		public bool enabled
		{
			get => on;
			set { if (on == value) return; on = value; Engine.EnabledChanged(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awakened, started, live;
		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Engine.FindMethod(GetType(), methodName, false);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Coroutines.Start(this, (IEnumerator)Engine.Call(m, this, null), methodName);
		}
		public void StopCoroutine(IEnumerator routine) => Coroutines.StopWhere(c => c.owner == this && c.root == routine);
		public void StopCoroutine(string methodName) => Coroutines.StopWhere(c => c.owner == this && c.name == methodName);
		public void StopAllCoroutines() => Coroutines.StopWhere(c => c.owner == this);
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}
}
