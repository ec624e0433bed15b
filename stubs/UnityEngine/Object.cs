// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// with destroy at the end of the frame, Instantiate's copying rules and the messages sent by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }


	public class Object
	{
		[NonSerialized] internal bool destroyed;
		public string name;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj)
				Engine.QueueDestroy(obj, Time.time + t);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object marks its whole root in this stub, whereas Unity's DontDestroyOnLoad
			// works only on root objects and just warns for a child.
			if (go)
				go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, position, rotation, null); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t && !c.destroyed)
							found.Add(t);
			return found.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t)
							return t;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfFlag = true;
		[NonSerialized] internal bool prefab;
		[NonSerialized] internal bool keptOnLoad;
		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			Engine.Register(this);
			if (withTransform)
				Attach(new Transform());
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed)
					return false;
				for (Transform t = transform; t != null; t = t.parentTransform)
					if (!t.gameObject.activeSelfFlag)
						return false;
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		internal bool InScene { get { return !destroyed && !transform.root.gameObject.prefab; } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value)
				return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (was != now && InScene)
				Engine.ActivationChanged(transform, now);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			if (c is RectTransform rt && !(transform is RectTransform))
			{
				// As in the engine, a RectTransform takes the place of the plain Transform.
				Transform old = transform;
				rt.go = this;
				rt.localPos = old.localPos; rt.localRot = old.localRot; rt.localScl = old.localScl;
				rt.parentTransform = old.parentTransform;
				if (old.parentTransform != null)
					old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rt;
				foreach (Transform child in old.children) { child.parentTransform = rt; rt.children.Add(child); }
				components[0] = rt;
				return rt;
			}
			if (c is Transform)
				return transform;
			Attach(c);
			if (InScene && activeInHierarchy)
				Engine.Awaken(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t)
					list.Add(t);
			return list.ToArray();
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (name.Contains("/"))
				{
					string path = name.TrimStart('/');
					string first = path.Split('/')[0];
					if (go.name == first && go.transform.parentTransform == null)
					{
						Transform t = go.transform.Find(path.Substring(first.Length).TrimStart('/'));
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				}
				else if (go.name == name)
					return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy && go.tag == tag)
					return go;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public new string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		// Not engine API: the engine's own per-frame work for a built-in component (audio, animation, physics).
		internal virtual void Tick(float deltaTime) { }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				if (go != null && go.InScene && go.activeInHierarchy)
					Engine.EnabledChanged(this, value);
			}
		}
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal object waitingFor;
		internal float resumeAt;
		internal bool done;
		internal IEnumerator routine;
		internal int startFrame;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
		}
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }

		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
	}

	public static class Debug
	{
		/// <summary>
		/// Messages are dropped in this stub, unlike Unity, which writes them to the console.
		/// </summary>
		public static void Log(object message) { }
	}
}
