/*
 * Switches the scenery between two themes. Each Activate method first deactivates every entry of
 * its array and then enables only the chosen ones. Environment and Grounds use index 0 for desert
 * and 1 for forest. Roads uses 0 and 1 for desert and 2 and 3 for forest. The three arrays switch
 * independently of each other.
 */
using UnityEngine;

public class LevelEnviActivator : MonoBehaviour {

	public GameObject[] Environment;
	public GameObject[] Grounds;
	public GameObject[] Roads;
	
	public void DesertActivate()
	{
		EnviDeactivate ();
		Environment [0].SetActive (true);
	}

	public void ForestActivate()
	{
		EnviDeactivate ();
		Environment [1].SetActive (true);
	}

	void EnviDeactivate()
	{
		for(int i = 0;i < Environment.Length;i++)
		{
			Environment [i].SetActive (false);
		}
	}

	public void DesertGroundActivate()
	{
		GroundDeactivate ();
		Grounds [0].SetActive (true);
	}

	public void ForestGroundActivate()
	{
		GroundDeactivate ();
		Grounds [1].SetActive (true);
	}

	void GroundDeactivate()
	{
		for(int i = 0;i < Grounds.Length;i++)
		{
			Grounds [i].SetActive (false);
		}
	}

	public void DesertRoadActivate()
	{
		RoadDeactivate ();
		Roads [0].SetActive (true);
		Roads [1].SetActive (true);

	}

	public void ForestRoadActivate()
	{
		RoadDeactivate ();
		Roads [2].SetActive (true);
		Roads [3].SetActive (true);
	}

	void RoadDeactivate()
	{
		for(int i = 0;i < Roads.Length;i++)
		{
			Roads [i].SetActive (false);
		}
	}
}
