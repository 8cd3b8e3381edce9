// Stand-in for the engine's Resources: reads the prefab data that ships with the game (JSON files under
// EngineHost.ResourcesRoot, matched case-insensitively) into templates outside the scene that Instantiate copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static Dictionary<string, string> files;
		static string filesRoot;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static T Load<T>(string path) where T : Object
		{
			Object found = Load(path);
			if (found is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
			return found as T;
		}

		/// <summary>The prefab at that path (e.g. "Prefabs/Common/Coin"), or null when there is none.</summary>
		public static Object Load(string path)
		{
			Object found;
			if (loaded.TryGetValue(path, out found)) return found;
			string file;
			if (!Files().TryGetValue(path.Replace('\\', '/'), out file)) return null;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				bool wasTemplate = Engine.LoadingTemplate;
				Engine.LoadingTemplate = true;
				try
				{
					List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
					GameObject root = Node(doc.RootElement, null, Path.GetFileNameWithoutExtension(file), pending);
					loaded[path] = root;
					foreach (var p in pending) Members(p.Key, p.Value, root);
					return root;
				}
				finally { Engine.LoadingTemplate = wasTemplate; }
			}
		}

		static Dictionary<string, string> Files()
		{
			if (files == null || filesRoot != EngineHost.ResourcesRoot)
			{
				filesRoot = EngineHost.ResourcesRoot;
				files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				loaded.Clear();
				if (Directory.Exists(filesRoot))
					foreach (string f in Directory.GetFiles(filesRoot, "*.json", SearchOption.AllDirectories))
						files[Path.ChangeExtension(Path.GetRelativePath(filesRoot, f), null).Replace('\\', '/')] = f;
			}
			return files;
		}

		static GameObject Node(JsonElement e, Transform parent, string defaultName, List<KeyValuePair<Component, JsonElement>> pending)
		{
			JsonElement v;
			GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : defaultName);
			if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if (e.TryGetProperty("layer", out v)) go.layer = LayerMask.NameToLayer(v.GetString());
			if (e.TryGetProperty("active", out v)) go.isActive = v.GetBoolean();
			Transform t = go.transform;
			if (e.TryGetProperty("position", out v)) t.localPosition = (Vector3)Value(v, typeof(Vector3), null);
			if (e.TryGetProperty("rotation", out v)) t.localRotation = Quaternion.Euler((Vector3)Value(v, typeof(Vector3), null));
			if (e.TryGetProperty("scale", out v)) t.localScale = (Vector3)Value(v, typeof(Vector3), null);
			if (parent != null)
			{
				t.parentTransform = parent;
				parent.children.Add(t);
			}
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement c in v.EnumerateArray())
					pending.Add(new KeyValuePair<Component, JsonElement>(go.AddComponent(TypeNamed(c.GetProperty("type").GetString())), c));
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray()) Node(child, t, "GameObject", pending);
			return go;
		}

		static Type TypeNamed(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetExportedTypes())
					if (t.Name == name && !t.IsAbstract && (typeof(Component).IsAssignableFrom(t) || !typeof(Object).IsAssignableFrom(t)))
					{
						if (found == null || typeof(Component).IsAssignableFrom(t)) found = t;
					}
			// An unknown type name throws here, where Unity loads the prefab with a missing-script
			// warning.
			if (found == null) throw new ArgumentException("Prefab data names an unknown type " + name);
			return types[name] = found;
		}

		/// <summary>Sets public (or [SerializeField]) fields and public settable properties from a JSON object's keys.</summary>
		static void Members(object target, JsonElement e, GameObject root)
		{
			foreach (JsonProperty p in e.EnumerateObject())
			{
				if (p.Name == "type") continue;
				Type type = target.GetType();
				FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
				{
					f.SetValue(target, Value(p.Value, f.FieldType, root));
					continue;
				}
				PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
				if (prop == null || !prop.CanWrite)
					throw new ArgumentException("Prefab data sets " + type.Name + "." + p.Name + ", which is not a public field or property");
				prop.SetValue(target, Value(p.Value, prop.PropertyType, root));
			}
		}

		static float[] Numbers(JsonElement e)
		{
			List<float> list = new List<float>();
			foreach (JsonElement n in e.EnumerateArray()) list.Add(n.GetSingle());
			return list.ToArray();
		}

		static object Value(JsonElement v, Type t, GameObject root)
		{
			if (typeof(Object).IsAssignableFrom(t) && v.ValueKind != JsonValueKind.Object)
				return v.ValueKind == JsonValueKind.Null ? null : Reference(v.GetString(), t, root);
			if (t == typeof(string)) return v.GetString();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsEnum) return Enum.Parse(t, v.GetString().Replace('|', ','));
			if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t);
			if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color) || t == typeof(Rect) || t == typeof(Quaternion))
			{
				float[] n = Numbers(v);
				float At(int i) { return i < n.Length ? n[i] : 0; }
				if (t == typeof(Vector2)) return new Vector2(At(0), At(1));
				if (t == typeof(Color)) return new Color(At(0), At(1), At(2), n.Length > 3 ? n[3] : 1);
				if (t == typeof(Rect)) return new Rect(At(0), At(1), At(2), At(3));
				if (t == typeof(Quaternion)) return Quaternion.Euler(At(0), At(1), At(2));
				return new Vector3(At(0), At(1), At(2));
			}
			if (t == typeof(LayerMask))
			{
				List<string> names = new List<string>();
				foreach (JsonElement n in v.EnumerateArray()) names.Add(n.GetString());
				return (LayerMask)LayerMask.GetMask(names.ToArray());
			}
			if (t.IsArray)
			{
				List<object> items = new List<object>();
				foreach (JsonElement item in v.EnumerateArray()) items.Add(Value(item, t.GetElementType(), root));
				Array array = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
				return array;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement item in v.EnumerateArray()) list.Add(Value(item, t.GetGenericArguments()[0], root));
				return list;
			}
			object made = Activator.CreateInstance(t, true);
			Members(made, v, root);
			return made;
		}

		/// <summary>
		/// "#A/B" is a child of this prefab by path ("#" the root), "$path" another prefab; "@Type" picks a component,
		/// "@Type:n" the nth of that type (from 0).
		/// </summary>
		static Object Reference(string text, Type t, GameObject root)
		{
			string typeName = null;
			int index = 0;
			int at = text.IndexOf('@');
			if (at >= 0)
			{
				typeName = text.Substring(at + 1);
				text = text.Substring(0, at);
				int colon = typeName.IndexOf(':');
				if (colon >= 0)
				{
					index = int.Parse(typeName.Substring(colon + 1));
					typeName = typeName.Substring(0, colon);
				}
			}
			GameObject go;
			if (text.StartsWith("$")) go = Load(text.Substring(1)) as GameObject;
			else
			{
				Transform node = root.transform;
				foreach (string part in text.Substring(1).Split('/', StringSplitOptions.RemoveEmptyEntries))
					node = node.Find(part) ?? throw new ArgumentException("Prefab " + root.name + " has no child path " + text);
				go = node.gameObject;
			}
			if (go == null) throw new ArgumentException("No prefab at " + text);
			Type want = typeName != null ? TypeNamed(typeName) : t;
			if (want == typeof(GameObject) || want == typeof(Object)) return go;
			if (want == typeof(Transform)) return go.transform;
			Component[] found = go.GetComponents<Component>().Where(want.IsInstanceOfType).ToArray();
			if (index >= found.Length) throw new ArgumentException(go.name + " has no " + want.Name + " " + index);
			return found[index];
		}
	}
}
