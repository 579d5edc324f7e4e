using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the weapons: rounds, reload, spread and the projectile each shot carries.
/// </summary>
public class Gun : MonoBehaviour {
	public int roundsLeft = 30, clipSize = 30;
	public float reloadTime = 1f;
	public Transform muzzlePoint;
	public float maxSpread = 0.1f, spread, spreadPerShot = 0.01f, spreadDecreaseTicker = 0.1f;
	public bool spreadDecreasing, infinteAmmo, usePooling;
	public ProjectileInfo bulletInfo = new ProjectileInfo();
	public float fireRate = 0.1f, nextFireTime;

	public virtual void Fire(){
		FireOneShot();
	}

	protected virtual void FireOneShot(){
	}

	protected IEnumerator Reload(){
		yield return new WaitForSeconds(reloadTime);
		roundsLeft = clipSize;
	}

	void DecreaseSpread(){
		spread -= spreadPerShot;
		if(spread <= 0){
			spread = 0;
			CancelInvoke("DecreaseSpread");
			spreadDecreasing = false;
		}
	}
}
