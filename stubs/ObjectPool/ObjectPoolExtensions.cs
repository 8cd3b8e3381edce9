// Stand-in for the ObjectPool script's extension methods: per-prefab pools of recycled instances.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
	static readonly Dictionary<Component, List<Component>> pools = new Dictionary<Component, List<Component>>();
	static readonly Dictionary<Component, Component> prefabOf = new Dictionary<Component, Component>();

	public static void CreatePool<T>(this T prefab) where T : Component
	{
		if (!pools.ContainsKey(prefab)) pools[prefab] = new List<Component>();
	}

	/// <summary>A recycled instance of the prefab, or a new copy; unparented and active.</summary>
	public static T Spawn<T>(this T prefab) where T : Component
	{
		T obj = null;
		List<Component> pool;
		if (pools.TryGetValue(prefab, out pool))
			while (obj == null && pool.Count > 0)
			{
				obj = (T)pool[pool.Count - 1];
				pool.RemoveAt(pool.Count - 1);
			}
		if (obj == null)
		{
			obj = ((GameObject)Object.Instantiate(prefab.gameObject)).GetComponent<T>();
			if (pool != null) prefabOf[obj] = prefab;
		}
		obj.transform.parent = null;
		obj.gameObject.SetActive(true);
		return obj;
	}

	/// <summary>Deactivates a pooled instance for reuse; an object from no pool is destroyed.</summary>
	public static void Recycle<T>(this T obj) where T : Component
	{
		Component prefab;
		if (prefabOf.TryGetValue(obj, out prefab))
		{
			obj.gameObject.SetActive(false);
			if (!pools[prefab].Contains(obj)) pools[prefab].Add(obj);
		}
		else
			Object.Destroy(obj.gameObject);
	}
}
