/*
 * Fires one shot per call, no more often than every fireRate seconds.
 */
using UnityEngine;

public class Gun_SingleShot : Gun_Physical {	
	
	public override void Fire(){
		if(nextFireTime < Time.time){
			FireOneShot();
			
			//update fire time
			nextFireTime = Time.time + fireRate;
		}
	}
	
}
