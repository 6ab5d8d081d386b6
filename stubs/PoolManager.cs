// Stand-in for PathologicalGames PoolManager: named spawn pools that reuse despawned instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		public List<Transform> prefabs = new List<Transform>();
		[System.NonSerialized] List<Transform> despawned = new List<Transform>();

		void Awake() => PoolManager.Pools[poolName] = this;

		/// <summary>
		/// In this stub neither Spawn nor Despawn sends OnSpawned or OnDespawned to the instance,
		/// unlike PoolManager, which does.
		/// </summary>
		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
		{
			foreach (var t in despawned)
				if (t != null && t.name == prefabName)
				{
					despawned.Remove(t);
					t.position = pos;
					t.rotation = rot;
					t.gameObject.SetActive(true);
					return t;
				}
			Transform prefab = prefabs.Find(p => p != null && p.name == prefabName);
			if (prefab == null) { Debug.LogError("SpawnPool " + poolName + ": no prefab " + prefabName); return null; }
			var inst = (Transform)Instantiate(prefab, pos, rot);
			inst.name = prefabName;
			inst.parent = transform;
			return inst;
		}

		public void Despawn(Transform t)
		{
			t.gameObject.SetActive(false);
			if (!despawned.Contains(t)) despawned.Add(t);
		}
	}
}
