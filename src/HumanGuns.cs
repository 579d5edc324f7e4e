/*
 * Drives the player's gun and the animator layers for running and shooting. Start reads
 * SaveManager for the run speed, the selected gun and its upgrades, then points AimIK at that
 * gun's aim transform and calls Run. A tap on an "Enemy" collider aims at it and fires through
 * RunShoot and Shooting. The timer in Update calls Run again when runStart is set. Layers 1 and 2
 * are running and shooting for a "SmallGun", and layers 3 and 4 are the same for "BigGun" and
 * "ShotGun".
 */
using UnityEngine;
using System.Collections;
using RootMotion.FinalIK;
using System.Collections.Generic;

public class HumanGuns : MonoBehaviour {

	public AimIK aimIK;
	public Animator anim;
	public GameObject gun;
	public List <GameObject> guns = new List<GameObject>();
	public List <Transform> aimTransforms = new List<Transform> ();
	public GameObject man;
	public GameObject characterDummy;

	public int defaultGun;
	public GameObject reload;
	public LevelUI canVas;
	public SaveManager save;

	public bool runStart;

	float timer;
	float waitTime = 3f;

	private Vector3 hitPoint;
	GameObject target;
	/// <summary>
	/// Is the set of guns that GunSpecifications has already upgraded.
	/// </summary>
	List<GameObject> upgradedGuns = new List<GameObject>();


	void Start(){
		save = GameObject.Find ("SaveManager").GetComponent<SaveManager> ();
		characterDummy.GetComponent<CharacterMovement>().runSpeed = save.LevelSpeed;
		// SelectedGun indexes guns directly, and GunSpecifications takes three times that index:
		// 0, 3 or 6.
		gun = guns [save.SelectedGun];
		gun.SetActive (true);

		if (save.SelectedGun == 0) {
			GunSpecifications (0);
		}
		if (save.SelectedGun == 1) {
			GunSpecifications (3);
		}
		if (save.SelectedGun == 2) {
			GunSpecifications (6);
		}



		aimIK.solver.transform = gun.GetComponent<Guns> ().aimTransform;

		Run ();
	}

	/// <summary>
	/// GunUpgradeAmount holds three entries per gun from index i: damage, fire rate, ammo. Gun 1
	/// uses 3, 4 and 5. Each gun gets its upgrades once, however often it is selected.
	/// </summary>
	void GunSpecifications(int i)
	{
		if (upgradedGuns.Contains (gun))
			return;
		upgradedGuns.Add (gun);
		// Damage changes only at level 4, where it doubles. Fire rate drops by 0.25, 0.5 or 0.75
		// at levels 2, 3 and 4, and ammo rises by 10, 20 or 40. Any other level changes nothing.
		if (save.GunUpgradeAmount [i] == 2) 
		{
			gun.GetComponent<Guns> ().damage += gun.GetComponent<Guns> ().damage * 0;
		}

		if (save.GunUpgradeAmount [i] == 3) 
		{
			gun.GetComponent<Guns> ().damage += gun.GetComponent<Guns> ().damage * 0;
		}

		if (save.GunUpgradeAmount [i] == 4) 
		{
			gun.GetComponent<Guns> ().damage += gun.GetComponent<Guns> ().damage;
		}

		if (save.GunUpgradeAmount [i+1] == 2) 
		{
			gun.GetComponent<Guns> ().fireRate -= 0.25f;
		}

		if (save.GunUpgradeAmount [i+1] == 3) 
		{
			gun.GetComponent<Guns> ().fireRate -= 0.5f;
		}

		if (save.GunUpgradeAmount [i+1] == 4) 
		{
			gun.GetComponent<Guns> ().fireRate -= 0.75f;
		}

		if (save.GunUpgradeAmount [i+2] == 2) 
		{
			gun.GetComponent<Guns> ().ammo += 10;
		}

		if (save.GunUpgradeAmount [i+2] == 3) 
		{
			gun.GetComponent<Guns> ().ammo += 20;
		}

		if (save.GunUpgradeAmount [i+2] == 4) 
		{
			gun.GetComponent<Guns> ().ammo += 40;
		}

	}

