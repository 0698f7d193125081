// Stand-in for Unity's engine, not the engine: box colliders (world-axis aligned at their transform), rigidbodies
// with gravity that rest on solid colliders, raycasts and linecasts, and OnTriggerEnter after each fixed step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody body)
						return body;
				return null;
			}
		}

		internal Vector3 min { get { return transform.TransformPoint(center) - size / 2; } }
		internal Vector3 max { get { return min + size; } }
		internal bool live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component {
		Vector3? moveTo;

		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1;
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }

		public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime / mass; }
		// At the next fixed step; the last call wins.
		public void MovePosition(Vector3 position) { moveTo = position; }

		// Gravity and velocity move it; moving down onto a solid collider that is not its own, it stops there and loses its velocity.
		internal void step(List<Collider> solids) {
			if (constraints == RigidbodyConstraints.FreezeAll) {
				moveTo = null;
				return;
			}
			if (moveTo != null)
				transform.position = moveTo.Value;
			moveTo = null;
			velocity += new Vector3(0, -9.81f * Time.fixedDeltaTime, 0);
			Vector3 d = velocity * Time.fixedDeltaTime, across = new Vector3(d.x, 0, d.z);
			if (d.y < 0) {
				float? stop = null;
				foreach (Collider own in solids.Where(c => c.attachedRigidbody == this)) {
					Vector3 low = own.min + across, high = own.max + across;
					foreach (Collider s in solids)
						if (s.attachedRigidbody != this && low.x < s.max.x && high.x > s.min.x && low.z < s.max.z && high.z > s.min.z
							&& low.y >= s.max.y - 0.01f && low.y + d.y <= s.max.y)
							stop = Math.Max(stop ?? float.MinValue, s.max.y - low.y);
				}
				if (stop != null) {
					d.y = stop.Value;
					velocity = Vector3.zero;
				}
			}
			transform.position += d;
		}
	}

	public struct RaycastHit {
		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance) {
			this.collider = collider;
			this.point = point;
			this.normal = normal;
			this.distance = distance;
		}

		public Collider collider { get; }
		public Transform transform { get { return collider?.transform; } }
		public Vector3 point { get; }
		public Vector3 normal { get; }
		public float distance { get; }
	}

	public static class Physics {
		internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		// The colliders live at the last step: one not among them was switched on (or its object made active) since.
		static HashSet<Collider> wasLive = new HashSet<Collider>();

		// The nearest enabled collider of an active object along the ray, triggers too but not those on layer 2 ("Ignore
		// Raycast"); one that holds the start is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default;
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (Collider c in colliders)
				if (c.gameObject.layer != 2 && c.live && entry(c.min, c.size, origin, dir, out float t, out Vector3 normal) && t <= maxDistance) {
					maxDistance = t;
					hitInfo = new RaycastHit(c, origin + dir * t, normal, t);
					found = true;
				}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(origin, direction, out _, maxDistance); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) {
			return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end));
		}

		static float axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		// Where a ray from outside enters the box.
		static bool entry(Vector3 min, Vector3 size, Vector3 origin, Vector3 dir, out float near, out Vector3 normal) {
			float far = float.PositiveInfinity;
			int face = 0;
			near = float.NegativeInfinity;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++) {
				float o = axis(origin, i), d = axis(dir, i), lo = axis(min, i), hi = lo + axis(size, i);
				if (Math.Abs(d) < 1e-8f) {
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = Math.Min((lo - o) / d, (hi - o) / d), t2 = Math.Max((lo - o) / d, (hi - o) / d);
				if (t1 > near) {
					near = t1;
					face = i;
				}
				far = Math.Min(far, t2);
			}
			float side = -Math.Sign(axis(dir, face));
			normal = new Vector3(face == 0 ? side : 0, face == 1 ? side : 0, face == 2 ? side : 0);
			return near > 0 && near <= far;
		}

		// Bodies move; then each pair of enabled colliders of different roots, one a trigger at least, that overlap now
		// and did not before: each side, and the body it is attached to, gets OnTriggerEnter with the other's collider.
		// The pairs of a collider switched on in this step go nearest its own root first (a swung blade meets the block
		// in front before the body), and a pair that a message has switched off by its turn gets nothing.
		internal static void step() {
			List<Collider> solids = colliders.Where(c => !c.isTrigger && c.live).ToList();
			foreach (Rigidbody body in Engine.live<Rigidbody>())
				body.step(solids);
			var boxes = colliders.Where(c => c.live).Select(c => (c, min: c.min, max: c.max, root: root(c.transform))).ToList();
			var entered = new List<(Collider, Collider)>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					var a = boxes[i];
					var b = boxes[j];
					if ((a.c.isTrigger || b.c.isTrigger) && a.root != b.root && a.min.x < b.max.x && a.max.x > b.min.x
						&& a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z) {
						now.Add((a.c, b.c));
						if (!touching.Contains((a.c, b.c)))
							entered.Add((a.c, b.c));
					}
				}
			touching.Clear();
			touching.UnionWith(now);
			foreach (var (a, b) in entered.OrderBy(p => reach(p.Item1, p.Item2)))
				if (a.live && b.live) {
					tell(a, b);
					tell(b, a);
				}
			wasLive = new HashSet<Collider>(boxes.Select(x => x.c));
		}

		// How far across the ground the other collider stands from the root of the one switched on in this step; 0 when
		// neither was.
		static float reach(Collider a, Collider b) {
			if (wasLive.Contains(a))
				(a, b) = (b, a);
			if (wasLive.Contains(a))
				return 0;
			Vector3 d = (b.min + b.max) / 2 - root(a.transform).position;
			return new Vector3(d.x, 0, d.z).magnitude;
		}

		static Transform root(Transform t) { return t.parent == null ? t : root(t.parent); }

		static void tell(Collider c, Collider other) {
			if (c.destroyed)
				return;
			Engine.message(c.gameObject, "OnTriggerEnter", other);
			Rigidbody body = c.attachedRigidbody;
			if (body != null && body.gameObject != c.gameObject)
				Engine.message(body.gameObject, "OnTriggerEnter", other);
		}
	}
}
