using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {
	public static ObjectPool pool;
	public GameObject[] objectPrefabs;
	public int amountToBuffer = 3;
	List<GameObject> pooledObjects = new List<GameObject>();

	void Awake(){
		pool = this;
		foreach (GameObject prefab in objectPrefabs)
			for (int i = 0; i < amountToBuffer; i++)
				pooledObjects.Add(NewObject(prefab));
	}

	/// <summary>
	/// Hands out a switched-off copy of that name, switched on. When none is free, onlyPooled gives
	/// null and otherwise a new copy.
	/// </summary>
	public GameObject GetObjectForType(string objectType, bool onlyPooled){
		GameObject obj = pooledObjects.Find(o => o.name == objectType && !o.activeSelf);
		if(obj == null && !onlyPooled){
			obj = NewObject(System.Array.Find(objectPrefabs, p => p.name == objectType));
			pooledObjects.Add(obj);
		}
		if(obj != null)
			obj.SetActive(true);
		return obj;
	}

	GameObject NewObject(GameObject prefab){
		GameObject obj = Instantiate(prefab, Vector3.zero, Quaternion.identity);
		obj.name = prefab.name;
		obj.SetActive(false);
		return obj;
	}
}
