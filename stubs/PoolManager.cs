// Stand-in for PathologicalGames' PoolManager (outside code): a small working pool that reuses
// despawned instances of each prefab.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames {

	public static class PoolManager {
		public static readonly SpawnPools Pools = new SpawnPools();
	}

	public class SpawnPools {
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		// A pool is made on first use of its name.
		public SpawnPool this[string name] {
			get {
				if (!pools.ContainsKey(name)) pools[name] = new SpawnPool();
				return pools[name];
			}
		}

		internal void Clear() { pools.Clear(); }
	}

	public class SpawnPool {
		readonly List<KeyValuePair<Transform, Transform>> spawned = new List<KeyValuePair<Transform, Transform>>();

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) {
			Transform instance = spawned.Where(s => s.Key == prefab && !s.Value.gameObject.activeSelf).Select(s => s.Value).FirstOrDefault();
			if (instance == null) {
				instance = Object.Instantiate(prefab);
				spawned.Add(new KeyValuePair<Transform, Transform>(prefab, instance));
			}
			instance.position = pos;
			instance.gameObject.SetActive(true);
			instance.gameObject.SendMessage("OnSpawned");
			return instance;
		}

		public void DespawnAll() {
			foreach (KeyValuePair<Transform, Transform> s in spawned) {
				s.Value.gameObject.SetActive(false);
			}
		}
	}
}
