using UnityEngine;

public class AlienGun : MonoBehaviour {
	public bool grey4;
	public Transform some, sound;
	public GameObject parent;
}
