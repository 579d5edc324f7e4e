/*
 * Runs the in-level HUD and game flow for both level mode and infinite mode, working from the
 * scene's SaveManager, the PH reference and a set of EnergyBar counters. Start picks the player
 * character, restores persisted bullet counts from an ES2 file and seeds distance tracking.
 * FixedUpdate then hands random gold and gem amounts to PH, adds up distance in infinite mode and
 * opens the pause panel on Escape. Pickup and alien callbacks add to the score and run counters,
 * which the end, death, revive and menu methods copy into SaveManager or ES2 before they switch
 * panels, change Time.timeScale or load a scene. The inventory methods spend PH.InventoryAmount
 * entries to start timed power-up objects and score multipliers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using PathologicalGames;

/// <summary>
/// Several methods stop time by setting Time.timeScale to 0, and every path that leaves a panel or
/// loads a scene sets it back to 1, because the value carries across scene loads.
/// </summary>
public class LevelUI : MonoBehaviour
{
    public EnergyBar portalCollectionCount;
    /// <summary>
    /// Each bar's valueCurrent serves as the live counter that the HUD shows, so the methods below
    /// change these values directly instead of keeping separate totals.
    /// </summary>
    public EnergyBar crystalCount, crystalCountInfinite, anti, gem, gold, health, bullet, bulletMax, score, distance;
    public GameObject distanceObj;
    public PrefabHolder PH;
    //Power Ups
    public GameObject magnet, shield, cloak, freezer, antiDouble, antiTriple, goldDouble, goldTriple, gemDouble, gemTriple, scoreDouble, scoreTriple, PlayerCollider;
    /// <summary>
    /// BulletReload[0] and [2] are the two possible runners, whose positions feed distance
    /// tracking, and [1] and [3] are their out-of-bullets indicators; players and gunsguns only
    /// gate the cloak material swaps.
    /// </summary>
    public GameObject[] BulletReload, players, gunsguns; // used for bullet check
    /// <summary>
    /// Last random amounts passed to GoldGem; they keep their old values when PH.w matches none of
    /// the branches in FixedUpdate.
    /// </summary>
    int golder, gemer;
    public SkinnedMeshRenderer[] cloakMeshRenderer;
    public MeshRenderer[] gunMeshRenderer;
    /// <summary>
    /// Indexed together with cloakMeshRenderer: renderer 3 takes slot 1 of cloakMaterial2, while
    /// cloakMaterial1 supplies one material per renderer index.
    /// </summary>
    public Material[] cloakMaterial1, cloakMaterial2,cloakMaterial3;
    //Store bars
    public int scoremultiplier = 1;
    //Inventory
    public GameObject Inventory;
    public Text[] InventoryTexts;
    /// <summary>
    /// Both arrays are indexed by inventory slot number; for multiplier items, a doubler's slot
    /// must sit just before its tripler's slot, because GameInventoryUsage clears the flag at
    /// number+1 or number-1.
    /// </summary>
    public ObstacleCategory[] obstacleType;
    public bool[] obstacleTypeBool;
    //End Game;
    public GameObject GameLevelEnd, GameInfiniteEnd;
    //Pause, revive, video Ad
    public GameObject Pause, Revive;
    //Data Display
    public EnergyBar portalCollectionBar;
    /// <summary>
    /// goldgem enables the timed roll in FixedUpdate; goldPActivated and gemPActivated force a
    /// fresh roll on every physics step while they are set.
    /// </summary>
    public bool goldgem = true, goldPActivated, gemPActivated;
    public float nextFire;
    /// <summary>
    /// Counts for the current run only; they are merged into saved totals by LevelScorePoster or
    /// InfiniteScore.
    /// </summary>
    public int noOfKills, noOfVirus, antidotes, gems, golds;
    /// <summary>
    /// Totals read back from the ES2 file before adding this run's counts; when a tag is missing
    /// they keep their previous value, which starts at 0.
    /// </summary>
    int antidoteStore, goldStore, gemStore;
    /// <summary>
    /// Slots 0–6 hold level-mode results and slots 7–15 hold infinite-mode results, including the
    /// best score in slot 8 and the best distance in slot 15.
    /// </summary>
    public EnergyBar[] LevelModeEndBars;
    //End Result
    public GameObject[] PortalObjs;
    public GameObject PortalPoints, Portal20;
    public Transform light1, light2;
    //Unlock Pills
    public GameObject GunsCollection;
    public GameObject[] GunsLockText, GunsSelectText, GunsSelectedText;
    public MobileSwipe cubePlayer;
    public GameObject loading;
    public EnergyBar crys, crysInfinite;
    private SaveManager save;
    void Start()
    {
        // A GameObject named exactly "SaveManager" must exist in the loaded scene, or every later
        // use of save fails.
        save = GameObject.Find("SaveManager").GetComponent<SaveManager>();

        if (save.InfinityOn)
        {
            cubePlayer.PlayerSet(save.SelectedCharacter);
        }
        // In level mode the character follows the level's label, and the labels must match
        // character for character, inner spacing included; any other label leaves PlayerSet
        // uncalled.
        if (!save.InfinityOn)
        {
            LevelClass levelClass = save.list[save.levelPresent];
            string label = levelClass.levelName;
            if (label == "Desert (Single Lane)" || label == "Desert    (Two Lanes)" || label == "Desert   (Three Lanes)" || label == "Desert   (Four Lanes)" || label == "Tutorial")
            {
                cubePlayer.PlayerSet(0);
            }
            else if (label == "Forest (Single Lane)" || label == "Forest    (Two Lanes)" || label == "Forest   (Three Lanes)" || label == "Forest    (Four Lanes)")
            {
                cubePlayer.PlayerSet(1);
            }
        }
        // Persisted bullet counts replace the inspector values only when their tags exist in the
        // file, so a fresh install keeps the scene defaults.
        if (ES2.Exists(fileLocationStore + "?tag=bullet"))
        {
            bullet.valueCurrent = ES2.Load<int>(fileLocationStore + "?tag=bullet");
        }
        if (ES2.Exists(fileLocationStore + "?tag=bulletMax"))
        {
            bulletMax.valueCurrent = ES2.Load<int>(fileLocationStore + "?tag=bulletMax");
        }
        if (save.InfinityOn)
        {
            distanceObj.SetActive(true);
            distance.valueCurrent = 0;
        }
        // With an empty magazine, the reload indicator is shown for whichever runner object is
        // active.
        if(bullet.valueCurrent <= 0)
        {
            if (BulletReload[0].activeSelf)
                BulletReload[1].SetActive(true);
            if (BulletReload[2].activeSelf)
                BulletReload[3].SetActive(true);
        }
        // Seeds the reference point for distance tracking; if both runners are active, the second
        // one wins because it is assigned last.
        if (BulletReload[0].activeSelf)
            lastPos = BulletReload[0].transform.position;
        if (BulletReload[2].activeSelf)
            lastPos = BulletReload[2].transform.position;
    }

    void FixedUpdate()
    {

        // With Random.Range on floats, the next roll comes 8 to 15 seconds later, measured in
        // scaled time.
        if (goldgem && Time.time > nextFire)
        {
            nextFire = Time.time + UnityEngine.Random.Range(8f, 15f);
            // Random.Range on ints excludes its upper bound, so for PH.w == 5 golder falls in 0–6
            // and gemer in 0–5; a 0 clears the matching PH flag inside GoldGem.
            if (PH.w == 5)
            {
                golder = UnityEngine.Random.Range(0, 7);
                gemer = UnityEngine.Random.Range(0, 6);
            }
            else if (PH.w == 4)
            {
                golder = UnityEngine.Random.Range(0, 5);
                gemer = UnityEngine.Random.Range(0, 5);
            }
            else if (PH.w == 3)
            {
                golder = UnityEngine.Random.Range(0, 4);
                gemer = UnityEngine.Random.Range(0, 3);
            }
            else if (PH.w == 2)
            {
                golder = UnityEngine.Random.Range(0, 2);
                gemer = UnityEngine.Random.Range(0, 2);
            }
            GoldGem(golder, gemer);
        }
        //Power Activation Condition

        if (goldPActivated)
        {
            if (PH.w == 5)
            {
                golder = UnityEngine.Random.Range(0, 7);
                gemer = 0;
            }
            else if (PH.w == 4)
            {
                golder = UnityEngine.Random.Range(0, 5);
                gemer = 0;
            }
            else if (PH.w == 3)
            {
                golder = UnityEngine.Random.Range(0, 4);
                gemer = 0;
            }
            else if (PH.w == 2)
            {
                golder = UnityEngine.Random.Range(0, 2);
                gemer = 0;
            }
            GoldGem(golder, gemer);
        }
        // Mirror of the gold case: golder is forced to 0, so PH.GoldBool is cleared on each step.
        if (gemPActivated)
        {
            if (PH.w == 5)
            {
                golder = 0;
                gemer = UnityEngine.Random.Range(0, 6);
            }
            else if (PH.w == 4)
            {
                golder = 0;
                gemer = UnityEngine.Random.Range(0, 5);
            }
            else if (PH.w == 3)
            {
                golder = 0;
                gemer = UnityEngine.Random.Range(0, 3);
            }
            else if (PH.w == 2)
            {
                golder = 0;
                gemer = UnityEngine.Random.Range(0, 2);
            }
            GoldGem(golder, gemer);
        }
        // When both flags are set, the two calls above each clear the other flag, and this third
        // call decides the final PH state with both values rolled together.
        if (goldPActivated && gemPActivated)
        {
            if (PH.w == 5)
            {
                golder = UnityEngine.Random.Range(0, 7);
                gemer = UnityEngine.Random.Range(0, 6);
            }
            else if (PH.w == 4)
            {
                golder = UnityEngine.Random.Range(0, 5);
                gemer = UnityEngine.Random.Range(0, 5);
            }
            else if (PH.w == 3)
            {
                golder = UnityEngine.Random.Range(0, 4);
                gemer = UnityEngine.Random.Range(0, 3);
            }
            else if (PH.w == 2)
            {
                golder = UnityEngine.Random.Range(0, 2);
                gemer = UnityEngine.Random.Range(0, 2);
            }
            GoldGem(golder, gemer);
        }
        // Adds up the straight-line step between physics ticks; for example, 0.2 units per tick
        // over 50 ticks adds 10 units.
        if (save.InfinityOn)
        {
            if (BulletReload[0].activeSelf)
            {
                distanceTravelled += Vector3.Distance(BulletReload[0].transform.position, lastPos);
                lastPos = BulletReload[0].transform.position;
            }
            if (BulletReload[2].activeSelf)
            {
                distanceTravelled += Vector3.Distance(BulletReload[2].transform.position, lastPos);
                lastPos = BulletReload[2].transform.position;
            }
            // The cast drops the fraction, so 10.9 units shows as 10.
            distance.valueCurrent = (int)distanceTravelled;
        }
        // FixedUpdate does not run while Time.timeScale is 0, so this check only runs while the
        // game is unpaused.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause.SetActive(true);
            Time.timeScale = 0;
        }
    }
    public void End()
    {
            // Shows the first PH.levelEndSteps portal objects, plus the last one in every case;
            // levelEndSteps must not exceed PortalObjs.Length.
            for (int i = 0; i < PH.levelEndSteps; i++)
            {
            PortalObjs[i].SetActive(true);
            }
        PortalObjs[PortalObjs.Length - 1].SetActive(true);
       
        PH.ip1 = 1000;
        PH.iportal1 = 1000;
    }
    public void EndWait()
    {
        // Replaces the whole powers list with the single pooled "Power20" prefab from the "Desert"
        // pool, so that pool and prefab must be registered in PoolManager.
        PH.powers.Clear();
        PH.powers.Add(PoolManager.Pools["Desert"].prefabs["Power20"].gameObject);
        PH.PortalEndBool = true;
    }
    //Create the PowerUp - GOld and Gem
    void GoldGem(int goldTemp, int gemTemp)
    {
        // A 0 only clears the flag and leaves PH.gold at its last positive value; callers never
        // pass negatives, because the random ranges start at 0.
        if (goldTemp == 0)
         PH.GoldBool = false;
        else if (goldTemp > 0)
        {
            PH.GoldBool = true;
            PH.gold = goldTemp;
        }
        if (gemTemp == 0)
        PH.GemBool = false;
        else if (gemTemp > 0)
        {
            PH.GemBool = true;
            PH.gem = gemTemp;
        }
    }
    //Interface Tab
    public void LevelInterface(ObstacleCategory obs)
    {
        // Each collectible raises its bar and its run counter by one and adds 1 × scoremultiplier
        // to the score, so an antidote under a score tripler adds 3.
        if (obs == ObstacleCategory.Antidote)
        {
            anti.valueCurrent++;
            score.valueCurrent += 1 * scoremultiplier;
            antidotes++;
        }
        if (obs == ObstacleCategory.Gem)
        {
            gem.valueCurrent++;
            score.valueCurrent += 1 * scoremultiplier;
            gems++;
        }
        if (obs == ObstacleCategory.Gold)
        {
            gold.valueCurrent++;
            score.valueCurrent += 1 * scoremultiplier;
            golds++;
        }
        // Power-up pickups add 10 × scoremultiplier, for example 20 under a score doubler;
        // categories not listed here add no score.
        if (obs == ObstacleCategory.Health || obs == ObstacleCategory.Magnet || obs == ObstacleCategory.Shield || obs == ObstacleCategory.CloakPower || obs == ObstacleCategory.Freezer || obs == ObstacleCategory.Bullets || obs == ObstacleCategory.DoublerAntidote || obs == ObstacleCategory.TriplerAntidote || obs == ObstacleCategory.DoublerGold || obs == ObstacleCategory.TriplerGold || obs == ObstacleCategory.DoublerGem || obs == ObstacleCategory.TriplerGem || obs == ObstacleCategory.DoublerScore || obs == ObstacleCategory.TriplerScore)
        {
            score.valueCurrent += 10 * scoremultiplier;
        }
    }
    /// <summary>
    /// Maps each alien type to a factor; types not listed here score nothing.
    /// </summary>
    public void AlienScore(AlienType greys)
    {
        if (greys == AlienType.Grey1)
            AlienScoreRepeater(1);
        if (greys == AlienType.Grey2)
            AlienScoreRepeater(2);
        if (greys == AlienType.Grey3)
            AlienScoreRepeater(3);
        if (greys == AlienType.Grey4)
            AlienScoreRepeater(4);
        if (greys == AlienType.Grey5)
            AlienScoreRepeater(6);
        if (greys == AlienType.Grey6)
            AlienScoreRepeater(6);
        if (greys == AlienType.Grey11)
            AlienScoreRepeater(3);
        if (greys == AlienType.Grey12)
            AlienScoreRepeater(4);
    }
    void AlienScoreRepeater(int multiplier)
    {
        // For example, Grey4 under a score doubler adds 10 × 4 × 2 = 80.
        score.valueCurrent += 10 * multiplier * scoremultiplier;
    }
    public void LevelScorePoster()
    {
        // Unlocks the entry after the current level, so save.levelInformation must hold an element
        // at il + 1.
        int il = PH.presentLevelCount;
        save.levelInformation[il + 1].active = true;
        save.levelInformation[il].presentScore = score.valueCurrent;
        // The best score is raised only on a strict improvement; an equal score leaves it
        // unchanged.
        if (save.levelInformation[il].presentScore > save.levelInformation[il].bestScore)
        {
            save.levelInformation[il].bestScore = save.levelInformation[il].presentScore;
        }
        save.levelInformation[il].noOfKills = noOfKills;
        save.levelInformation[il].noOfVirus = noOfVirus;
        save.levelInformation[il].noOfAntidote = antidotes;
        save.levelInformation[il].noOfGold = golds;
        save.levelInformation[il].noOfGem = gems;

        // Adds the run's counts to the stored totals, for example 40 saved plus 7 this run saves
        // 47.
        if (ES2.Exists(fileLocationStore + "?tag=Antidote"))
        {
            antidoteStore = ES2.Load<int>(fileLocationStore + "?tag=Antidote");
        }
        ES2.Save(antidoteStore + antidotes, fileLocationStore + "?tag=Antidote");
        if (ES2.Exists(fileLocationStore + "?tag=Gold"))
        {
            goldStore = ES2.Load<int>(fileLocationStore + "?tag=Gold");
        }
        ES2.Save(goldStore + golds, fileLocationStore + "?tag=Gold");
        if (ES2.Exists(fileLocationStore + "?tag=Gem"))
        {
            gemStore = ES2.Load<int>(fileLocationStore + "?tag=Gem");
        }
        ES2.Save(gemStore + gems, fileLocationStore + "?tag=Gem");
        // Bullet counts are written back so the next Start restores them.
        ES2.Save(bullet.valueCurrent, fileLocationStore + "?tag=bullet");
        ES2.Save(bulletMax.valueCurrent, fileLocationStore + "?tag=bulletMax");

        // Commits the levelInformation changes made above.
        save.Save();
    }
    public void LevelModeEnd()
    {
        // Level mode only fills bars 0–6; the infinite branch also updates best score and best
        // distance in save.infiniteInformation in memory, and InfiniteScore later persists them.
        if (!save.InfinityOn)
        {
            LevelModeEndBars[0].valueCurrent = PH.presentLevelCount;
            LevelModeEndBars[1].valueCurrent = score.valueCurrent;
            LevelModeEndBars[2].valueCurrent = noOfKills;
            LevelModeEndBars[3].valueCurrent = noOfVirus;
            LevelModeEndBars[4].valueCurrent = antidotes;
            LevelModeEndBars[5].valueCurrent = golds;
            LevelModeEndBars[6].valueCurrent = gems;
        }
        else
        {
            LevelModeEndBars[7].valueCurrent = score.valueCurrent;
            // For example, a score of 120 against a best of 100 raises the best to 120 and shows
            // 120 in bar 8; a score of 90 shows the stored 100.
            if (score.valueCurrent > save.infiniteInformation[6])
            {
                save.infiniteInformation[6] = score.valueCurrent;
                LevelModeEndBars[8].valueCurrent = score.valueCurrent;
            }
            else
                LevelModeEndBars[8].valueCurrent = save.infiniteInformation[6];
            LevelModeEndBars[9].valueCurrent = noOfKills;
            LevelModeEndBars[10].valueCurrent = noOfVirus;
            LevelModeEndBars[11].valueCurrent = antidotes;
            LevelModeEndBars[12].valueCurrent = golds;
            LevelModeEndBars[13].valueCurrent = gems;
            LevelModeEndBars[14].valueCurrent = distance.valueCurrent;
            if (distance.valueCurrent > save.infiniteInformation[8])
            {
                save.infiniteInformation[8] = distance.valueCurrent;
                LevelModeEndBars[15].valueCurrent = distance.valueCurrent;
            }
            else
                LevelModeEndBars[15].valueCurrent = save.infiniteInformation[8];
        }
    }
    public void Paused()
    {
        Time.timeScale = 0;
        Pause.SetActive(true);
    }
    public void Dead()
    {
        // Forces HP to 0 so the check in Death treats the player as dead, and infinite mode
        // computes its results panel values before the delay starts.
        PlayerCollider.GetComponent<PlayerDeath>().HP = 0;
        if (save.InfinityOn)
        {
            LevelModeEnd();
        }
        StartCoroutine(Death());
    }
    public void InfiniteScore()
    {
        // Slots 0–5 accumulate lifetime totals and slot 7 counts runs; slots 6 and 8 are copied
        // from bars 8 and 15, so LevelModeEnd must have run first.
        save.infiniteInformation[0] += score.valueCurrent;
        save.infiniteInformation[1] += noOfKills;
        save.infiniteInformation[2] += noOfVirus;
        save.infiniteInformation[3] += antidotes;
        save.infiniteInformation[4] += golds;
        save.infiniteInformation[5] += gems;
        save.infiniteInformation[6] = LevelModeEndBars[8].valueCurrent;
        save.infiniteInformation[7]++;
        save.infiniteInformation[8] = LevelModeEndBars[15].valueCurrent;
        save.Save();
    }
    IEnumerator Death()
    {
        // WaitForSeconds uses scaled time, so the delay only elapses while Time.timeScale is above
        // 0.
        yield return new WaitForSeconds(1.5f);
        // The panels open only if HP is still at or below 0 after the delay.
        if (!save.InfinityOn && PlayerCollider.GetComponent<PlayerDeath>().HP <= 0)
        {
            Revive.SetActive(true);
            Time.timeScale = 0;

        }
        if (save.InfinityOn && PlayerCollider.GetComponent<PlayerDeath>().HP <= 0)
        {
            GameInfiniteEnd.SetActive(true);
            Time.timeScale = 0;
        }
        // Bullet counts are saved whether or not a panel opened.
        ES2.Save(bullet.valueCurrent, fileLocationStore + "?tag=bullet");
        ES2.Save(bulletMax.valueCurrent, fileLocationStore + "?tag=bulletMax");
        if (!save.InfinityOn)
            crystalCount.valueCurrent = save.Crystals;
        else
            crystalCountInfinite.valueCurrent = save.Crystals;
        // Shows how many portal items remain, for example 20 max minus 13 collected gives 7.
        portalCollectionBar.valueCurrent = portalCollectionCount.valueMax - portalCollectionCount.valueCurrent;
    }
    public void DeadPlayAgain()
    {
        // Time has to be running again before the load, because the timeScale value persists
        // across scenes.
        Time.timeScale = 1;

        // Infinite mode commits its stats; level mode stores the current level so that scene 2
        // replays it.
        if (save.InfinityOn)
        {
            InfiniteScore();
        }
        else
            save.levelPresent = PH.presentLevelCount;
        loading.SetActive(true);
        SceneManager.LoadScene(2);
    }
    //Revive Yourself
    public void ReviveAgain()
    {
        // Reviving costs one crystal; with none left, the call does nothing and the panel stays
        // open.
        if (save.Crystals > 0)
        {
            Time.timeScale = 1;
            save.Crystals--;
            if (!save.InfinityOn)
            {
                Revive.SetActive(false);
                crystalCount.valueCurrent = save.Crystals;
            }
            else
            {
                crystalCountInfinite.valueCurrent = save.Crystals;
                GameInfiniteEnd.SetActive(false);
            }
            save.Save();
//Run Again
            cubePlayer.charDummy.GetComponent<CharacterMovement>().runSpeed = save.LevelSpeed;
            cubePlayer.death = true;
            cubePlayer.anim.SetLayerWeight(1, 1);
            cubePlayer.anim.SetLayerWeight(5, 0);
            cubePlayer.anim.SetBool("Alive", true);
            PlayerCollider.GetComponent<PlayerDeath>().HP = health.valueMax;
            health.valueCurrent = health.valueMax;
            // The revived player gets a 10-second shield and cloak, and the cloak material swap
            // runs at once.
            shield.SetActive(true);
            shield.GetComponent<PowersTimer>().power.SetActive(true);
            shield.GetComponent<PowersTimer>().timeLeft = 10;
            cloak.SetActive(true);
            cloak.GetComponent<PowersTimer>().timeLeft = 10;
            CloakMaterial1To2();
            PH.Cloak = false;
        }
    }
    public void VideoAD()
    {
        save.VideoADShow();
    }
    /// <summary>
    /// Grants one crystal, refreshes the counter for the current mode and saves right away.
    /// </summary>
    public void VideoButtonClaim()
    {
        save.Crystals += 1;
        if (save.InfinityOn)
            crysInfinite.valueCurrent = save.Crystals;
        else
            crys.valueCurrent = save.Crystals;
        save.Save();
    }
    public void CloakMaterial1To2()
    {
        // UnityEngine.Object converts to false when the reference is unassigned or destroyed, so
        // each swap is skipped for a missing player or gun.
        if (players[0])
        {
            cloakMeshRenderer[0].material = cloakMaterial2[0];
        }
        if (players[1])
        {
            cloakMeshRenderer[1].material = cloakMaterial2[0];
            cloakMeshRenderer[2].material = cloakMaterial2[0];
            cloakMeshRenderer[3].material = cloakMaterial2[1];
        }
        if (gunsguns[0])
        {
            gunMeshRenderer[0].material = cloakMaterial2[0];
        }
    }
    public void CloakMaterial2To1()
    {
        // Reverses CloakMaterial1To2, taking each renderer's own slot from cloakMaterial1 and the
        // gun's from cloakMaterial3.
        if (players[0])
        {
            cloakMeshRenderer[0].material = cloakMaterial1[0];
        }
        if (players[1])
        {
            cloakMeshRenderer[1].material = cloakMaterial1[1];
            cloakMeshRenderer[2].material = cloakMaterial1[2];
            cloakMeshRenderer[3].material = cloakMaterial1[3];
        }
        if (gunsguns[0])
        {
            gunMeshRenderer[0].material = cloakMaterial3[0];
        }
    }
    //Pause Buttons Player
    public void MainMenu()
    {
        // Infinite mode commits stats before returning to scene 1; interstitials are switched on
        // through the GameObject named "AdManager".
        Time.timeScale = 1;
        if (save.InfinityOn)
        {
            InfiniteScore();
        }
        GameObject.Find("AdManager").GetComponent<AdManager>().InterstialOnOff(true);
        loading.SetActive(true);
        SceneManager.LoadScene(1);
    }
    public void MainMenuPause()
    {

        // Same as MainMenu but without committing infinite-mode stats.
        Time.timeScale = 1;
        GameObject.Find("AdManager").GetComponent<AdManager>().InterstialOnOff(true);
        loading.SetActive(true);
        SceneManager.LoadScene(1);
    }
    public void DeadPlayAgainPause()
    {
        // Restarts scene 2 without committing infinite-mode stats; level mode keeps the current
        // level selected.
        Time.timeScale = 1;
        if (!save.InfinityOn)
            save.levelPresent = PH.presentLevelCount;
        loading.SetActive(true);
        SceneManager.LoadScene(2);
    }
    //Pause  |  Inventory
    public void GameInventory()
    {
        // Fills 14 slot labels, so both InventoryTexts and PH.InventoryAmount need at least 14
        // entries; after each item use it is called again to refresh the labels, which keeps the
        // game paused.
        Inventory.SetActive(true);
        for (int i = 0; i < 14; i++)
            InventoryTexts[i].text = PH.InventoryAmount[i].ToString();
        Time.timeScale = 0;
    }
    public void GameInventoryCancel()
    {
        // Closes every pause-layer panel, including the guns panel, and resumes time.
        Time.timeScale = 1;
        Inventory.SetActive(false);
        Pause.SetActive(false);
        GunsCollection.SetActive(false);
    }
    //Pause  |  Revive
    public void GameReviveCancel()
    {
        // Hides the revive panel and resumes time without giving HP back.
        Time.timeScale = 1;
        Revive.SetActive(false);
    }
    //Pause  |  Inventory use
    public void GameInventoryUsage(int number)
    {
        // Every branch needs a positive count and the matching category at this slot, then spends
        // one item; only one branch can match a slot, since each slot has one category.
        if (PH.InventoryAmount[number] > 0 && obstacleType[number] == ObstacleCategory.Health)
        {
            LevelInterface(obstacleType[number]);
            // Health bonus grows with the store upgrade level, 500 + 100 × (level − 1), for
            // example level 3 adds 700; a level outside 1–6 adds nothing but still spends the
            // item.
            if (save.StoreUpgradeAmount[number] == 1)
            {
                health.valueCurrent += 500;
                PlayerCollider.GetComponent<PlayerDeath>().HP += 500;
            }
            if (save.StoreUpgradeAmount[number] == 2)
            {
                health.valueCurrent += 600;
                PlayerCollider.GetComponent<PlayerDeath>().HP += 600;
            }
            if (save.StoreUpgradeAmount[number] == 3)
            {
                health.valueCurrent += 700;
                PlayerCollider.GetComponent<PlayerDeath>().HP += 700;
            }
            if (save.StoreUpgradeAmount[number] == 4)
            {
                health.valueCurrent += 800;
                PlayerCollider.GetComponent<PlayerDeath>().HP += 800;
            }
            if (save.StoreUpgradeAmount[number] == 5)
            {
                health.valueCurrent += 900;
                PlayerCollider.GetComponent<PlayerDeath>().HP += 900;
            }
            if (save.StoreUpgradeAmount[number] == 6)
            {
                health.valueCurrent += 1000;
                PlayerCollider.GetComponent<PlayerDeath>().HP += 1000;
            }
            PH.InventoryAmount[number] -= 1;
            GameInventory();
        }
        if (PH.InventoryAmount[number] > 0 && obstacleType[number] == ObstacleCategory.Magnet)
        {
            LevelInterface(obstacleType[number]);
            magnet.SetActive(true);
            magnet.GetComponent<PowersTimer>().StartingTime();
            magnet.GetComponent<PowersTimer>().powerShieldBool = true;
            PH.InventoryAmount[number] -= 1;
            GameInventory();
        }
        if (PH.InventoryAmount[number] > 0 && obstacleType[number] == ObstacleCategory.Shield)
        {
            LevelInterface(obstacleType[number]);
            shield.SetActive(true);
            shield.GetComponent<PowersTimer>().StartingTime();
            shield.GetComponent<PowersTimer>().power.SetActive(true);
            PH.InventoryAmount[number] -= 1;
            GameInventory();
        }
        if (PH.InventoryAmount[number] > 0 && obstacleType[number] == ObstacleCategory.CloakPower)
        {
            LevelInterface(obstacleType[number]);
            cloak.SetActive(true);
            cloak.GetComponent<PowersTimer>().StartingTime();
            CloakMaterial1To2();
            PH.Cloak = false;
            PH.InventoryAmount[number] -= 1;
            GameInventory();
        }
        if (PH.InventoryAmount[number] > 0 && obstacleType[number] == ObstacleCategory.Freezer)
        {
            LevelInterface(obstacleType[number]);
            freezer.SetActive(true);
            freezer.GetComponent<PowersTimer>().StartingTime();
            PH.Freeze = false;
            PH.InventoryAmount[number] -= 1;
            GameInventory();
        }
        if (PH.InventoryAmount[number] > 0 && obstacleType[number] == ObstacleCategory.Bullets)
        {
            LevelInterface(obstacleType[number]);
            // Raises the bullet cap by the upgrade table 50, 75, 100, 150, 300 or 550 for levels
            // 1–6.
            if (save.StoreUpgradeAmount[number] == 1)
            {
                bulletMax.valueCurrent += 50;
            }
            if (save.StoreUpgradeAmount[number] == 2)
            {
                bulletMax.valueCurrent += 75;
            }
            if (save.StoreUpgradeAmount[number] == 3)
            {
                bulletMax.valueCurrent += 100;
            }
            if (save.StoreUpgradeAmount[number] == 4)
            {
                bulletMax.valueCurrent += 150;
            }
            if (save.StoreUpgradeAmount[number] == 5)
            {
                bulletMax.valueCurrent += 300;
            }
            if (save.StoreUpgradeAmount[number] == 6)
            {
                bulletMax.valueCurrent += 550;
            }
            PH.InventoryAmount[number] -= 1;
            GameInventory();
            // After the cap changes, an empty magazine still shows the reload indicator, and both
            // values are persisted at once.
            if (bullet.valueCurrent <= 0)
            {
                if (BulletReload[0].activeSelf)
                    BulletReload[1].SetActive(true);
                if (BulletReload[2].activeSelf)
                    BulletReload[3].SetActive(true);
            }
            ES2.Save(bullet.valueCurrent, fileLocationStore + "?tag=bullet");
            ES2.Save(bulletMax.valueCurrent, fileLocationStore + "?tag=bulletMax");
        }
        // Multiplier items run only while their slot flag is set; using a doubler clears the
        // tripler's flag at number + 1.
        if (obstacleTypeBool[number] && PH.InventoryAmount[number] > 0 && obstacleType[number] == ObstacleCategory.DoublerScore)
        {
            obstacleTypeBool[number] = true;
            obstacleTypeBool[number + 1] = false;
            // The multiplier is set before LevelInterface, so this pickup's own bonus already
            // counts double, giving 20.
            scoremultiplier = 2;
            LevelInterface(obstacleType[number]);
            scoreDouble.SetActive(true);
            scoreDouble.GetComponent<PowersTimer>().StartingTime();
            PH.InventoryAmount[number] -= 1;
            GameInventory();
        }
        if (obstacleTypeBool[number] && PH.InventoryAmount[number] > 0 && obstacleType[number] == ObstacleCategory.TriplerScore)
        {
            // Using a tripler clears the doubler's flag at number − 1, and its own bonus counts
            // triple, giving 30.
            obstacleTypeBool[number - 1] = false;
            obstacleTypeBool[number] = true;
            scoremultiplier = 3;
            LevelInterface(obstacleType[number]);
            scoreTriple.SetActive(true);
            scoreTriple.GetComponent<PowersTimer>().StartingTime();
            PH.InventoryAmount[number] -= 1;
            GameInventory();
        }
        if (obstacleTypeBool[number] && PH.InventoryAmount[number] > 0 && obstacleType[number] == ObstacleCategory.DoublerAntidote)
        {
            obstacleTypeBool[number] = true;
            obstacleTypeBool[number + 1] = false;
            LevelInterface(obstacleType[number]);
            PH.AntiDoteDoubler = true;
            PH.AntiDoteTripler = false;
            Doublers("DoublerAntidote");
            antiDouble.SetActive(true);
            antiDouble.GetComponent<PowersTimer>().StartingTime();
            PH.InventoryAmount[number] -= 1;
            GameInventory();
        }
        if (obstacleTypeBool[number] && PH.InventoryAmount[number] > 0 && obstacleType[number] == ObstacleCategory.TriplerAntidote)
        {
            obstacleTypeBool[number - 1] = false;
            obstacleTypeBool[number] = true;
            LevelInterface(obstacleType[number]);
            // A tripler sets both the doubler and tripler flags on PH and shows both tagged
            // groups.
            PH.AntiDoteDoubler = true;
            PH.AntiDoteTripler = true;
            Doublers("DoublerAntidote");
            Triplers("TriplerAntidote");
            antiTriple.SetActive(true);
            antiTriple.GetComponent<PowersTimer>().StartingTime();
            PH.InventoryAmount[number] -= 1;
            GameInventory();
        }
        if (obstacleTypeBool[number] && PH.InventoryAmount[number] > 0 && obstacleType[number] == ObstacleCategory.DoublerGold)
        {
            obstacleTypeBool[number] = true;
            obstacleTypeBool[number + 1] = false;
            LevelInterface(obstacleType[number]);
            PH.GoldDoubler = true;
            PH.GoldTripler = false;
            Doublers("DoublerGold");
            goldDouble.SetActive(true);
            goldDouble.GetComponent<PowersTimer>().StartingTime();
            PH.InventoryAmount[number] -= 1;
            GameInventory();
        }
        if (obstacleTypeBool[number] && PH.InventoryAmount[number] > 0 && obstacleType[number] == ObstacleCategory.TriplerGold)
        {
            obstacleTypeBool[number - 1] = false;
            obstacleTypeBool[number] = true;
            LevelInterface(obstacleType[number]);
            PH.GoldDoubler = true;
            PH.GoldTripler = true;
            Doublers("DoublerGold");
            Triplers("TriplerGold");
            goldTriple.SetActive(true);
            goldTriple.GetComponent<PowersTimer>().StartingTime();
            PH.InventoryAmount[number] -= 1;
            GameInventory();
        }
        if (obstacleTypeBool[number] && PH.InventoryAmount[number] > 0 && obstacleType[number] == ObstacleCategory.DoublerGem)
        {
            obstacleTypeBool[number] = true;
            obstacleTypeBool[number + 1] = false;
            LevelInterface(obstacleType[number]);
            PH.GemDoubler = true;
            PH.GemTripler = false;
            Doublers("DoublerGem");
            gemDouble.SetActive(true);
            gemDouble.GetComponent<PowersTimer>().StartingTime();
            PH.InventoryAmount[number] -= 1;
            GameInventory();
        }
        if (obstacleTypeBool[number] && PH.InventoryAmount[number] > 0 && obstacleType[number] == ObstacleCategory.TriplerGem)
        {
            obstacleTypeBool[number - 1] = false;
            obstacleTypeBool[number] = true;
            LevelInterface(obstacleType[number]);
            PH.GemDoubler = true;
            PH.GemTripler = true;
            Doublers("DoublerGem");
            Triplers("TriplerGem");
            gemTriple.SetActive(true);
            gemTriple.GetComponent<PowersTimer>().StartingTime();
            PH.InventoryAmount[number] -= 1;
            GameInventory();
        }
        // Saves after every call, even when no item was spent.
        save.Save();
    }
    //Guns Unlock
    public void GunsUnlockText()
    {
        // Unlocks up to two extra guns: GunsUnlock 1 opens the first, 2 or more opens both,
        // because val must reach 1 before the second check can pass.
        Time.timeScale = 0;
        GunsCollection.SetActive(true);
        int val = 0;
        if (val + 1 <= save.GunsUnlock)
        {
            GunsLockText[0].SetActive(false);
            GunsLockText[1].GetComponent<Button>().interactable = true;
            GunsSelectText[1].SetActive(true);
            val += 1;
        }
        if (val + 1 <= save.GunsUnlock)
        {
            GunsLockText[2].SetActive(false);
            GunsLockText[3].GetComponent<Button>().interactable = true;
            GunsSelectText[2].SetActive(true);
            val += 1;
        }
        SelectGuns();
    }
    //btm bar selecr
    public void SelectGun(int num)
    {
        // Stores the choice in SaveManager, then refreshes the markers and the held gun.
        save.SelectedGun = num;
        SelectGuns();
    }
    //the text engine | selection gun engine
    void SelectGuns()
    {
        // Index i is selectable when i ≤ GunsUnlock, so GunsUnlock 1 allows guns 0 and 1;
        // GunsSelectedText must be at least as long as GunsSelectText.
        for (int i = 0; i < GunsSelectText.Length; i++)
        {
            GunsSelectedText[i].SetActive(false);
            GunsSelectText[i].SetActive(i <= save.GunsUnlock);
        }
        // The chosen index swaps its select label for the selected marker; SelectedGun must be a
        // valid index into both arrays.
        GunsSelectText[save.SelectedGun].SetActive(false);
        GunsSelectedText[save.SelectedGun].SetActive(true);
        cubePlayer.palm.GetComponent<HumanGuns>().GunChanger();
    }
    //tags Activate

    void Doublers(string name)
    {
        GameObject[] doublers;
        // FindGameObjectsWithTag returns only active objects and throws for a tag that is not
        // defined, and every direct child of each match is enabled.
        doublers = GameObject.FindGameObjectsWithTag(name);
        foreach (GameObject itemDoubler in doublers)
        {
            for (int i = 0; i < itemDoubler.transform.childCount; i++)
            {
                itemDoubler.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
    void Triplers(string name)
    {
        GameObject[] triplers;
        // Same as Doublers, for the tripler tags.
        triplers = GameObject.FindGameObjectsWithTag(name);
        foreach (GameObject itemTriplers in triplers)
        {
            for (int i = 0; i < itemTriplers.transform.childCount; i++)
            {
                itemTriplers.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
    //Extractor of Checks
    public void PortalDoubleCheckk()
    {
        StartCoroutine(TurnOnPortalElement());
    }
    IEnumerator TurnOnPortalElement()
    {
        // The flag is raised after 3 seconds of scaled time, so a pause delays it.
        yield return new WaitForSeconds(3);
        PH.PortalDoubleCheck = true;
    }
    /// <summary>
    /// Every ES2 read and write appends "?tag=" and a name to this path, keeping all values in one
    /// file.
    /// </summary>
    string fileLocationStore = "fileSav.txt";
    /// <summary>
    /// Running total for infinite mode, shown truncated in the distance bar.
    /// </summary>
    float distanceTravelled;
    /// <summary>
    /// Position sampled on the previous physics step, which the next step's distance is measured
    /// from.
    /// </summary>
    Vector3 lastPos;
}
