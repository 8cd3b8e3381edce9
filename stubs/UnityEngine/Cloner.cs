// Stand-in for the engine's Instantiate: copies an object with its children and components, the components'
// serialised fields copied and references into the copied tree pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool loading = Engine.Loading;
			Engine.Loading = true;
			GameObject copy;
			try
			{
				copy = CopyTree(source, null, map);
				copy.name = source.name + "(Clone)";
				copy.transform.localPosition = position ?? source.transform.position;
				copy.transform.localRotation = rotation ?? source.transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			finally { Engine.Loading = loading; }
			if (!loading) Engine.ActiveChanged(copy, false);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.isActive = source.isActive;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null)
			{
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component made = copy.AddComponent(c.GetType());
				if (c is Behaviour b) ((Behaviour)made).isEnabled = b.isEnabled;
				map[c] = made;
			}
			foreach (Transform child in source.transform.children) CopyTree(child.go, copy.transform, map);
			return copy;
		}

		static readonly Assembly engineAssembly = typeof(Object).Assembly;

		/// <summary>
		/// The engine copies public and [SerializeField] fields of scripts; the stand-ins' own state is copied whole.
		/// Delegates and [NonSerialized] fields are never copied: the copy keeps its own initial value.
		/// </summary>
		static bool Copied(FieldInfo f)
		{
			if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (f.DeclaringType.Assembly == engineAssembly) return true;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly;
		}

		internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
			     && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value;
					if (Copied(f) && TryCopy(f.GetValue(source), map, out value)) f.SetValue(target, value);
				}
		}

		static bool TryCopy(object value, Dictionary<Object, Object> map, out object result)
		{
			result = value;
			if (value == null || value is string || value.GetType().IsValueType) return true;
			if (value is Object o)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped)) result = mapped;
				return true;
			}
			Type type = value.GetType();
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item;
					if (!TryCopy(array.GetValue(i), map, out item)) return false;
					copy.SetValue(item, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object element in (IList)value)
				{
					object item;
					if (!TryCopy(element, map, out item)) return false;
					copy.Add(item);
				}
				result = copy;
				return true;
			}
			// Unity copies a plain class only when it is marked [Serializable]; this copies any
			// class outside System namespaces that has a parameterless constructor, marked or not,
			// and a null field stays null where Unity would create a new instance.
			if (type.Namespace != null && type.Namespace.StartsWith("System") || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return false;
			object plain = Activator.CreateInstance(type, true);
			CopyFields(value, plain, map);
			result = plain;
			return true;
		}
	}
}
