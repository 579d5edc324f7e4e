/*
 * Tracks an enemy's hit points and handles its death. Awake stores the starting HP in power, and
 * Dead restores it, so the same pooled object can be hit again after it is reused. Dead turns off
 * the alien's gun and aim and plays one of three death triggers. It also scores the kill through
 * LevelUI and returns the player to running if the player was aiming at this enemy. The scene
 * needs a "Canvas" object with LevelUI and a "Cube" object with MobileSwipe.
 */
using UnityEngine;
using RootMotion.FinalIK;
using PathologicalGames;

public class DamageManager : MonoBehaviour {

	public GameObject dad;
	public GameObject son;
	public int HP = 1000;
	public int power;
	private LevelUI levelUI;
	public AlienType alienType;
	private Transform explode;
	private Transform cubePrefab;
	private Transform deadSound;
	private Transform dead;
	public LineRenderer line;

	public void Awake()
	{
		levelUI = GameObject.Find("Canvas").GetComponent<LevelUI>();
		power = HP;
	}
	
	/// <summary>
	/// Example: with HP 1000, hits of 400 leave 600, then 200, then -200, and the third hit calls
	/// Dead, which sets HP back to 1000.
	/// </summary>
	public void ApplyDamageSpecific(int damage)
	{
		HP -= damage;
		if (HP <= 0) 
		{
			Dead();
		}
	}

	public void Dead()
	{
		HP = power;
		if(alienType == AlienType.Grey4 || alienType == AlienType.Grey5 || alienType == AlienType.Grey6)
		{
			// Grey4 to Grey6 have pooled effect and sound objects held on son's AlienGun, and
			// these go back to the "Desert" pool.
			son.GetComponent<AlienGun>().grey4 = false;
			PoolManager.Pools["Desert"].Despawn(son.GetComponent<AlienGun>().some);
			PoolManager.Pools["Desert"].Despawn(son.GetComponent<AlienGun>().sound);
		}
		if (line)
		{
			line.enabled = false;
		}
		if (alienType == AlienType.Grey1 || alienType == AlienType.Grey2 || alienType == AlienType.Grey3 || alienType == AlienType.Grey4 || alienType == AlienType.Grey5 || alienType == AlienType.Grey6)
		{
			transform.parent.GetComponent<AlienGun>().enabled = false;
			transform.parent.GetComponent<AimIK>().solver.target = null;
			transform.parent.GetComponent<AimIK>().solver.IKPositionWeight = 0f;
			// Random.Range with int bounds excludes the upper bound, so i is 0, 1 or 2 and each
			// death trigger is equally likely.
			int i = Random.Range(0, 3);
			if (i == 0)
			{
				transform.parent.GetComponent<Animator>().SetTrigger("Death");
			}
			if (i == 1)
			{
				transform.parent.GetComponent<Animator>().SetTrigger("RifleDeath");
			}
			if (i == 2)
			{
				transform.parent.GetComponent<Animator>().SetTrigger("DeathFront");
			}
			levelUI.AlienScore(alienType);
			levelUI.noOfKills++;
		}
		GameObject obj = GameObject.Find ("Cube");
		Transform t = obj.GetComponent<MobileSwipe>().aimIK.solver.target;
		if (t != null) {
			// Stops the player's shooting when the current aim target is the Icosphere or belongs
			// to this enemy's dad object.
			if (t.gameObject.name == "Icosphere" || t.parent.GetComponent<AlienGun>().parent == dad) {
				GameObject player = obj.GetComponent<MobileSwipe>().palm.gameObject;
				player.GetComponent<HumanGuns> ().Run ();
				player.GetComponent<HumanGuns> ().gun.GetComponent<Guns> ().fire = false;
				player.GetComponent<HumanGuns> ().gun.GetComponent<Guns> ().fireAssault = false;
			}
		}
		// Once the tag is cleared, taps in HumanGuns.Update, which look for the "Enemy" tag, no
		// longer select this object.
		gameObject.tag = "Untagged";

		if (alienType == AlienType.Grey11 || alienType == AlienType.Grey12)
		{
			levelUI.AlienScore(alienType);
			levelUI.noOfVirus++;
			Transform blood;
			// The red blood effect returns to the pool after 1.5 s, but dad is despawned at once.
			blood = PoolManager.Pools ["Desert"].Spawn ("RedBlood", transform.position, transform.rotation);
			PoolManager.Pools ["Desert"].Despawn (blood, 1.5f);
			PoolManager.Pools["Desert"].Despawn(dad.transform);
		}
	}
}
