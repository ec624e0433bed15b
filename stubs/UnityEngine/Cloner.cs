// Stand-in for the Unity engine's Instantiate: copies a GameObject with its children and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// New component instances (field initialisers run), public fields copied, arrays and
	// lists element by element, serializable classes field by field, references into the copied hierarchy
	// pointing at the copies; the copy is named "<name>(Clone)".
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
				return CloneAsset(original);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Tuple<Component, Component>> pairs = new List<Tuple<Component, Component>>();
			GameObject copy = CopyHierarchy(source, map, pairs);
			copy.name = source.name + "(Clone)";
			foreach (Tuple<Component, Component> p in pairs)
				CopyFields(p.Item1, p.Item2, p.Item1.GetType(), map);
			if (parent != null)
				copy.transform.SetParent(parent, false);
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			if (copy.activeInHierarchy)
				Engine.ActivationChanged(copy.transform, true);
			return (Object)map[original];
		}

		static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, original.GetType(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map, List<Tuple<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.activeSelfFlag = source.activeSelfFlag;
			map[source] = copy;
			foreach (Component c in source.components)
			{
				if (c.destroyed)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(n);
				map[c] = n;
				if (c is Behaviour b)
					((Behaviour)n).enabledFlag = b.enabledFlag;
				if (c is Transform t)
				{
					Transform nt = (Transform)n;
					nt.localPos = t.localPos; nt.localRot = t.localRot; nt.localScl = t.localScl;
					if (t is RectTransform rt)
					{
						((RectTransform)nt).size = rt.size;
						((RectTransform)nt).pivotPoint = rt.pivotPoint;
					}
				}
				else
					pairs.Add(Tuple.Create(c, n));
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyHierarchy(child.gameObject, map, pairs);
				childCopy.transform.parentTransform = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}

		static bool Copied(FieldInfo f)
		{
			// Private fields of a script's own classes are never copied in this stub, even those
			// Unity copies because they carry SerializeField; the copy keeps what its field
			// initialiser set.
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
				return false;
			if (f.DeclaringType == typeof(Object) || f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour))
				return false;
			// The engine's own components keep their state in fields of this stand-in's assembly.
			return f.IsPublic || f.DeclaringType.Assembly == typeof(Object).Assembly;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Copied(f))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value.GetType().IsPrimitive || value is string || value.GetType().IsEnum)
				return value;
			if (value is Object o)
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type type = value.GetType();
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsValueType && type.Assembly == typeof(Object).Assembly)
				return value;
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType)
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, type, map);
				return copy;
			}
			// A reference to any other class, such as a Dictionary, ends up shared by original and
			// copy in this stub, whereas Unity does not serialize it and leaves the copy's field
			// as its initialiser made it.
			return value;
		}
	}
}
