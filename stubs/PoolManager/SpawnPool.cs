// Stand-in for PoolManager's SpawnPool: spawns copies of its prefabs by name, reusing despawned ones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public string poolName;
		public List<Transform> prefabs = new List<Transform>();
		readonly List<Transform> despawned = new List<Transform>();

		void Awake() { PoolManager.Pools[poolName] = this; }

		void OnDestroy()
		{
			SpawnPool registered;
			if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this) PoolManager.Pools.Remove(poolName);
		}

		public Transform Spawn(string prefabName) { return Spawn(prefabName, null); }

		/// <summary>A despawned instance of the named prefab, or a new copy, under parent (or the pool), active.</summary>
		public Transform Spawn(string prefabName, Transform parent)
		{
			despawned.RemoveAll(t => t == null);
			Transform instance = despawned.Find(t => t.name == prefabName);
			if (instance != null)
				despawned.Remove(instance);
			else
			{
				Transform prefab = prefabs.Find(p => p.name == prefabName);
				instance = ((GameObject)Instantiate(prefab.gameObject)).transform;
				instance.name = prefabName;
			}
			instance.parent = parent != null ? parent : transform;
			instance.gameObject.SetActive(true);
			return instance;
		}

		/// <summary>Deactivates the instance and keeps it under the pool for the next Spawn.</summary>
		public void Despawn(Transform instance)
		{
			instance.gameObject.SetActive(false);
			instance.parent = transform;
			despawned.Add(instance);
		}
	}
}
