using UnityEngine;

public class BulletHoleManager : MonoBehaviour {
	public static BulletHoleManager bulletHole;
	public GameObject hole;

	void Awake(){
		bulletHole = this;
	}

	/// <summary>
	/// Places a hole at the hit point, facing along the surface normal.
	/// </summary>
	public void SpawnHole(RaycastHit hit){
		Instantiate(hole, hit.point, Quaternion.LookRotation(hit.normal));
	}
}
