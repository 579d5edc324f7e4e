/*
 * Leapfrogs two road pieces. When the player enters one piece, the other moves 350 units past it
 * along z, at x and y 0. For example, Road1 at z 700 sends Road2 to z 1050.
 */
using UnityEngine;

public class GroundTiler : MonoBehaviour {
	public GameObject road1;
	public GameObject road2;

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player" && this.gameObject.name =="Road1") {
			road2.transform.position = new Vector3 (0, 0, transform.position.z + 350f);
		}
		if (other.gameObject.tag == "Player" && this.gameObject.name =="Road2") {
			road1.transform.position = new Vector3 (0, 0, transform.position.z + 350f);
		}
	}
}
