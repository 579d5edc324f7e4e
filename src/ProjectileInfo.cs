using UnityEngine;

/// <summary>
/// Serializable so it appears as a nested, editable field in the Inspector.
/// </summary>
[System.Serializable]
public class ProjectileInfo {
	
	//owner
	public GameObject owner;
	
	//name
	public string name;
	
	//damage
	public Damage damage = new Damage();
	
	//force
	public float force;
	
	//penetration
	public int maxPenetration;

	//spread
	public float maxSpread;
	public float spread;
	
	//projectile speed
	public float speed;
		
	//whether to use pooling
	public bool usePool;
	
	//projectile life time
	public float projectileLifeTime;
}
