using UnityEngine;

public class Health : MonoBehaviour {
	public float health = 100;

	public void Hit(ProjectileInfo info){
		health -= info.damage.amount;
	}
}
