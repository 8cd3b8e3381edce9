// Stand-in for the engine's Object: names, destruction at the end of the frame (after which `== null` holds),
// Instantiate as a deep copy of an object's tree, and DontDestroyOnLoad.
using System;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		internal bool dontDestroyOnLoad;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return GetInstanceID(); }
		public override string ToString() { return name; }

		/// <summary>Destroys the object (a GameObject with its children, one component or a script object) at the end of the frame, or t seconds of scaled time later.</summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if (!IsNull(obj)) Engine.QueueDestroy(obj, t);
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }

		/// <summary>Keeps a root object and its children through Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>The components of that type on active objects in the scene.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			System.Collections.Generic.List<T> found = new System.Collections.Generic.List<T>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t && !c.destroyed) found.Add(t);
			return found.ToArray();
		}
	}
}
