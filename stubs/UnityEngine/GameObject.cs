// Stand-in for the engine's GameObject: name, tag, layer, active state, the components it holds and the
// messages they get when it is switched on and off.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isActive = true;
		/// <summary>False for prefab templates: they are never in the scene and get no messages.</summary>
		internal bool inScene;
		readonly Transform ownTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			inScene = !Engine.LoadingTemplate;
			ownTransform = new Transform();
			ownTransform.go = this;
			components.Add(ownTransform);
			if (inScene) Engine.Register(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return isActive; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = ownTransform; t != null; t = t.parentTransform)
					if (!t.go.isActive) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (isActive == value) return;
			bool was = activeInHierarchy;
			isActive = value;
			Engine.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (inScene)
			{
				Engine.Register(c);
				if (activeInHierarchy && !Engine.Loading) Engine.Awaken(c);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed) found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(ownTransform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.go.activeInHierarchy) return;
			found.AddRange(t.go.GetComponents<T>());
			foreach (Transform child in t.children) Collect(child, includeInactive, found);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		/// <summary>Calls the named method on every script of this object that has it (any access).</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed)
					Engine.Call(mb, methodName, value, true);
		}

		/// <summary>The first active object of that name in the scene, or null.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}
}
