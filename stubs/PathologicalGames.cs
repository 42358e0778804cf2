// Stand-in for the pool manager (PathologicalGames): a pool spawns copies of its prefabs and keeps
// despawned ones for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	[System.Serializable]
	public class PrefabPool
	{
		public Transform prefab;
	}

	public class SpawnPool : MonoBehaviour
	{
		public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
		readonly List<Transform> despawned = new List<Transform>();
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

		/// <summary>Reuses a despawned copy of the prefab or makes one, and activates it.</summary>
		public Transform Spawn(Transform prefab)
		{
			Transform copy = despawned.Find(t => prefabOf[t] == prefab);
			if (copy == null)
			{
				copy = (Transform)Instantiate(prefab, prefab.position, prefab.rotation);
				prefabOf[copy] = prefab;
			}
			despawned.Remove(copy);
			copy.gameObject.SetActive(true);
			return copy;
		}

		public void Despawn(Transform instance)
		{
			instance.gameObject.SetActive(false);
			despawned.Add(instance);
		}
	}
}
