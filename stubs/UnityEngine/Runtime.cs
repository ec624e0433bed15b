// Stand-in for the Unity engine's runtime services: Time, Input, Screen, Camera, Application and scene loads,
// PlayerPrefs, WWW, TextAsset, colliders and the Rigidbody.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Space, A, D, Escape }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		internal Quaternion device = Quaternion.identity;
		public Quaternion attitude { get { return enabled ? device : Quaternion.identity; } }
	}

	public static class Input
	{
		public static Gyroscope gyro { get; internal set; } = new Gyroscope();
		public static Vector3 mousePosition { get { return Engine.mousePosition; } }
		public static bool GetMouseButton(int button) { return Engine.mouseNow[button]; }
		public static bool GetMouseButtonDown(int button) { return Engine.mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return Engine.mouseUp[button]; }
		public static int touchCount { get { return Engine.touches.Length; } }
		public static Touch GetTouch(int index) { return Engine.touches[index]; }
		public static bool GetKey(KeyCode key) { return Engine.keysNow.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.keysNow.Contains(key) && !Engine.keysLast.Contains(key); }
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope { get { return true; } }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
	}

	public class Camera : Behaviour
	{
		public bool orthographic = false;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled)
							return c;
					}
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// Half the height of the view at a distance in front of the camera.
		float HalfHeight(float distance) { return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		/// <summary>x and y in pixels, z the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = HalfHeight(p.z);
			Vector3 local = new Vector3((p.x / Screen.width * 2f - 1f) * h * aspect, (p.y / Screen.height * 2f - 1f) * h, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3((local.x / (h * aspect) + 1f) / 2f * Screen.width, (local.y / h + 1f) / 2f * Screen.height, local.z);
		}

		// The ray through a screen point: where it starts and which way it goes.
		internal void ScreenRay(Vector2 screen, out Vector3 origin, out Vector3 direction)
		{
			origin = orthographic ? ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f)) : transform.position;
			direction = orthographic ? transform.forward : (ScreenToWorldPoint(new Vector3(screen.x, screen.y, 1f)) - transform.position).normalized;
		}
	}


	public static class RectTransformUtility
	{
		/// <summary>Where a screen point meets the rect's plane, in the rect's local coordinates; a null camera
		/// is a screen-space overlay canvas, where world units are pixels.</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world;
			if (cam == null)
				world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
			else
			{
				cam.ScreenRay(screenPoint, out Vector3 origin, out Vector3 dir);
				Vector3 normal = rect.rotation * Vector3.forward;
				float denom = Vector3.Dot(dir, normal);
				if (Mathf.Abs(denom) < 1e-6f)
				{
					localPoint = Vector2.zero;
					return false;
				}
				world = origin + dir * (Vector3.Dot(rect.position - origin, normal) / denom);
			}
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>The StreamingAssets folder copied next to the running program.</summary>
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static void LoadLevel(string name) { LoadLevelAsync(name).allowSceneActivation = true; }
		public static void LoadLevel(int index) { LoadLevelAsync(index).allowSceneActivation = true; }
		public static AsyncOperation LoadLevelAsync(string name) { return Request(Engine.BuildScenes.IndexOf(name), name); }
		public static AsyncOperation LoadLevelAsync(int index) { return Request(index, Engine.BuildScenes[index]); }

		static AsyncOperation Request(int index, string name)
		{
			if (index < 0)
				throw new ArgumentException("scene '" + name + "' is not in the build list");
			AsyncOperation op = new AsyncOperation { index = index, sceneName = name };
			Engine.pendingLoad = op;
			return op;
		}
	}

	// A scene load under way: progress holds at 0.9 while allowSceneActivation is false; once allowed,
	// the scene changes at the end of the frame.
	public class AsyncOperation : YieldInstruction
	{
		internal int index;
		internal string sceneName;
		public bool allowSceneActivation { get; set; } = true;
		public float progress { get; private set; }
		public bool isDone { get; private set; }

		internal void EndOfFrame()
		{
			progress = 0.9f;
			if (!allowSceneActivation)
				return;
			Engine.pendingLoad = null;
			Engine.LoadScene(index, sceneName);
			progress = 1f;
			isDone = true;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetInt(string key, int value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	/// <summary>Reads a local file: the text is there as soon as it is made.</summary>
	public class WWW : YieldInstruction
	{
		public readonly string text;
		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			text = File.Exists(path) ? File.ReadAllText(path) : "";
		}
	}

	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		internal abstract bool Contains(Vector3 local);

		// Whether the ray through the screen point crosses the collider, seen from the camera, and how far away.
		internal bool HitBy(Camera cam, Vector2 screen, out float distance)
		{
			cam.ScreenRay(screen, out Vector3 origin, out Vector3 dir);
			Vector3 normal = transform.rotation * Vector3.forward;
			float denom = Vector3.Dot(dir, normal);
			distance = Mathf.Abs(denom) < 1e-6f ? 0f : Vector3.Dot(transform.position - origin, normal) / denom;
			return distance >= 0f && Contains(transform.InverseTransformPoint(origin + dir * distance));
		}
	}

	public class BoxCollider2D : Collider
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset = Vector2.zero;
		internal override bool Contains(Vector3 p) { return Mathf.Abs(p.x - offset.x) <= size.x / 2 && Mathf.Abs(p.y - offset.y) <= size.y / 2; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;
		internal override bool Contains(Vector3 p) { return Mathf.Abs(p.x - center.x) <= size.x / 2 && Mathf.Abs(p.y - center.y) <= size.y / 2; }

		// The world box around its eight corners, lowest corner first.
		Vector3[] WorldBox()
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
			return new[] { min, max };
		}

		internal bool Touches(BoxCollider other)
		{
			Vector3[] a = WorldBox(), b = other.WorldBox();
			return a[0].x <= b[1].x && b[0].x <= a[1].x && a[0].y <= b[1].y && b[0].y <= a[1].y && a[0].z <= b[1].z && b[0].z <= a[1].z;
		}
	}

	/// <summary>Moves its object by its velocity each frame; then a new contact of its box colliders with another
	/// active object's box collider sends OnCollisionEnter once to the behaviours of both objects.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		[NonSerialized] HashSet<Collider> touching = new HashSet<Collider>();

		internal override void Tick(float deltaTime)
		{
			transform.position += velocity * deltaTime;
			HashSet<Collider> now = new HashSet<Collider>();
			foreach (BoxCollider mine in go.GetComponents<BoxCollider>())
				foreach (GameObject other in Engine.SceneObjects())
					if (mine.enabled && other != go && other.activeInHierarchy)
						foreach (BoxCollider theirs in other.GetComponents<BoxCollider>())
							if (theirs.enabled && mine.Touches(theirs) && now.Add(theirs) && !touching.Contains(theirs))
							{
								// The other side's body, if any, counts this contact as already sent.
								Rigidbody body = other.GetComponent<Rigidbody>();
								if (body != null)
									body.touching.Add(mine);
								foreach (Component c in go.components.ToArray())
									Engine.Send(c, "OnCollisionEnter");
								foreach (Component c in other.components.ToArray())
									Engine.Send(c, "OnCollisionEnter");
							}
			touching = now;
		}
	}
}
