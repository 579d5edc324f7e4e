using UnityEngine;

public class Obstacle : MonoBehaviour {
	public bool magnet1;
}
