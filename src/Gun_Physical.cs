using UnityEngine;
using System.Collections;

public class Gun_Physical : Gun {

	public GameObject projectile;

	/// <summary>
	/// Launches the projectile at bulletInfo.speed; it is gone after bulletInfo.projectileLifeTime.
	/// </summary>
	protected override void FireOneShot(){
		if(roundsLeft > 0){
			Vector3 direction = muzzlePoint.TransformDirection(Random.Range(-maxSpread, maxSpread) * spread,
			                                 Random.Range(-maxSpread, maxSpread) * spread, 1.0f);
			GameObject shot;
			if(usePooling){
				shot = ObjectPool.pool.GetObjectForType(projectile.name, false);
				shot.transform.position = muzzlePoint.position;
				shot.transform.rotation = muzzlePoint.rotation;
			}else{
				shot = Instantiate(projectile, muzzlePoint.position, muzzlePoint.rotation);
			}
			shot.GetComponent<Rigidbody>().velocity = direction.normalized * bulletInfo.speed;
			StartCoroutine(Remove(shot));

			if(!infinteAmmo){
				roundsLeft--;
				if(roundsLeft <= 0)
					StartCoroutine(Reload());
			}
		}
	}

	IEnumerator Remove(GameObject shot){
		yield return new WaitForSeconds(bulletInfo.projectileLifeTime);
		if(usePooling)
			shot.SetActive(false);
		else
			Destroy(shot);
	}
}
