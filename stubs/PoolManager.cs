// Stand-in for the PoolManager plug-in (PathologicalGames): named pools that reuse despawned copies of
// their prefabs. The host creates the pool, adds it to PoolManager.Pools and fills its prefabs.
using System.Collections;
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
		public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
		Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		List<Transform> despawned = new List<Transform>();

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot) => Spawn(prefabs[prefabName], pos, rot);

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			Transform instance = despawned.Find(t => t && prefabOf[t] == prefab);
			if (instance)
				despawned.Remove(instance);
			else
				prefabOf[instance = Instantiate(prefab, pos, rot)] = prefab;
			instance.position = pos;
			instance.rotation = rot;
			instance.gameObject.SetActive(true);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			instance.gameObject.SetActive(false);
			if (prefabOf.ContainsKey(instance) && !despawned.Contains(instance))
				despawned.Add(instance);
		}

		public void Despawn(Transform instance, float seconds) => StartCoroutine(DespawnLater(instance, seconds));

		IEnumerator DespawnLater(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Despawn(instance);
		}
	}
}
