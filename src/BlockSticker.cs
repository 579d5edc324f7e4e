/*
 * Fills a pooled track tile with obstacles or pickups when it starts, and on request spawns the
 * next tile or tiles from the "Desert" pool. Start acts only on tiles tagged "Straight". There,
 * obstacleSpawner picks a mode that either activates objects from the obstacle or antidotes lists
 * or spawns pooled prefabs. Each item goes to a random entry of ways, and that entry is then
 * removed so no two items share a spot. SpawnTile reads the cliff and junction prefab lists from
 * the Despawner found in Start and picks candidates by this tile's tag. Junction and JunctionFour
 * spawn at anchors under the first child, leaving the result in currentCliff for SpawnTile to hand
 * to OnOffer or TiltGestures.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class BlockSticker : MonoBehaviour {
	/// <summary>
	/// Mode for Start on Straight tiles: 0 activates a subset of obstacle, 1 activates antidotes, 2
	/// spawns "InfinityVirusParent", 3 spawns "PillarUpParent", 4 spawns "PillarDown"/"SlideDown";
	/// any other value places nothing.
	/// </summary>
	public	int obstacleSpawner;
	private	int randomObs, randomWays, randomAnti;
	/// <summary>
	/// Rebuilt as copies of the Despawner's lists on every SpawnTile, so building candidate lists
	/// here never changes the Despawner's own lists.
	/// </summary>
	private	List<GameObject> cliff = new List<GameObject>();
	private	List<GameObject> junction = new List<GameObject>();
	/// <summary>
	/// Spawn points consumed by Start: every placement removes its entry, so a point is used once
	/// at most; modes 0 to 2 first append the two children of some entries.
	/// </summary>
	public	List<GameObject> ways = new List<GameObject>();
	public	List<GameObject> obstacle = new List<GameObject>();
	public	List<GameObject> antidotes = new List<GameObject>();
	private	List<string> pillarUp = new List<string>();
	/// <summary>
	/// Most recent spawned tile; every Junction or JunctionFour call overwrites it, so callers must
	/// read it right after each call.
	/// </summary>
	public	GameObject currentCliff;
	/// <summary>
	/// Set only in Start, so SpawnTile depends on Start having run first.
	/// </summary>
	private	GameObject despawn;
	private	List<GameObject> temp = new List<GameObject>();
	private	Transform currentCliffTransform;

	void Start(){
		despawn = GameObject.FindWithTag ("Respawn");
		if (this.gameObject.tag == "Straight") {
			if (obstacleSpawner == 0) {
				BlockSticker blockStick = this.gameObject.GetComponent<BlockSticker> ();
				//Enables an overlay block with obstacles
				randomObs = Random.Range (0, blockStick.obstacle.Count);
				if (blockStick.obstacle [randomObs].tag == "PillarDown") {
					// Only in this branch is the picked obstacle placed by itself, on a main way,
					// before side points are added.
					blockStick.obstacle [randomObs].SetActive (true);
					randomWays = Random.Range (0, blockStick.ways.Count);
					blockStick.obstacle [randomObs].transform.position = blockStick.ways [randomWays].transform.position;
					blockStick.obstacle [randomObs].transform.rotation = blockStick.ways [randomWays].transform.rotation;
					//Removes a location so that no items overlap
					blockStick.ways.RemoveAt (randomWays);
					// Indices go highest first so each RemoveAt leaves lower indices on the same
					// objects; with 8 obstacles, dropping 5, 1 and 0 leaves 5 to place.
					blockStick.obstacle.RemoveAt (5);
					blockStick.obstacle.RemoveAt (1);
					blockStick.obstacle.RemoveAt (0);
					// With 6 ways, one was just removed, leaving 5; the first three then add two
					// children each, giving 11 points.
					for (int t = 0; t < 3; t++) {
						//Adds the side ways since there is a slide
						blockStick.ways.Add (blockStick.ways [t].transform.GetChild (0).gameObject);
						blockStick.ways.Add (blockStick.ways [t].transform.GetChild (1).gameObject);
					}
					// Each obstacle takes a point and removes it, so ways must hold at least as
					// many points as obstacles remain or the index runs out of range.
					for (int i = 0; i < blockStick.obstacle.Count; i++) {
						blockStick.obstacle [i].SetActive (true);
						//Randomly generates obstacles along a plane
						randomWays = Random.Range (0, blockStick.ways.Count);
						blockStick.obstacle [i].transform.position = blockStick.ways [randomWays].transform.position;
						blockStick.obstacle [i].transform.rotation = blockStick.ways [randomWays].transform.rotation;
						blockStick.ways.RemoveAt (randomWays);
					}
				} else if(blockStick.obstacle [randomObs].tag == "EnemyUp"){
					// Needs at least seven obstacles; four are dropped and four ways give side
					// points.
					blockStick.obstacle.RemoveAt (6);
					blockStick.obstacle.RemoveAt (5);
					blockStick.obstacle.RemoveAt (1);
					blockStick.obstacle.RemoveAt (0);
					for (int t = 0; t < 4; t++) {
						//Adds the side ways since there is a slide
						blockStick.ways.Add (blockStick.ways [t].transform.GetChild (0).gameObject);
						blockStick.ways.Add (blockStick.ways [t].transform.GetChild (1).gameObject);
					}
					for (int i = 0; i < blockStick.obstacle.Count; i++) {
						blockStick.obstacle [i].SetActive (true);
						//Randomly generates obstacles along a plane
						randomWays = Random.Range (0, blockStick.ways.Count);
						blockStick.obstacle [i].transform.position = blockStick.ways [randomWays].transform.position;
						blockStick.obstacle [i].transform.rotation = blockStick.ways [randomWays].transform.rotation;
						blockStick.ways.RemoveAt (randomWays);
					}
				} else if(blockStick.obstacle [randomObs].tag == "Antidote"){
					// Drops only the first three, so more obstacles stay than in the other
					// branches.
					blockStick.obstacle.RemoveAt (2);
					blockStick.obstacle.RemoveAt (1);
					blockStick.obstacle.RemoveAt (0);
					for (int t = 0; t < 4; t++) {
						//Adds the side ways since there is a slide
						blockStick.ways.Add (blockStick.ways [t].transform.GetChild (0).gameObject);
						blockStick.ways.Add (blockStick.ways [t].transform.GetChild (1).gameObject);
					}
					for (int i = 0; i < blockStick.obstacle.Count; i++) {
						blockStick.obstacle [i].SetActive (true);
						//Randomly generates obstacles along a plane
						randomWays = Random.Range (0, blockStick.ways.Count);
						blockStick.obstacle [i].transform.position = blockStick.ways [randomWays].transform.position;
						blockStick.obstacle [i].transform.rotation = blockStick.ways [randomWays].transform.rotation;
						blockStick.ways.RemoveAt (randomWays);
					}
				} else if(blockStick.obstacle [randomObs].tag == "InfinityVirus"){
					// Drops five entries, the most of any branch, so fewest obstacles are placed.
					blockStick.obstacle.RemoveAt (6);
					blockStick.obstacle.RemoveAt (5);
					blockStick.obstacle.RemoveAt (2);
					blockStick.obstacle.RemoveAt (1);
					blockStick.obstacle.RemoveAt (0);
					for (int t = 0; t < 4; t++) {
						//Adds the side angles since there is a slide
						blockStick.ways.Add (blockStick.ways [t].transform.GetChild (0).gameObject);
						blockStick.ways.Add (blockStick.ways [t].transform.GetChild (1).gameObject);
					}
					for (int i = 0; i < blockStick.obstacle.Count; i++) {
						blockStick.obstacle [i].SetActive (true);
						//Randomly generates obstacles along a plane
						randomWays = Random.Range (0, blockStick.ways.Count);
						blockStick.obstacle [i].transform.position = blockStick.ways [randomWays].transform.position;
						blockStick.obstacle [i].transform.rotation = blockStick.ways [randomWays].transform.rotation;
						blockStick.ways.RemoveAt (randomWays);
					}
				}
			}
			if (obstacleSpawner == 1) {
				BlockSticker blockStick = this.gameObject.GetComponent<BlockSticker> ();
				for (int t = 0; t < 4; t++) {
					//Adds the side angles since there is a slide
					blockStick.ways.Add (blockStick.ways [t].transform.GetChild (0).gameObject);
					blockStick.ways.Add (blockStick.ways [t].transform.GetChild (1).gameObject);
				}
				// Count runs 0 to Count-1 and always takes the first antidotes in list order; with
				// 4 antidotes, 0 to 3 are shown.
				randomAnti = Random.Range (0, blockStick.antidotes.Count);
				for (int i = 0; i < randomAnti; i++) {
					blockStick.antidotes [i].SetActive (true);
					//Randomly generates obstacles along a plane
					randomWays = Random.Range (0, blockStick.ways.Count);
					blockStick.antidotes [i].transform.position = blockStick.ways [randomWays].transform.position;
					blockStick.antidotes [i].transform.rotation = blockStick.ways [randomWays].transform.rotation;
					blockStick.ways.RemoveAt (randomWays);
				}
			}
			if(obstacleSpawner == 2){
				BlockSticker blockStick = this.gameObject.GetComponent<BlockSticker> ();
				for (int t = 0; t < 4; t++) {
					//Adds the side angles since there is a slide
					blockStick.ways.Add (blockStick.ways [t].transform.GetChild (0).gameObject);
					blockStick.ways.Add (blockStick.ways [t].transform.GetChild (1).gameObject);
				}
				// The antidotes list only sets how many pooled "InfinityVirusParent" copies are
				// spawned.
				randomAnti = Random.Range (0, blockStick.antidotes.Count);
				for (int i = 0; i < randomAnti; i++) {
					//Randomly generates obstacles along a plane
					randomWays = Random.Range (0, blockStick.ways.Count);
					PoolManager.Pools ["Desert"].Spawn("InfinityVirusParent", blockStick.ways [randomWays].transform.position, blockStick.ways [randomWays].transform.rotation);
					blockStick.ways.RemoveAt (randomWays);
				}
			}
			if(obstacleSpawner == 3){
				BlockSticker blockStick = this.gameObject.GetComponent<BlockSticker> ();
				// The count stays below ways.Count, so removing one way per pass never empties the
				// list.
				randomAnti = Random.Range (0, blockStick.ways.Count);
				for (int i = 0; i < randomAnti; i++) {
					randomWays = Random.Range (0, blockStick.ways.Count);
					List<GameObject> pillarWays = new List<GameObject> ();
					pillarWays.Add (blockStick.ways [randomWays]);
					pillarWays.Add (blockStick.ways [randomWays].transform.GetChild (0).gameObject);
					pillarWays.Add (blockStick.ways [randomWays].transform.GetChild (1).gameObject);
					// One of three spots: the way itself or either child; only the parent way is
					// removed, so its children can't be picked again.
					int pillarBuilder = Random.Range(0, pillarWays.Count);
					//Randomly generates obstacles along a plane
					PoolManager.Pools ["Desert"].Spawn ("PillarUpParent", pillarWays[pillarBuilder].transform.position, pillarWays[pillarBuilder].transform.rotation);
					blockStick.ways.RemoveAt (randomWays);
					pillarWays.Clear ();
				}
			}
			//Obstacle Up Spawner
			if(obstacleSpawner == 4){
				BlockSticker blockStick = this.gameObject.GetComponent<BlockSticker> ();
				// pillarUp starts empty here, so index 1 is "SlideDown".
				pillarUp.Add ("PillarDown");
				pillarUp.Add ("SlideDown");
				randomWays = Random.Range (0, blockStick.ways.Count);
				string pillarName = pillarUp[Random.Range (0, pillarUp.Count)];
				PoolManager.Pools ["Desert"].Spawn (pillarName, blockStick.ways [randomWays].transform.position, blockStick.ways [randomWays].transform.rotation);
				//Makes sure is unique
				blockStick.ways.RemoveAt (randomWays);
				// After the first spawn only "PillarDown" remains, so a tile gets at most one
				// "SlideDown".
				pillarUp.RemoveAt (1);
				randomAnti = Random.Range (0, blockStick.ways.Count);
				for (int i = 0; i < randomAnti; i++) {
					randomWays = Random.Range (0, blockStick.ways.Count);
					string nextPillarName = pillarUp[Random.Range (0, pillarUp.Count)];
					//Randomly generates obstacles along a plane
					PoolManager.Pools ["Desert"].Spawn (nextPillarName, blockStick.ways [randomWays].transform.position, blockStick.ways [randomWays].transform.rotation);
					blockStick.ways.RemoveAt (randomWays);
				}
			}
		}
	}

	//Tile Generation Method
	public void SpawnTile(){
		//Spawns cliff for next blockSticker (contains the blocks and obstacles)
		cliff = new List<GameObject> (despawn.GetComponent<Despawner> ().cliffs);
		junction = new List<GameObject> (despawn.GetComponent<Despawner> ().junctions);
		if (this.tag == "Straight") {
			temp = new List<GameObject> (cliff);
			temp.AddRange (junction);
			// Every cliff and junction is equally likely; with 4 cliffs and 6 junctions, each has
			// a 1 in 10 chance.
			int itrRandom = Random.Range (0,temp.Count);
			currentCliffTransform = PoolManager.Pools ["Desert"].Spawn(temp[itrRandom].transform, this.transform.GetChild (0).GetChild (0).position, this.transform.GetChild (0).GetChild (0).rotation);
			currentCliff = currentCliffTransform.gameObject;
			// The OnOffer in the children gets the new tile as its nextCliff.
			this.GetComponentInChildren<OnOffer> ().nextCliff = currentCliff;
		}
		if (this.tag == "Jn1") {
			//0 & 1 here are junction locations, 0 left, 1 right while 5 & 4 are next junction
			//depending on which one was decided
			Junction (1, 5, 0);
		}
		if (this.tag == "Jn2") {
			//0 & 1 here are junction locations, 0 left, 1 right while 5 & 4 are next junction
			//depending on which one was decided
			Junction (0, 4, 0);
		} 
		//The following takes into when multiple junctions are in the same place and builds
		//the next cliff's accordingly
		if (this.tag == "Jn3") {
			// Gives 0 or 1; one branch puts the junction-capable spawn at anchor 0 and a plain
			// cliff at anchor 1, the other mirrors this.
			int itrRandom = Random.Range (0,2);
			if (itrRandom == 0) {
				Junction (1, 5, 0);
				// Added right after each spawn because the next call replaces currentCliff.
				this.GetComponentInChildren<TiltGestures> ().OnOff.Add (currentCliff);
				JunctionFour (1);
				this.GetComponentInChildren<TiltGestures> ().OnOff.Add (currentCliff);
			}
			if (itrRandom == 1) {
				JunctionFour (0);
				this.GetComponentInChildren<TiltGestures> ().OnOff.Add (currentCliff);
				Junction (0, 4, 1);
				this.GetComponentInChildren<TiltGestures> ().OnOff.Add (currentCliff);
			}
		}
		if (this.tag == "Jn4") {
			// Three plain cliffs at anchors 0, 1 and 2, each added to OnOff in turn.
			JunctionFour (0);
			this.GetComponentInChildren<TiltGestures> ().OnOff.Add (currentCliff);
			JunctionFour (1);
			this.GetComponentInChildren<TiltGestures> ().OnOff.Add (currentCliff);
			JunctionFour (2);
			this.GetComponentInChildren<TiltGestures> ().OnOff.Add (currentCliff);
		}
		if (this.tag == "Jn5" || this.tag == "Jn6") {
			// Same as Jn4 but with two anchors.
			JunctionFour (0);
			this.GetComponentInChildren<TiltGestures> ().OnOff.Add (currentCliff);
			JunctionFour (1);
			this.GetComponentInChildren<TiltGestures> ().OnOff.Add (currentCliff);
		}
	}
	//Method for junction generation (blockStickers with junctions on them)
	private void Junction(int x, int y, int z){
		//z represents which way the cliff will spawn: 0 left and 1 right
		temp = new List<GameObject> (cliff);
		temp.Add (junction [x]);
		temp.Add (junction [y]);
		int itrRandom = Random.Range (0,temp.Count);
		currentCliffTransform = PoolManager.Pools ["Desert"].Spawn(temp[itrRandom].transform, this.transform.GetChild (0).GetChild (z).position, this.transform.GetChild (0).GetChild (z).rotation);
		currentCliff = currentCliffTransform.gameObject;
		// Jn3 also calls this, but only Jn1 and Jn2 set nextCliff; Jn3 instead registers results
		// in OnOff.
		if (this.tag == "Jn1" || this.tag == "Jn2") {
			this.GetComponentInChildren<TiltGestures> ().nextCliff = currentCliff;
		}
	}
	//In the case that simple junction is built without overlay with obstacles
	private void JunctionFour(int z){
		// Candidates are cliffs only, so no junction prefab can be spawned at this anchor.
		temp = new List<GameObject> (cliff);
		int itrRandom = Random.Range (0,temp.Count);
		currentCliffTransform = PoolManager.Pools ["Desert"].Spawn(temp[itrRandom].transform, this.transform.GetChild (0).GetChild (z).position, this.transform.GetChild (0).GetChild (z).rotation);
		currentCliff = currentCliffTransform.gameObject;
	}
}
