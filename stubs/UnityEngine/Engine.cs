// Stand-in for the engine's player loop: the scene's objects, the messages scripts get by name, frames with
// fixed steps, delayed calls, coroutines, destruction at the end of the frame and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Component> bodies = new List<Component>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static string pendingLevel;
		static float fixedTime;

		/// <summary>True while a scene is being built: its objects wake together when the build ends.</summary>
		internal static bool Loading;
		/// <summary>True while prefab data is read: those objects are templates, outside the scene.</summary>
		internal static bool LoadingTemplate;

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due, repeat;
		}

		internal static IEnumerable<GameObject> SceneObjects() { return objects.ToArray(); }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb) scripts.Add(mb);
			if (c is Collider col) colliders.Add(col);
			if (c is Rigidbody || c is Rigidbody2D) bodies.Add(c);
		}

		// ---- messages ----

		static MethodInfo Find(Type type, string name, int args)
		{
			var key = (type, name, args);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a script's method by name; a failing script is logged and the frame goes on, as in the engine.</summary>
		internal static bool Call(MonoBehaviour target, string name, object arg = null, bool allowArg = false)
		{
			MethodInfo m = allowArg ? Find(target.GetType(), name, 1) : null;
			object[] args = null;
			if (m != null) args = new[] { arg };
			else m = Find(target.GetType(), name, 0);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine) StartCoroutine(target, routine);
			}
			catch (TargetInvocationException e)
			{
				Report(target.GetType().Name + "." + name, e.InnerException);
			}
			return true;
		}

		internal static void Report(string where, Exception e)
		{
			EngineHost.Errors.Add(where + ": " + e);
			Debug.Log("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void Awaken(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (!c.awoken)
			{
				c.awoken = true;
				if (mb != null) Call(mb, "Awake");
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.isEnabled && !b.live && c.go.activeInHierarchy && !c.destroyed)
			{
				b.live = true;
				if (mb != null) Call(mb, "OnEnable");
			}
		}

		static void Sleep(Component c, bool stopRoutines)
		{
			Behaviour b = c as Behaviour;
			if (b == null || !b.live) return;
			b.live = false;
			if (c is MonoBehaviour mb)
			{
				if (stopRoutines) StopCoroutines(mb);
				Call(mb, "OnDisable");
			}
		}

		static void Walk(Transform t, Action<GameObject> visit)
		{
			visit(t.go);
			foreach (Transform child in t.children.ToArray()) Walk(child, visit);
		}

		/// <summary>Sends Awake/OnEnable or OnDisable to a subtree whose active state in the hierarchy changed.</summary>
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (!go.inScene || Loading) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			Walk(go.transform, g =>
			{
				if (!g.activeInHierarchy && now) return;
				foreach (Component c in g.components.ToArray())
					if (now) Awaken(c);
					else Sleep(c, true);
			});
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.go.inScene || !b.awoken || Loading) return;
			if (b.isEnabled) Awaken(b);
			else Sleep(b, false);
		}

		// ---- frames ----

		internal static void Frame()
		{
			// Every frame advances exactly 1/60 s of unscaled time here, whatever time really
			// passes; Unity measures the real length of the last frame.
			float dt = 1f / 60f;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;

			RunStarts();
			fixedTime += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in scripts.ToArray())
					if (Runs(mb)) Call(mb, "FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			RunStarts();
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (Runs(mb)) Call(mb, "Update");
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (Runs(mb)) Call(mb, "LateUpdate");
			RunInvokes();
			// Coroutines resume here after LateUpdate and the invokes; Unity resumes yield null
			// and WaitForSeconds after Update, before LateUpdate.
			RunCoroutines();
			RunDestroys();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
				Build(level);
			}
			Input.Clear();
		}

		static bool Runs(MonoBehaviour mb)
		{
			return mb.started && mb.live && !mb.destroyed;
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (!mb.started && mb.live && !mb.destroyed)
				{
					mb.started = true;
					Call(mb, "Start");
				}
		}

		internal static void Build(string level)
		{
			Action build;
			if (!scenes.TryGetValue(level, out build)) throw new ArgumentException("No scene registered as " + level);
			int first = objects.Count;
			Loading = true;
			try { build(); }
			finally { Loading = false; }
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
				if (go.transform.parent == null && go.activeInHierarchy && !go.destroyed)
					Walk(go.transform, g => { if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Awaken(c); });
		}

		internal static void LoadLevel(string level) { pendingLevel = level; }

		// ---- invokes and coroutines ----

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { target = target, method = method, due = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.due > Time.time) continue;
				if (i.target.destroyed) { invokes.Remove(i); continue; }
				if (i.repeat > 0) i.due += i.repeat;
				else invokes.Remove(i);
				Call(i.target, i.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == owner) co.done = true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.waitUntil <= Time.time && (co.waitFor == null || co.waitFor.done))
					Step(co);
			coroutines.RemoveAll(co => co.done);
		}

		/// <summary>Runs a coroutine to its next yield and records what it waits for.</summary>
		static void Step(Coroutine co)
		{
			co.waitFor = null;
			while (co.stack.Count > 0 && !co.done)
			{
				if (co.owner.destroyed) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Report(co.owner.GetType().Name + " coroutine", e);
					co.done = true;
					return;
				}
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
				else if (y is Coroutine other) co.waitFor = other;
				else if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				// Any other yield, WaitForFixedUpdate and WaitForEndOfFrame included, resumes on
				// the next frame here, unlike Unity, which resumes those after the next fixed step
				// or at the end of the current frame.
				return;
			}
			co.done = true;
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float t)
		{
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void RunDestroys()
		{
			foreach (var d in doomed.ToArray())
				if (d.Value <= Time.time)
				{
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (obj is ScriptableObject)
			{
				// A ScriptableObject is only marked destroyed here; Unity also sends it OnDisable
				// and OnDestroy.
				obj.destroyed = true;
				return;
			}
			if (go == null)
			{
				Component c = (Component)obj;
				Sleep(c, true);
				if (c is MonoBehaviour mb && c.awoken) Call(mb, "OnDestroy");
				Forget(c);
				c.go.components.Remove(c);
				return;
			}
			// Children first are switched off and told, then the whole tree is gone.
			List<GameObject> tree = new List<GameObject>();
			Walk(go.transform, tree.Add);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray()) Sleep(c, true);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && c.awoken && !c.destroyed) Call(mb, "OnDestroy");
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			go.transform.parentTransform = null;
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components) Forget(c);
				g.destroyed = true;
				objects.Remove(g);
			}
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				scripts.Remove(mb);
				invokes.RemoveAll(i => i.target == mb);
				StopCoroutines(mb);
			}
			if (c is Collider col) colliders.Remove(col);
			bodies.Remove(c);
		}

		/// <summary>Forgets every object and all engine state.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			scripts.Clear();
			colliders.Clear();
			bodies.Clear();
			invokes.Clear();
			coroutines.Clear();
			doomed.Clear();
			scenes.Clear();
			pendingLevel = null;
			fixedTime = 0;
			Loading = false;
			Time.Reset();
			Input.Clear();
			Physics.Reset();
		}
	}
}