	void Update () {
			if (Input.GetMouseButtonDown(0))
		{
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				// Only colliders tagged "Enemy" within 100000 units along the tap ray are aimed
				// at, and the hit point and object go to Shooting.
				if (Physics.Raycast (ray, out hit, 100000f)) 
				{
					if (hit.collider.gameObject.tag == "Enemy") 
					{
						hitPoint = hit.point;
						aimIK.solver.target = hit.transform;
						target = hit.collider.gameObject;
						RunShoot ();
						runStart = false;
					}
				}
		}
			// The timer wraps every 3 s whether or not a shot happened, so Run can follow a shot
			// after anything from one frame up to 3 s.
			timer += Time.deltaTime;
			if (timer > waitTime) 
			{
				if (runStart) 
				{
					Run ();
				}
				timer = 0f;
			}
		

			// The S and N keys call RunShoot and Run directly.
			if (Input.GetKeyDown (KeyCode.S)) 
			{
				RunShoot ();
			}
			if (Input.GetKeyDown (KeyCode.N)) 
			{
				Run ();
			}
	}

	/// <summary>
	/// Deactivates the old gun before activating the new one, so only the selected gun stays
	/// active.
	/// </summary>
	public void GunChanger()
	{
		
		gun.SetActive (false);
		gun = guns [save.SelectedGun]; 
		gun.SetActive (true);

		if (save.SelectedGun == 0) 
		{
			GunSpecifications (0);
		}

		if (save.SelectedGun == 1) 
		{
			GunSpecifications (3);
		}
		if (save.SelectedGun == 2) 
		{
			GunSpecifications (6);
		}
		aimIK.solver.transform = gun.GetComponent<Guns> ().aimTransform;
		Run ();
	}

	public void ReloadGun()
	{
		// Example: with 50 in reserve and 30 ammo per clip, the clip gets 30 and 20 are left; with
		// 20 in reserve the clip gets 20 and 0 are left; with 0 only the reload prompt hides.
		if (canVas.bulletMax.valueCurrent >= gun.GetComponent<Guns> ().ammo) 
		{
			canVas.bullet.valueCurrent = gun.GetComponent<Guns> ().ammo;
			canVas.bulletMax.valueCurrent -= gun.GetComponent<Guns> ().ammo;
		}
		else if(canVas.bulletMax.valueCurrent < gun.GetComponent<Guns> ().ammo && canVas.bulletMax.valueCurrent > 0)
		{
			canVas.bullet.valueCurrent = canVas.bulletMax.valueCurrent;
			canVas.bulletMax.valueCurrent -= canVas.bullet.valueCurrent;
		}
		reload.SetActive (false);
	}

	public void RunShoot()
	{
		// Turns on the shooting layer and full aim weight for the gun's tag, and does nothing for
		// any other tag.
		if (gun.tag == "SmallGun") 
		{
			anim.SetLayerWeight (1, 0f);
			anim.SetLayerWeight (2, 1f);
			anim.SetLayerWeight (3, 0f);
			anim.SetLayerWeight (4, 0f);
			aimIK.solver.IKPositionWeight =  1f;
			Shooting ();
		}

		if (gun.tag == "BigGun" || gun.tag == "ShotGun") 
		{
			anim.SetLayerWeight (1, 0f);
			anim.SetLayerWeight (2, 0f);
			anim.SetLayerWeight (3, 0f);
			anim.SetLayerWeight (4, 1f);
			aimIK.solver.IKPositionWeight = 1f;
			Shooting ();
		}
	}

	public void Run()
	{
		if (gun.tag == "SmallGun") 
		{
			aimIK.solver.IKPositionWeight = 0f;
			anim.SetLayerWeight (1, 1f);
			anim.SetLayerWeight (2, 0f);
			anim.SetLayerWeight (3, 0f);
			anim.SetLayerWeight (4, 0f);
		}

		if (gun.tag == "BigGun" || gun.tag == "ShotGun") 
		{
			
			aimIK.solver.IKPositionWeight = 0f;
			anim.SetLayerWeight (1, 0f);
			anim.SetLayerWeight (2, 0f);
			anim.SetLayerWeight (3, 1f);
			anim.SetLayerWeight (4, 0f);
		}
		// Each call starts its own coroutine, which sets runSpeed back to LevelSpeed after 1.5 s.
		StartCoroutine (Speed ());
	}

	void Shooting()
	{
		// "SmallGun" and "ShotGun" use Fire, and "BigGun" uses FireAssault.
		if (gun.tag == "SmallGun" || gun.tag == "ShotGun") {
			gun.GetComponent<Guns> ().Fire (hitPoint,target);
		}
		if (gun.tag == "BigGun") {
			gun.GetComponent<Guns> ().FireAssault (hitPoint,target);
		}
	}

	IEnumerator Speed()
	{
		yield return new WaitForSeconds (1.5f);
		characterDummy.GetComponent<CharacterMovement> ().runSpeed = save.LevelSpeed;
	}
}
