/*
 * Activates every object in Objects when a "Player4"-tagged collider enters this trigger. Oning
 * deactivates all of them again.
 */
using UnityEngine;

public class ObjectsOnner : MonoBehaviour {
	public GameObject[] Objects;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag ("Player4"))
		{
			foreach (GameObject obj in Objects) 
			{
				obj.SetActive (true);
			}
		}
	}

	public void Oning()
	{
		foreach (GameObject obj in Objects) 
		{
			obj.SetActive (false);
		}
	}
}
