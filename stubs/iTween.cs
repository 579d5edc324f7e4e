// Stand-in for the iTween plug-in: points along a path's nodes, and ValueTo tweens that the stand-in
// engine's frames drive.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutQuad }

	Hashtable args;
	float elapsed;

	// Straight runs between the nodes, each run an equal share of the path.
	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		float p = Math.Clamp(percent, 0f, 1f) * (path.Length - 1);
		int i = Math.Min((int)p, path.Length - 2);
		return path[i].position + (path[i + 1].position - path[i].position) * (p - i);
	}

	public static void PutOnPath(GameObject target, Transform[] path, float percent) => target.transform.position = PointOnPath(path, percent);

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args) => target.AddComponent<iTween>().args = args;

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = Math.Min(1f, elapsed / Convert.ToSingle(args["time"]));
		float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]);
		Engine.Send((GameObject)args["onupdatetarget"], (string)args["onupdate"], from + (to - from) * (1 - (1 - t) * (1 - t)));
		if (t >= 1)
			Destroy(this);
	}
}
