/*
 * Moves this object along one of up to four lanes that Swipe builds from the spawn points of an
 * ObstacleManager. Swipe records the lane count in way, fills paths and sets run. From then on
 * FixedUpdate advances currentPathPercent on every physics step and places the object on
 * paths[iPath]. Left and Right only switch iPath, within the lanes that way allows. Because the
 * percentage is shared, a lane change lands at the same fraction of the new lane. PlayerWaySetting
 * realigns lane 0 with the x recorded in path0X.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour
{
	private Transform[] path0;
	private Transform[] path1;
	private Transform[] path2;
	private Transform[] path3;
	/// <summary>
	/// Holds one array of four waypoints per lane, indexed by iPath; its length follows Swipe's
	/// argument.
	/// </summary>
	private Transform[][] paths;
	public int iPath;
	public float currentPathPercent;
	public float runSpeed = 1f;
	public float percentsPerSecond = 0.02f;

	public GameObject cubing;

	private int way;
	private bool run = false;

	/// <summary>
	/// Is the x of lane 0's first waypoint when Swipe ran, and PlayerWaySetting restores lane 0 to
	/// it.
	/// </summary>
	private float path0X;

	private void FixedUpdate()
	{
		if (run)
		{
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so with a 0.02 s step, 0.02
			// percentsPerSecond and runSpeed 1 the fraction grows by 0.0004 per step.
			currentPathPercent += percentsPerSecond * runSpeed * Time.deltaTime;
			iTween.PutOnPath(this.gameObject, paths[iPath], currentPathPercent);

			// Faces the point half a path further on, so the heading follows the curve ahead.
			transform.LookAt(iTween.PointOnPath(paths[iPath], currentPathPercent + .5f));
		}
	}
	public void Left()
	{
		// Example for way 5: iPath 3 goes to 2, 2 to 1, and 1 to 0 through the last branch; with
		// way 2 nothing changes.
		if(iPath == 3 && way ==5)
		{
			iPath = 2;
		}

		else if(iPath == 2 && (way == 4 || way == 5))
		{
				iPath = 1;
		}

		else if (way == 3 || way == 4 || way == 5)
		{
			iPath = 0;
		}	
	}

	public void Right()
	{
		// Example for way 4: iPath 0 goes to 1 and 1 to 2, and 2 stays, since only way 5 reaches
		// lane 3.
		if(iPath ==0 && (way ==3 || way ==4 || way ==5))
		{
			iPath = 1;
		}
		else if(iPath==1 && (way == 4 || way == 5))
		{
			iPath = 2;
		}
		else if(way == 5)
		{
			iPath = 3;
		}
	}

	/// <summary>
	/// For w from 2 to 5, builds w-1 lanes from the first four children of spawnPoints[0..w-2], and
	/// any other w leaves the lanes from an earlier call in place.
	/// </summary>
	public void Swipe(GameObject obj,int w)
	{
		// The ObstacleManager is expected on the third child of obj.
		ObstacleManager obs = obj.transform.GetChild(2).GetComponent<ObstacleManager>();

		way = w;

		if (w == 5)
		{
			path0 = new Transform[4];
			path1 = new Transform[4];
			path2 = new Transform[4];
			path3 = new Transform[4];

			paths = new Transform[4][];

			for (int i=0; i<4;i++)
			{
				path0[i] = obs.spawnPoints[0].transform.GetChild(i);
				path1[i] = obs.spawnPoints[1].transform.GetChild(i);
				path2[i] = obs.spawnPoints[2].transform.GetChild(i);
				path3[i] = obs.spawnPoints[3].transform.GetChild(i);
			}

			paths[0] = path0;
			paths[1] = path1;
			paths[2] = path2;
			paths[3] = path3;
		}
		if (w == 4)
		{
			path0 = new Transform[4];
			path1 = new Transform[4];
			path2 = new Transform[4];
			path3 = null;

			paths = new Transform[3][];

			for (int i = 0; i < 4; i++)
			{
				path0[i] = obs.spawnPoints[0].transform.GetChild(i);
				path1[i] = obs.spawnPoints[1].transform.GetChild(i);
				path2[i] = obs.spawnPoints[2].transform.GetChild(i);
			}

			paths[0] = path0;
			paths[1] = path1;
			paths[2] = path2;
		}
		if (w == 3)
		{
			path0 = new Transform[4];
			path1 = new Transform[4];
			path2 = null;
			path3 = null;

			paths = new Transform[2][];

			for (int i = 0; i < 4; i++)
			{
				path0[i] = obs.spawnPoints[0].transform.GetChild(i);
				path1[i] = obs.spawnPoints[1].transform.GetChild(i);
			}

			paths[0] = path0;
			paths[1] = path1;
		}
		if (w == 2)
		{
			path0 = new Transform[4];
			path1 = null;
			path2 = null;
			path3 = null;

			paths = new Transform[1][];

			for (int i = 0; i < 4; i++)
			{
				path0[i] = obs.spawnPoints[0].transform.GetChild(i);
			}

			paths[0] = path0;
		}

		path0X = path0[0].position.x;

		run = true;
	}
	public void PlayerWaySetting()
	{
		// Takes the z of cubing, then moves every lane 0 waypoint back to path0X, and pulls cubing
		// over too if the object is on lane 0.
		gameObject.transform.position = new Vector3(transform.position.x,transform.position.y, cubing.transform.position.z);
		foreach (Transform t in path0)
		{
			t.position = new Vector3(path0X, t.position.y, t.position.z);
		}

		if (iPath == 0)
		{
			cubing.transform.position = new Vector3(path0X, cubing.transform.position.y, cubing.transform.position.z);
		}
	}
}
