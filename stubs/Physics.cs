// Stand-in for Unity's physics (UnityEngine) and navigation: axis-aligned box colliders, raycasts, triggers, Rigidbody and NavMeshAgent moves.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		internal virtual Vector3 Center => Vector3.zero;
		internal virtual Vector3 Size => Vector3.one;
		/// <summary>
		/// Boxes stay lined up with the world axes and ignore the object's rotation and scale,
		/// unlike Unity's colliders, which turn and scale with the transform.
		/// </summary>
		internal Vector3 Min => transform.position + Center - Size / 2;
		internal Vector3 Max => transform.position + Center + Size / 2;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 Center => center;
		internal override Vector3 Size => size;
	}
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		internal override Vector3 Center => center;
		/// <summary>
		/// The controller is treated as a box of 2 × radius by height, unlike Unity's capsule.
		/// </summary>
		internal override Vector3 Size => new Vector3(radius * 2, height, radius * 2);
	}
	public class Collision
	{
		public GameObject gameObject;
	}
	public class ControllerColliderHit
	{
		public GameObject gameObject;
		public Collider collider;
		public Vector3 normal;
		public Vector3 point;
	}
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination;
		internal bool hasPath, stopped;
		/// <summary>
		/// Always reports success. Pass then slides the object straight toward the destination at
		/// speed, with no path, acceleration or stopping distance, unlike Unity.
		/// </summary>
		public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
		public void Stop() => stopped = true;
		public void Resume() => stopped = false;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> All() => Engine.Components<Collider>().Where(c => c.enabled).ToList();

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1) =>
			Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
		/// <summary>The nearest box that the ray enters; a box that holds the origin is passed over.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			hit = default;
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (Collider c in All())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (!Enter(c, origin, dir, out float t, out Vector3 normal) || t > maxDistance || (found && t >= hit.distance)) continue;
				hit = new RaycastHit { collider = c, distance = t, point = origin + dir * t, normal = normal };
				found = true;
			}
			return found;
		}
		static bool Enter(Collider c, Vector3 o, Vector3 d, out float tEnter, out Vector3 normal)
		{
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z };
			Vector3 lo = c.Min, hi = c.Max;
			float[] min = { lo.x, lo.y, lo.z }, max = { hi.x, hi.y, hi.z };
			tEnter = float.NegativeInfinity; normal = Vector3.zero;
			float tExit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-8f) { if (origin[i] < min[i] || origin[i] > max[i]) return false; continue; }
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
				if (near > tEnter)
				{
					tEnter = near;
					float[] n = new float[3]; n[i] = dir[i] > 0 ? -1 : 1;
					normal = new Vector3(n[0], n[1], n[2]);
				}
				tExit = Math.Min(tExit, far);
			}
			return tEnter >= 0 && tEnter <= tExit;
		}

		/// <summary>Every collider within radius of the segment from origin along direction for maxDistance.</summary>
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance)
		{
			Vector3 end = origin + direction.normalized * maxDistance;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in All())
			{
				float lo = 0, hi = 1;
				for (int i = 0; i < 40; i++)
				{
					float a = lo + (hi - lo) / 3, b = hi - (hi - lo) / 3;
					if (Gap(c, Vector3.Lerp(origin, end, a)) < Gap(c, Vector3.Lerp(origin, end, b))) hi = b; else lo = a;
				}
				Vector3 p = Vector3.Lerp(origin, end, lo);
				if (Gap(c, p) <= radius) hits.Add(new RaycastHit { collider = c, point = Closest(c, p), distance = Vector3.Distance(origin, p) });
			}
			return hits.ToArray();
		}
		static Vector3 Closest(Collider c, Vector3 p)
		{
			Vector3 lo = c.Min, hi = c.Max;
			return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
		}
		static float Gap(Collider c, Vector3 p) => Vector3.Distance(p, Closest(c, p));
		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		/// <summary>Moves bodies and agents, then sends trigger and controller messages.</summary>
		internal static void Pass()
		{
			float dt = Time.deltaTime;
			// Bodies fall and move by their velocity with no collision response, unlike Unity,
			// which stops them at colliders.
			foreach (Rigidbody rb in Engine.Components<Rigidbody>())
			{
				if (rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.transform.position += rb.velocity * dt;
			}
			foreach (NavMeshAgent agent in Engine.Components<NavMeshAgent>())
				if (agent.hasPath && !agent.stopped)
					agent.transform.position = Vector3.MoveTowards(agent.transform.position, agent.destination, agent.speed * dt);

			List<Collider> all = All();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
					// Trigger messages go to any overlapping pair here, unlike Unity, which needs
					// a Rigidbody on one side.
					if (a.isTrigger || b.isTrigger) now.Add((a, b));
					else
					{
						if (a is CharacterController) ControllerHit(a, b);
						if (b is CharacterController) ControllerHit(b, a);
					}
				}
			foreach ((Collider a, Collider b) in now)
			{
				string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(a, b, message); Send(b, a, message);
			}
			foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p)).ToList())
			{
				Send(a, b, "OnTriggerExit"); Send(b, a, "OnTriggerExit");
			}
			touching.Clear();
			touching.UnionWith(now);
		}
		static void Send(Collider to, Collider other, string message)
		{
			if (to.gameObject.destroyed || other.gameObject.destroyed) return;
			to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}
		static void ControllerHit(Collider controller, Collider other)
		{
			Vector3 p = Closest(other, controller.transform.position + controller.Center);
			controller.gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit
			{
				gameObject = other.gameObject, collider = other, point = p,
				normal = (controller.transform.position + controller.Center - p).normalized,
			}, SendMessageOptions.DontRequireReceiver);
		}
	}
}
