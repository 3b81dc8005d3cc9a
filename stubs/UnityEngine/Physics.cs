// Stand-in for the engine's physics (UnityEngine), plain: rigidbodies integrate forces and torques
// (no gravity, no collision response), colliders are tested by their world bounds for trigger and
// collision messages, and rays are tested against those bounds (mesh colliders: against their triangles).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size * 0.5f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		public bool Intersects(Bounds o) =>
			min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
		internal static Bounds FromPoints(IEnumerable<Vector3> points)
		{
			var a = points.ToArray();
			if (a.Length == 0) return new Bounds();
			Vector3 lo = a[0], hi = a[0];
			foreach (var p in a)
			{
				lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
				hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}
		internal Bounds Through(Transform t)
		{
			var e = extents;
			var c = center;
			var corners = new List<Vector3>();
			for (int i = 0; i < 8; i++)
				corners.Add(t.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			return FromPoints(corners);
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		Vector3 force, torque;

		public void AddForce(Vector3 f) => force += f;
		public void AddTorque(Vector3 t) => torque += t;

		internal void Integrate(float dt)
		{
			velocity += force / mass * dt;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			// Torque is divided by mass here, unlike Unity, which divides it by the body's inertia
			// tensor.
			angularVelocity += torque / mass * dt;
			angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			force = torque = Vector3.zero;
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		internal virtual Bounds Local => new Bounds(Vector3.zero, Vector3.one);
		public Bounds bounds => Local.Through(transform);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds Local => new Bounds(center, size);
	}

	public class MeshCollider : Collider
	{
		public bool convex;
		public Mesh sharedMesh;
		internal override Bounds Local => (sharedMesh ?? GetComponent<MeshFilter>()?.mesh)?.bounds ?? new Bounds();
	}

	/// <summary>Moves without gravity; its shape is the box around its capsule.</summary>
	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2;
		internal override Bounds Local => new Bounds(Vector3.zero, new Vector3(radius * 2, height, radius * 2));
		/// <summary>
		/// Unity also applies gravity and returns whether the controller is grounded. Here the
		/// vertical part is dropped, no gravity acts and the result is always true.
		/// </summary>
		public bool SimpleMove(Vector3 speed)
		{
			transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
			return true;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public int triangleIndex;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Clear() => touching.Clear();
		static List<Collider> Colliders() => Object.FindObjectsOfType<Collider>().ToList();
		/// <summary>
		/// A CharacterController counts as moving, so it gets OnCollision messages here, unlike
		/// Unity, which reports its hits through OnControllerColliderHit instead.
		/// </summary>
		static bool Moves(Collider c) => c.GetComponentInParent<Rigidbody>() != null || c is CharacterController;

		internal static void Step(float dt)
		{
			foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.Integrate(dt);
			var all = Colliders();
			var bounds = all.ToDictionary(c => c, c => c.bounds);
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				if (!Moves(all[i])) continue;
				for (int j = 0; j < all.Count; j++)
				{
					var a = all[i]; var b = all[j];
					if (a == b || a.gameObject == b.gameObject || (Moves(b) && j < i)) continue;
					if (!a.isTrigger && !b.isTrigger && !Moves(b)) continue;
					if (bounds[a].Intersects(bounds[b])) now.Add((a, b));
				}
			}
			foreach (var pair in now) Tell(pair, touching.Contains(pair) ? "Stay" : "Enter", bounds);
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
				if (pair.Item1 && pair.Item2) Tell(pair, "Exit", bounds);
			touching = now;
		}

		static void Tell((Collider a, Collider b) pair, string phase, Dictionary<Collider, Bounds> bounds)
		{
			var (a, b) = pair;
			if (a.isTrigger || b.isTrigger)
			{
				Message(a, "OnTrigger" + phase, b);
				Message(b, "OnTrigger" + phase, a);
				return;
			}
			Vector3 point = a.transform.position;
			if (bounds.TryGetValue(a, out var ba) && bounds.TryGetValue(b, out var bb))
			{
				Vector3 lo = new Vector3(Mathf.Max(ba.min.x, bb.min.x), Mathf.Max(ba.min.y, bb.min.y), Mathf.Max(ba.min.z, bb.min.z));
				Vector3 hi = new Vector3(Mathf.Min(ba.max.x, bb.max.x), Mathf.Min(ba.max.y, bb.max.y), Mathf.Min(ba.max.z, bb.max.z));
				point = (lo + hi) * 0.5f;
			}
			var contacts = new[] { new ContactPoint { point = point } };
			Message(a, "OnCollision" + phase, new Collision { gameObject = b.gameObject, collider = b, contacts = contacts });
			Message(b, "OnCollision" + phase, new Collision { gameObject = a.gameObject, collider = a, contacts = contacts });
		}

		static void Message(Collider to, string message, object arg)
		{
			var targets = new List<GameObject> { to.gameObject };
			var rb = to.GetComponentInParent<Rigidbody>();
			if (rb != null && rb.gameObject != to.gameObject) targets.Add(rb.gameObject);
			foreach (var go in targets)
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour && c.awoken && !c.destroyed && Engine.Has(c, message)) Engine.Send(c, message, arg);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			var dir = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (var c in Colliders())
			{
				int triangle = -1;
				// Non-mesh colliders are hit at the axis-aligned box around their world bounds, so
				// a rotated box or a capsule is tested larger than Unity's true shape.
				bool hit = c is MeshCollider m ? Triangles(m, origin, dir, out float t, out triangle) : Slab(origin, dir, c.bounds, out t);
				if (hit && t <= maxDistance)
					hits.Add(new RaycastHit { collider = c, point = origin + dir * t, distance = t, triangleIndex = triangle });
			}
			// Hits come back sorted by distance here, unlike Unity's RaycastAll, whose order is
			// not guaranteed.
			return hits.OrderBy(h => h.distance).ToArray();
		}

		/// <summary>Layer masks are not kept: every collider counts. A ray that starts inside a collider does not hit it.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			var hits = RaycastAll(origin, direction, maxDistance);
			hit = hits.FirstOrDefault();
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(origin, direction, out hit, float.MaxValue, -1);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance, -1);

		/// <summary>The nearest triangle of the collider's mesh that the ray crosses, and its index.</summary>
		static bool Triangles(MeshCollider c, Vector3 o, Vector3 d, out float enter, out int index)
		{
			var mesh = c.sharedMesh ?? c.GetComponent<MeshFilter>()?.mesh;
			var v = mesh == null ? new Vector3[0] : mesh.vertices.Select(c.transform.TransformPoint).ToArray();
			var t = mesh == null ? new int[0] : mesh.triangles;
			enter = float.MaxValue;
			index = -1;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 a = v[t[i]], e1 = v[t[i + 1]] - a, e2 = v[t[i + 2]] - a, p = Vector3.Cross(d, e2), s = o - a, q = Vector3.Cross(s, e1);
				float det = Vector3.Dot(e1, p);
				if (System.Math.Abs(det) < 1e-8f) continue;
				float u = Vector3.Dot(s, p) / det, w = Vector3.Dot(d, q) / det, dist = Vector3.Dot(e2, q) / det;
				if (u >= 0 && w >= 0 && u + w <= 1 && dist > 1e-4f && dist < enter) { enter = dist; index = i / 3; }
			}
			return index >= 0;
		}

		static bool Slab(Vector3 o, Vector3 d, Bounds b, out float enter)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (System.Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < lo[i] || os[i] > hi[i]) { enter = 0; return false; }
					continue;
				}
				float t1 = (lo[i] - os[i]) / ds[i], t2 = (hi[i] - os[i]) / ds[i];
				tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
				tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
			}
			enter = tmin;
			return tmax >= tmin && tmin > 1e-4f;
		}
	}
}
