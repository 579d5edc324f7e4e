/*
 * Drives a character's pistol or assault fire on each physics step from flags set by Fire and
 * FireAssault, which also store the aim point and target and set the character's run speed to 1.
 * Each shot spends one bullet and adds one to the score on the level UI, launches a pooled bullet
 * toward the stored point, applies damage straight to the target's DamageManager and plays a
 * pooled sound if the saved setting allows. Assault fire is a two-round burst, with the second
 * round fired from a coroutine after the muzzle flash. With no bullets left the reload object is
 * shown and palm.Run is called.
 */
using PathologicalGames;
using UnityEngine;
using System.Collections;

public class Guns : MonoBehaviour {

    public GameObject bulletSpawn;
    public GameObject characterDummy;
    public Renderer muzzle;
    public Light muzzleLight;
    public Transform aimTransform;

    public int damage = 100;
    public bool fire;
    public bool fireAssault;
    public bool Pistol;
    public bool Revolver;
    public  float fireRate = 1.0F;
    public int ammo = 10;
    public float speed = 10.0F;

    public AudioClip gunSound;

    /// <summary>
    /// Seconds the muzzle renderer stays visible; also the gap between the two rounds of an assault
    /// burst.
    /// </summary>
    public float muzzleWait = 0.02f;
    Vector3 pistolHitPoint;
    Vector3 assaultHitPoint;
    GameObject target;
    /// <summary>
    /// Game time before which no new shot may fire; pistol and assault fire share it.
    /// </summary>
    float nextFire = 0.0F;
    public LevelUI levelUiCanvas;
    public HumanGuns palm;
    public GameObject Reload;

    void FixedUpdate()
    {
        // Checked every step, so the reload object appears as soon as the count reaches zero,
        // whether or not the character is firing.
        if (levelUiCanvas.bullet.valueCurrent <= 0)
        {
            Reload.SetActive(true);

        }

        // Nothing in this class clears fire, so once it is set the pistol fires again each time
        // nextFire passes.
        if (fire)
        {

            if (Time.time > nextFire)
            {

                    if (levelUiCanvas.bullet.valueCurrent > 0)
                    {
                        // e.g. fireRate 1 and a shot at time 10 allow the next shot just after 11.
                        nextFire = Time.time + fireRate;
                        Transform pistolBullet = PoolManager.Pools["Desert"].Spawn("PistolBullet", bulletSpawn.transform.position, bulletSpawn.transform.rotation);
                        levelUiCanvas.bullet.valueCurrent -= 1;
                        levelUiCanvas.score.valueCurrent += 1;
                        // The bullet only flies toward the stored point; damage is applied
                        // directly on the next line, not by the bullet reaching the target.
                        pistolBullet.gameObject.GetComponent<Rigidbody>().velocity = (pistolHitPoint - bulletSpawn.transform.position).normalized * speed;
                        // The target is the object last passed to Fire or FireAssault and must
                        // carry a DamageManager.
                        target.GetComponent<DamageManager>().ApplyDamageSpecific(damage);
                        // The bullet goes back to the pool after 4 seconds, not on impact.
                        PoolManager.Pools["Desert"].Despawn(pistolBullet, 4f);



                    // Pistol and Revolver are checked separately, so with both set both sounds
                    // play.
                    if (Pistol && palm.save.Sound)
                        {
                            Transform pistolSound = PoolManager.Pools["Desert"].Spawn("PistolSound", transform.position, transform.rotation);
                            PoolManager.Pools["Desert"].Despawn(pistolSound, 2f);
                        }
                        if (Revolver && palm.save.Sound)
                        {
                            Transform revolverSound = PoolManager.Pools["Desert"].Spawn("RevolverSound", transform.position, transform.rotation);
                            PoolManager.Pools["Desert"].Despawn(revolverSound, 2f);
                        }
                        muzzle.enabled = true;
                        StartCoroutine(Muzzles());

                    }
                    else if (levelUiCanvas.bullet.valueCurrent <= 0)
                    {
                        palm.Run();
                    }
                
            }
        }

        if (fireAssault)
        {

            if (Time.time > nextFire)
            {

                if (levelUiCanvas.bullet.valueCurrent > 0)
                {
                    // Assault bursts wait an extra half second: with fireRate 1 and muzzleWait
                    // 0.02, the rounds go at 10 and 10.02 and the next burst comes after 11.5.
                    nextFire = Time.time + fireRate + 0.5F;
                    Transform assaultBullet = PoolManager.Pools["Desert"].Spawn("PistolBullet", bulletSpawn.transform.position, bulletSpawn.transform.rotation);
                    levelUiCanvas.bullet.valueCurrent -= 1;
                    levelUiCanvas.score.valueCurrent += 1;
                    assaultBullet.gameObject.GetComponent<Rigidbody>().velocity = (assaultHitPoint - bulletSpawn.transform.position).normalized * speed;
                    target.GetComponent<DamageManager>().ApplyDamageSpecific(damage);
                    PoolManager.Pools["Desert"].Despawn(assaultBullet, 4f);


                    if (palm.save.Sound)
                    {
                        Transform ak47Sound = PoolManager.Pools["Desert"].Spawn("AK47Sound", transform.position, transform.rotation);
                        PoolManager.Pools["Desert"].Despawn(ak47Sound, 2f);
                    }

                    muzzle.enabled = true;
                    // The hit point is a Vector3 passed by value, so a later FireAssault call does
                    // not move this burst's second round.
                    StartCoroutine(MuzzlesAssault(assaultHitPoint));

                }
                else if (levelUiCanvas.bullet.valueCurrent <= 0)
                {
                    palm.Run();
                }
            }
        }

    }

