// Stand-in for the engine's physics, plain: rigidbodies move by velocity with gravity and drag in fixed steps;
// colliders are axis-aligned boxes compared in x and y; touching pairs get OnCollisionEnter or
// OnTriggerEnter/OnTriggerStay, and solid pairs are pushed apart; rays and spheres query the same boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~4;
		static readonly bool[,] ignored = new bool[32, 32];
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		internal static void Reset()
		{
			Array.Clear(ignored, 0, ignored.Length);
			touching.Clear();
			gravity = new Vector3(0, -9.81f, 0);
		}

		static List<Collider> Live()
		{
			List<Collider> live = new List<Collider>();
			foreach (Collider c in Engine.colliders)
				if (c.enabled && !c.destroyed && c.go.activeInHierarchy) live.Add(c);
			return live;
		}

		internal static void Step(float dt)
		{
			foreach (Component body in Engine.bodies.ToArray())
				if (!body.destroyed && body.go.activeInHierarchy)
				{
					if (body is Rigidbody rb) rb.Integrate(dt);
					else ((Rigidbody2D)body).Integrate(dt);
				}

			List<Collider> live = Live();
			int n = live.Count;
			Bounds[] boxes = new Bounds[n];
			Rigidbody[] owners = new Rigidbody[n];
			for (int i = 0; i < n; i++)
			{
				boxes[i] = live[i].bounds;
				owners[i] = live[i].attachedRigidbody;
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<Action> messages = new List<Action>();
			for (int i = 0; i < n; i++)
			{
				if (owners[i] == null) continue;
				for (int j = 0; j < n; j++)
				{
					if (i == j || (owners[j] != null && j < i) || owners[i] == owners[j]) continue;
					Collider a = live[i], b = live[j];
					if (ignored[a.go.layer, b.go.layer]) continue;
					Vector3 gap = boxes[i].center - boxes[j].center;
					float px = boxes[i].extents.x + boxes[j].extents.x - Math.Abs(gap.x);
					float py = boxes[i].extents.y + boxes[j].extents.y - Math.Abs(gap.y);
					if (px < -0.001f || py < -0.001f) continue;
					var key = (a, b);
					now.Add(key);
					bool trigger = a.isTrigger || b.isTrigger;
					bool fresh = !touching.Contains(key);
					if (trigger)
					{
						// Triggers get only Enter and Stay here, while Unity also sends
						// OnTriggerExit when a pair stops touching.
						string message = fresh ? "OnTriggerEnter" : "OnTriggerStay";
						messages.Add(() => { Tell(a, message, b); Tell(b, message, a); });
						continue;
					}
					if (px > 0 && py > 0) Separate(i, j, px < py ? 0 : 1, px < py ? px : py, gap, boxes, owners);
					// Only OnCollisionEnter is sent here, even when both bodies are kinematic,
					// while Unity also sends OnCollisionStay and OnCollisionExit and gives no
					// collision messages to pairs without a non-kinematic body.
					if (fresh) messages.Add(() => { Tell(a, "OnCollisionEnter", new Collision(b)); Tell(b, "OnCollisionEnter", new Collision(a)); });
				}
			}
			touching = now;
			foreach (Action send in messages) send();
		}

		/// <summary>Pushes two overlapping solid boxes apart along one axis, moving only bodies free on it.</summary>
		static void Separate(int i, int j, int axis, float depth, Vector3 gap, Bounds[] boxes, Rigidbody[] owners)
		{
			Rigidbody a = owners[i], b = owners[j];
			bool aMoves = a != null && a.Moves(axis), bMoves = b != null && b.Moves(axis);
			if (!aMoves && !bMoves) return;
			float share = aMoves && bMoves ? depth / 2 : depth;
			float sign = (axis == 0 ? gap.x : gap.y) >= 0 ? 1 : -1;
			if (aMoves) Push(a, axis, sign * share, boxes, owners);
			if (bMoves) Push(b, axis, -sign * share, boxes, owners);
		}

		static void Push(Rigidbody body, int axis, float amount, Bounds[] boxes, Rigidbody[] owners)
		{
			Vector3 delta = axis == 0 ? new Vector3(amount, 0, 0) : new Vector3(0, amount, 0);
			body.transform.position += delta;
			for (int k = 0; k < owners.Length; k++)
				if (owners[k] == body) boxes[k].center += delta;
			Vector3 v = body.velocity;
			if (axis == 0 && v.x * amount < 0) v.x = 0;
			if (axis == 1 && v.y * amount < 0) v.y = 0;
			body.velocity = v;
		}

		static void Tell(Collider receiver, string message, object about)
		{
			if (receiver.destroyed) return;
			receiver.go.SendMessage(message, about);
			Rigidbody rb = receiver.attachedRigidbody;
			if (rb != null && rb.go != receiver.go) rb.go.SendMessage(message, about);
		}

		/// <summary>Where a ray from origin along direction enters a box in x/y, or -1; a ray starting inside misses.</summary>
		static float Enter(Bounds box, Vector3 origin, Vector3 dir)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int axis = 0; axis < 2; axis++)
			{
				float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
				float lo = axis == 0 ? box.min.x : box.min.y, hi = axis == 0 ? box.max.x : box.max.y;
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi) return -1;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : -1;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return hits.ToArray();
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.go.layer)) == 0) continue;
				float t = Enter(c.bounds, origin, dir);
				if (t >= 0 && t <= distance) hits.Add(new RaycastHit(c, t));
			}
			// Hits come back nearest first here, while Unity's RaycastAll makes no promise about
			// order.
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.go.layer)) == 0) continue;
				Bounds b = c.bounds;
				float dx = Math.Max(Math.Abs(position.x - b.center.x) - b.extents.x, 0);
				float dy = Math.Max(Math.Abs(position.y - b.center.y) - b.extents.y, 0);
				if (dx * dx + dy * dy <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }

		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;

		internal RaycastHit(Collider collider, float distance)
		{
			this.collider = collider;
			this.distance = distance;
		}
	}

	/// <summary>
	/// Carries only the other collider, whereas Unity's Collision also reports contacts, impulse
	/// and relative velocity.
	/// </summary>
	public class Collision
	{
		public readonly Collider collider;

		internal Collision(Collider other) { collider = other; }

		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
		public GameObject gameObject { get { return transform.gameObject; } }
	}
}
