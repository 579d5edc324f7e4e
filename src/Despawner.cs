/*
 * Start gathers the "Desert" pool prefabs FemaleP1 to FemaleP6 and FemaleJunctionP1 to
 * FemaleJunctionP6, six of each. Despawn returns every object listed in deser to that pool,
 * destroys those named "CGodFather" or "CurrentCliff" instead, and then empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

using PathologicalGames;
public class Despawner : MonoBehaviour {

	public List<GameObject> cliffs = new List<GameObject>();
	public List<GameObject> junctions = new List<GameObject>();
	public List<GameObject> deser = new List<GameObject>();

	void Start()
	{
		for (int i = 1; i < 7; i++)
		{
			Transform cliff = PoolManager.Pools["Desert"].prefabs["FemaleP" + i];
			cliffs.Add(cliff.gameObject);
		}

		for (int i = 1; i < 7; i++)
		{
			Transform junction = PoolManager.Pools["Desert"].prefabs["FemaleJunctionP" + i];
			junctions.Add(junction.gameObject);
		}
	}
	public void Despawn()
	{
		foreach (GameObject obj in deser)
		{
			if (obj.name != "CGodFather" && obj.name != "CurrentCliff")
			{
				PoolManager.Pools["Desert"].Despawn(obj.transform);
			}

			else if (obj) { Destroy(obj); }
		}
		deser.Clear();
	}
}
