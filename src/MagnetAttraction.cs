/*
 * Sets magnet1 on the Obstacle of any "Antidote", "Gold" or "Gem" object that enters this trigger.
 */
using UnityEngine;

public class MagnetAttraction : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Antidote" || other.gameObject.tag == "Gold" || other.gameObject.tag == "Gem")
		{
			other.gameObject.GetComponent<Obstacle>().magnet1 = true;
		}
	}
}
