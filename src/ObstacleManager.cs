using UnityEngine;

public class ObstacleManager : MonoBehaviour {
	public GameObject[] spawnPoints;
}