    public void Fire(Vector3 hit, GameObject obj)
    {
        fire = true;
        pistolHitPoint = hit;
        target = obj;
        // Every call sets the dummy's run speed to 1, so firing slows the character.
        characterDummy.GetComponent<CharacterMovement>().runSpeed = 1;

    }

    public void FireAssault(Vector3 hit, GameObject obj)
    {
        fireAssault = true;
        assaultHitPoint = hit;
        target = obj;
        characterDummy.GetComponent<CharacterMovement>().runSpeed = 1;

    }

    /// <summary>
    /// Turns the muzzle flash off after muzzleWait seconds.
    /// </summary>
    IEnumerator Muzzles()
    {

        yield return new WaitForSeconds(muzzleWait);
        muzzle.enabled = false;

    }

    /// <summary>
    /// Second round of an assault burst; ammo is checked again because the first round may have
    /// used the last one, and the round is dropped if the first one's kill stopped the burst.
    /// </summary>
    IEnumerator MuzzlesAssault(Vector3 hit)
    {

        yield return new WaitForSeconds(muzzleWait);
        muzzle.enabled = false;

        // This path does not touch nextFire, so the burst's cooldown comes only from the first
        // round.
        if (fireAssault && levelUiCanvas.bullet.valueCurrent > 0)
        {
            Transform assaultBullet = PoolManager.Pools["Desert"].Spawn("PistolBullet", bulletSpawn.transform.position, bulletSpawn.transform.rotation);
            levelUiCanvas.bullet.valueCurrent -= 1;
            levelUiCanvas.score.valueCurrent += 1;
            assaultBullet.gameObject.GetComponent<Rigidbody>().velocity = (hit - bulletSpawn.transform.position).normalized * speed;
            target.GetComponent<DamageManager>().ApplyDamageSpecific(damage);
            PoolManager.Pools["Desert"].Despawn(assaultBullet, 4f);



            if (palm.save.Sound)
            {
                Transform ak47Sound = PoolManager.Pools["Desert"].Spawn("AK47Sound", transform.position, transform.rotation);
                PoolManager.Pools["Desert"].Despawn(ak47Sound, 2f);
            }

            StartCoroutine(Muzzles());

        }
        else if (levelUiCanvas.bullet.valueCurrent <= 0)
        {
            palm.Run();
        }

    }
}
