/*
 * Fires a hitscan shot along the muzzle's forward axis with a random offset. Every collider with
 * Health along the whole ray gets the projectile info, and all other colliders it crosses get
 * bullet holes. It then casts back from the farthest hit toward the nearest, so surfaces the ray
 * passed through also get holes on their far side. Last, it shows a tracer, widens the spread and
 * spends a round, reloading when the gun is empty.
 */
using UnityEngine;

public class Gun_Ray : Gun {
	
	public GameObject tracer;
	
	public float maxRange = 500;
	
	protected override void FireOneShot(){
		if(roundsLeft > 0){
			Vector3 position = muzzlePoint.position;
			Quaternion rotation = muzzlePoint.rotation;
			// Offsets are in local space with z fixed at 1; e.g. maxSpread 0.2 and spread 0.5 give
			// sideways offsets within ±0.1 per unit of forward travel.
			Vector3 direction = muzzlePoint.TransformDirection(Random.Range(-maxSpread, maxSpread) * spread, 
			                                 Random.Range(-maxSpread, maxSpread) * spread, 1.0f);  
			// Every collider within maxRange is returned, so one shot reaches all targets on the
			// line.
			RaycastHit[] raycasts = Physics.RaycastAll(position, direction, maxRange);
			// RaycastAll returns hits in no set order; sorting by distance makes index 0 the
			// nearest hit and the last index the farthest, which the reverse cast below relies on.
			System.Array.Sort(raycasts, (a, b) => Vector3.Distance(position, a.point).CompareTo(Vector3.Distance(position, b.point)));
			if(raycasts.Length > 0){
				for (int i = 0; i < raycasts.Length; i++) {
					if(raycasts[i].collider){
						Health health = raycasts[i].collider.GetComponent<Health>();
						if(health){
							//if hit an alive target
							health.Hit(bulletInfo);
						}else{
							//spawn a bullet hole at hit point
							BulletHoleManager.bulletHole.SpawnHole(raycasts[i]);
						}
					}
				}
				
				// The reverse ray starts at the farthest point and points back toward the nearest;
				// with a single hit both points are the same and dist is zero.
				Vector3 dir = (raycasts[0].point - raycasts[raycasts.Length - 1].point).normalized;
				float dist = (raycasts[raycasts.Length - 1].point - raycasts[0].point).magnitude; 
				RaycastHit[] rays = Physics.RaycastAll(raycasts[raycasts.Length - 1].point, dir, dist);
				for (int i = 0; i < rays.Length; i++) {
					// Targets with Health were already hit on the forward pass, so only other
					// surfaces get a second hole.
					Health health = rays[i].collider.GetComponent<Health>();
					if(health){
						continue;
					} else {
						BulletHoleManager.bulletHole.SpawnHole(rays[i]);
					}
				}
			}
			
			if (tracer){
				GameObject tmpTracer;
				// Pooled tracers are reused objects, so their position and rotation are set by
				// hand.
				if(usePooling){
					//spawn tracer using pooling
					tmpTracer = ObjectPool.pool.GetObjectForType(tracer.name, true);
					tmpTracer.transform.position = position;
					tmpTracer.transform.rotation = rotation;
				}else{
					//spawn tracer
					tmpTracer = Instantiate(tracer, position, rotation);
				}
			}
			
			//update spread
			spread += spreadPerShot;
			// Spread is capped at maxSpread.
			if(spread >= maxSpread)
				spread = maxSpread;
			
			//start spread decrease
			if(!spreadDecreasing){
				// The flag keeps a second repeating invocation from starting while one is already
				// running.
				InvokeRepeating("DecreaseSpread", spreadDecreaseTicker, spreadDecreaseTicker);
				spreadDecreasing = true;
			}
			
			//update round left
			if(!infinteAmmo){
				roundsLeft--;
				
				//auto reload if round left <= 0
				if(roundsLeft <= 0)
					StartCoroutine(Reload());
			}
			
		}
	}
}
