// Stand-in for the Unity engine's physics and camera (UnityEngine): box colliders aligned with the
// world axes, rigidbodies moved by their velocity, triggers, ray casts, and an orthographic camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Vector3 size = Vector3.one;

		internal Bounds bounds => new Bounds(transform.position, size);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		internal float distance;

		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders() => Engine.Active().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, maxDistance);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		// Nearest first. A ray that starts inside a box does not hit it.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			Vector3 d = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
			{
				Vector3 min = c.bounds.min, max = c.bounds.max;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int axis = 0;
				for (int a = 0; a < 3; a++)
				{
					if (d[a] == 0)
					{
						if (origin[a] < min[a] || origin[a] > max[a])
							far = float.NegativeInfinity;
						continue;
					}
					float t1 = (min[a] - origin[a]) / d[a], t2 = (max[a] - origin[a]) / d[a];
					if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = a; }
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near >= 0 && near <= far && near <= maxDistance)
				{
					var normal = new Vector3(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0) * -Math.Sign(d[axis]);
					hits.Add(new RaycastHit { collider = c, point = origin + d * near, normal = normal, distance = near });
				}
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		// One fixed step: bodies move, then overlapping pairs with a trigger get OnTriggerEnter on the
		// first step and OnTriggerStay on the steps after.
		internal static void Step()
		{
			foreach (Rigidbody body in Engine.Active().SelectMany(g => g.components.OfType<Rigidbody>()))
				body.transform.position += body.velocity * Engine.fixedStep;
			List<Collider> all = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Any overlapping pair with a trigger gets the messages here, while Unity
					// sends trigger messages only when one of the two also has a Rigidbody; this
					// stub also never sends OnTriggerExit.
					if ((a.isTrigger || b.isTrigger) && Overlap(a.bounds, b.bounds))
					{
						string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
						now.Add((a, b));
						Engine.Send(a.gameObject, message, b);
						Engine.Send(b.gameObject, message, a);
					}
				}
			touching = now;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			for (int axis = 0; axis < 3; axis++)
				if (a.max[axis] < b.min[axis] || b.max[axis] < a.min[axis])
					return false;
			return true;
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		/// <summary>
		/// The screen point is used as a world offset in the camera's plane, with no pixel scaling,
		/// unlike Unity, which maps screen pixels through the camera's projection.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position + transform.rotation * new Vector3(position.x, position.y, 0), transform.rotation * Vector3.forward);
	}
}
