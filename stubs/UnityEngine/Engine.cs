// Not engine API: the driver of the stand-in engine, which the host (example/ and tests/) calls where the
// real engine would run on its own. It runs a frame with a given deltaTime, resets everything, holds the build
// list of scene names and a hook called when a scene loads, sets the input of the next frame and keeps prefab
// objects out of the running scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Scene names by build index, as the build settings list them.</summary>
		public static readonly List<string> BuildScenes = new List<string>();
		/// <summary>Called with the scene's name once a scene load has taken place; the host builds the scene here.</summary>
		public static Action<string> SceneLoaded;
		/// <summary>The sounds that PlayOneShot played, in order, since the last reset.</summary>
		public static readonly List<AudioClip> OneShots = new List<AudioClip>();
		/// <summary>The exceptions thrown by the scripts' messages since the last reset, which the engine logs.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		static readonly List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static GameObject mouseTarget;
		internal static int frame;
		internal static AsyncOperation pendingLoad;

		internal static bool[] mouseNow = new bool[3], mouseLast = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		internal static Vector3 mousePosition;
		internal static Touch[] touches = new Touch[0];
		internal static HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysLast = new HashSet<KeyCode>();

		/// <summary>Sets the pointer and whether the left button is held, from the next frame on.</summary>
		public static void SetMouse(Vector3 position, bool leftButton)
		{
			mousePosition = position;
			mouseNow[0] = leftButton;
		}
		/// <summary>Sets the touches of the next frame only.</summary>
		public static void SetTouches(params Touch[] next) { touches = next; }
		/// <summary>Holds or lets go of a key from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool held) { if (held) keysNow.Add(key); else keysNow.Remove(key); }
		public static void SetGyro(Quaternion attitude) { Input.gyro.device = attitude; }
		/// <summary>Takes a host-built object, with its children, out of the running scene: a prefab to copy.</summary>
		public static GameObject KeepOutOfScene(GameObject go) { go.prefab = true; return go; }

		/// <summary>Forgets every object, every scheduled call, the time, the input, the scene and PlayerPrefs.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); OneShots.Clear(); Errors.Clear();
			SceneLoaded = null;
			mouseTarget = null; pendingLoad = null;
			frame = 0;
			Time.time = 0f; Time.deltaTime = 0f;
			mouseNow = new bool[3]; mouseLast = new bool[3]; mouseDown = new bool[3]; mouseUp = new bool[3];
			mousePosition = Vector3.zero; touches = new Touch[0];
			keysNow.Clear(); keysLast.Clear();
			Input.gyro = new Gyroscope();
			Screen.width = 1920; Screen.height = 1080;
			Application.loadedLevelName = "";
			PlayerPrefs.DeleteAll();
		}

		/// <summary>Runs one frame of deltaTime seconds.</summary>
		public static void Step(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			for (int i = 0; i < 3; i++)
			{
				mouseDown[i] = mouseNow[i] && !mouseLast[i];
				mouseUp[i] = !mouseNow[i] && mouseLast[i];
			}
			List<GameObject> scene = SceneObjects();
			foreach (GameObject go in scene)
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (!c.destroyed)
							c.Tick(deltaTime);
			SendMouseEvents();

			List<MonoBehaviour> running = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && Runs(mb))
						running.Add(mb);
			foreach (MonoBehaviour mb in running)
				if (!mb.started && Runs(mb))
				{
					mb.started = true;
					Send(mb, "Start");
				}
			foreach (MonoBehaviour mb in running)
				if (Runs(mb))
					Send(mb, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (MonoBehaviour mb in running)
				if (Runs(mb))
					Send(mb, "LateUpdate");

			foreach (Tuple<Object, float> d in destroys.ToArray())
				if (d.Item2 <= Time.time + 1e-4f)
				{
					destroys.Remove(d);
					DestroyNow(d.Item1);
				}
			if (pendingLoad != null)
				pendingLoad.EndOfFrame();
			mouseLast = (bool[])mouseNow.Clone();
			keysLast = new HashSet<KeyCode>(keysNow);
			touches = new Touch[0];
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabledFlag && mb.go.activeInHierarchy && mb.go.InScene; }

		/// <summary>Every live object of the running scene, prefabs left out, in the order they were made.</summary>
		internal static List<GameObject> SceneObjects()
		{
			objects.RemoveAll(g => g.destroyed);
			return objects.Where(g => g.InScene).ToList();
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create(type, name);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls the named message on a behaviour, public or private, if it has one.</summary>
		internal static object Send(Component c, string name, object arg = null)
		{
			if (!(c is MonoBehaviour) || c.destroyed)
				return null;
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null)
				return null;
			object result;
			try
			{
				result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				// As in the engine, an exception in a message is logged and the frame goes on.
				Errors.Add(e.InnerException);
				return null;
			}
			if (result is IEnumerator routine && name == "Start")
				StartCoroutine((MonoBehaviour)c, routine);
			return result;
		}

		internal static void Awaken(Component c)
		{
			if (!(c is MonoBehaviour mb))
				return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabledFlag && !mb.destroyed && mb.go.activeInHierarchy)
				Send(mb, "OnEnable");
		}

		internal static void ActivationChanged(Transform t, bool nowActive)
		{
			if (!t.gameObject.activeSelfFlag)
				return;
			foreach (Component c in t.gameObject.components.ToArray())
			{
				if (nowActive)
					Awaken(c);
				else if (c is MonoBehaviour mb && mb.enabledFlag && mb.awoken)
				{
					Send(mb, "OnDisable");
					StopCoroutines(mb, co => true);
				}
			}
			foreach (Transform child in t.children.ToArray())
				ActivationChanged(child, nowActive);
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			if (value)
				Awaken(b);
			else
				Send(b, "OnDisable");
		}

		internal static void QueueDestroy(Object obj, float at) { destroys.Add(Tuple.Create(obj, at)); }

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components)
					Forget(c);
				Transform p = go.transform.parentTransform;
				if (p != null)
					p.children.Remove(go.transform);
				if (mouseTarget == go)
					mouseTarget = null;
			}
			else if (obj is Component c)
			{
				if (c is Transform)
				{
					DestroyNow(c.gameObject);
					return;
				}
				Forget(c);
				c.go.components.Remove(c);
			}
			obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, co => true);
				CancelInvoke(mb, null);
			}
		}

		// Coroutines run to their first yield at once; then they resume after Update, once what they wait for is done.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.waitingFor = null;
			co.resumeAt = 0f;
			co.startFrame = frame;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Errors.Add(e);
					co.stack.Clear();
					break;
				}
				if (!more)
				{
					co.stack.Pop();
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				if (cur is WaitForSeconds wait)
					co.resumeAt = Time.time + wait.seconds;
				else if (cur is Coroutine || cur is AsyncOperation)
					co.waitingFor = cur;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.startFrame == frame || !coroutines.Contains(co))
					continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
				{
					coroutines.Remove(co);
					continue;
				}
				if (co.resumeAt > Time.time + 1e-4f)
					continue;
				if (co.waitingFor is Coroutine other && !other.done)
					continue;
				if (co.waitingFor is AsyncOperation op && !op.isDone)
					continue;
				Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && which(co))
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		internal static void Invoke(MonoBehaviour owner, string name, float delay) { invokes.Add(Tuple.Create(owner, name, Time.time + delay)); }
		internal static void CancelInvoke(MonoBehaviour owner, string name) { invokes.RemoveAll(i => i.Item1 == (object)owner && (name == null || i.Item2 == name)); }

		static void RunInvokes()
		{
			foreach (Tuple<MonoBehaviour, string, float> i in invokes.OrderBy(i => i.Item3).ToArray())
			{
				if (i.Item3 > Time.time + 1e-4f || !invokes.Remove(i))
					continue;
				if (!i.Item1.destroyed)
					Send(i.Item1, i.Item2);
			}
		}

		// OnMouseDown goes to the object whose collider is under the pointer, seen through Camera.main;
		// OnMouseUp goes to the object that had the OnMouseDown.
		static void SendMouseEvents()
		{
			if (mouseDown[0])
			{
				mouseTarget = null;
				Camera cam = Camera.main;
				if (cam != null)
				{
					float best = float.MaxValue;
					foreach (GameObject go in SceneObjects())
					{
						if (!go.activeInHierarchy)
							continue;
						foreach (Component c in go.components)
							if (c is Collider col && col.enabled && col.HitBy(cam, mousePosition, out float distance) && distance < best)
							{
								best = distance;
								mouseTarget = go;
							}
					}
				}
				if (mouseTarget != null)
					foreach (Component c in mouseTarget.components.ToArray())
						Send(c, "OnMouseDown");
			}
			if (mouseUp[0] && mouseTarget)
			{
				foreach (Component c in mouseTarget.components.ToArray())
					Send(c, "OnMouseUp");
				mouseTarget = null;
			}
		}

		// A scene load: every object not kept by DontDestroyOnLoad goes, then the scene's name changes
		// and the host's hook may build the new scene.
		internal static void LoadScene(int index, string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentTransform == null && !go.keptOnLoad)
					DestroyNow(go);
			objects.RemoveAll(g => g.destroyed);
			destroys.RemoveAll(d => !d.Item1);
			Application.loadedLevelName = name;
			if (SceneLoaded != null)
				SceneLoaded(name);
		}
	}
}
