/*
 * Handles trigger contact for aliens and for objects typed as Player. An alien touching the player
 * deals damage once on entry by type: Grey1 10, Grey2 20, Grey3 30. While it stays, Grey2, Grey5
 * and Grey6 deal 10, 20 or 30 at most once every 0.5 s. A Player-typed object touching a live
 * enemy spawns a blood effect at the player's current aim target, green or red for the Icosphere,
 * and despawns it after 2 s.
 */
using UnityEngine;
using PathologicalGames;

public class InGameComp : MonoBehaviour {

	public Characters obstacleType;
	public AlienType alienType;
	/// <summary>
	/// nextFire is one value per component, so every collider staying in this trigger shares the
	/// same 0.5 s cadence.
	/// </summary>
	public float nextFire = 0f;
	private float fireRate = .5f;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player" && obstacleType == Characters.Alien && (alienType == AlienType.Grey1 ))
		{
				other.gameObject.GetComponent<PlayerDeath>().ApplyDamagePlayer(10);
		}
		if (other.gameObject.tag == "Player" && obstacleType == Characters.Alien && (alienType == AlienType.Grey2))
		{
				other.gameObject.GetComponent<PlayerDeath>().ApplyDamagePlayer(20);
		}
		if (other.gameObject.tag == "Player" && obstacleType == Characters.Alien && (alienType == AlienType.Grey3))
		{
				other.gameObject.GetComponent<PlayerDeath>().ApplyDamagePlayer(30);
		}
		if (other.gameObject.tag == "Enemy" && obstacleType == Characters.Player)
		{
			// Contact with an enemy whose HP is already 0 or less spawns no blood.
			if (other.gameObject.GetComponent<DamageManager> ().HP > 0) 
			{
				if (other.gameObject.name != "Icosphere") 
				{
					Transform target = GameObject.Find ("Cube").GetComponent<MobileSwipe> ().aimIK.solver.target;
					Transform blood;
					blood = PoolManager.Pools ["Desert"].Spawn ("GreenBlood", target.position, transform.rotation);
					PoolManager.Pools ["Desert"].Despawn (blood, 2);
				} else 
				{
					Transform target = GameObject.Find ("Cube").GetComponent<MobileSwipe> ().aimIK.solver.target;
					Transform blood;
					blood = PoolManager.Pools ["Desert"].Spawn ("RedBlood", target.position, transform.rotation);
					PoolManager.Pools ["Desert"].Despawn (blood, 2);
				}
			}
		}

	}

	void OnTriggerStay(Collider other)
	{
		// Example: nextFire starts at 0, so a Grey5 staying from t=1 hits at about 1.0, 1.5 and
		// 2.0, for 60 damage by t=2.
		if(Time.time > nextFire)
		{
			nextFire = Time.time + fireRate;
			if (other.gameObject.tag == "Player" && obstacleType == Characters.Alien && alienType == AlienType.Grey2)
			{
				other.gameObject.GetComponent<PlayerDeath>().ApplyDamagePlayer(10);
			}
			if (other.gameObject.tag == "Player" && obstacleType == Characters.Alien && alienType == AlienType.Grey5)
			{
				other.gameObject.GetComponent<PlayerDeath>().ApplyDamagePlayer(20);
			}
			if (other.gameObject.tag == "Player" && obstacleType == Characters.Alien && alienType == AlienType.Grey6)
			{
				other.gameObject.GetComponent<PlayerDeath>().ApplyDamagePlayer(30);
			}	
		}
		
	}
}
