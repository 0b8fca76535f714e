// Stands in for Unity's physics (Rigidbody, colliders, Collision, Physics) here: no Unity exists in this build.
// Plain and deterministic: spheres with a Rigidbody fall and collide in the x-y plane, in creation order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Rigidbody : Component {
	public float mass = 1;
	internal Vector3 velocity;
	internal bool sleeping;
	// Frozen (it still blocks others) until WakeUp
	public void Sleep() { sleeping = true; velocity = Vector3.zero; }
	public void WakeUp() { sleeping = false; }
	public bool IsSleeping() { return sleeping; }
}

public class Collider : Component { }
public class SphereCollider : Collider { }	// radius 0.5 x lossyScale.x
public class BoxCollider : Collider { }		// size lossyScale, centred at the position

public struct ContactPoint {
	public Vector3 point { get; internal set; }
}

public class Collision {
	public Collider collider { get; internal set; }			// the other one
	public Vector3 relativeVelocity { get; internal set; }	// self minus other, before resolving
	public ContactPoint[] contacts { get; internal set; }
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
}

public struct RaycastHit {
	public Collider collider { get; internal set; }
}

public static class Physics {
	const float GRAVITY = -9.81f, TOLERANCE = 0.02f;
	const int ITERATIONS = 4;
	static HashSet<int> ignored = new HashSet<int>();
	static HashSet<long> touching = new HashSet<long>();

	class Body {
		public Collider col;
		public Rigidbody rb;	// null: static
		public Vector3 p, v, v0, half;
		public float r, w;		// w: inverse mass, 0 for static or sleeping
		public int i;			// creation order
		public bool sphere;
	}

	public static void IgnoreLayerCollision(int layer1, int layer2) { ignored.Add(Pair(layer1, layer2)); }
	static int Pair(int la, int lb) { return Math.Min(la, lb) * 32 + Math.Max(la, lb); }
	static bool Ignored(Body a, Body b) { return ignored.Contains(Pair(a.col.gameObject.layer, b.col.gameObject.layer)); }

	// The nearest collider under the ray's x-y point
	public static bool Raycast(Ray ray, out RaycastHit hitInfo)
	{
		hitInfo = new RaycastHit();
		float best = float.PositiveInfinity;
		foreach (Body b in Bodies()) {
			float dx = ray.origin.x - b.p.x, dy = ray.origin.y - b.p.y, front;
			if (b.sphere) {
				if (dx * dx + dy * dy > b.r * b.r) continue;
				front = b.p.z - b.r;
			} else {
				if (Math.Abs(dx) > b.half.x || Math.Abs(dy) > b.half.y) continue;
				front = b.p.z - b.half.z;
			}
			if (front - ray.origin.z < best) {
				best = front - ray.origin.z;
				hitInfo.collider = b.col;
			}
		}
		return hitInfo.collider != null;
	}

	static List<Body> Bodies()
	{
		List<Body> list = new List<Body>();
		foreach (GameObject go in Host.objects) {
			if (!Host.InScene(go) || !go.activeInHierarchy) continue;
			Collider col = go.GetComponent<Collider>();
			if (col == null) continue;
			Transform t = go.transform;
			Body b = new Body { i = list.Count, col = col, p = t.position, sphere = col is SphereCollider, half = t.lossyScale * 0.5f };
			b.r = 0.5f * t.lossyScale.x;
			b.rb = b.sphere ? go.GetComponent<Rigidbody>() : null;
			if (b.rb != null) {
				b.v = b.rb.velocity;
				b.w = b.rb.sleeping ? 0 : 1 / (b.rb.mass > 0 ? b.rb.mass : 1);
			}
			list.Add(b);
		}
		return list;
	}

	// One step: gravity, a few relaxation passes, then OnCollisionEnter/Stay for the contacts
	internal static void Simulate(float dt)
	{
		if (dt <= 0) return;
		List<Body> all = Bodies();
		List<Body> moving = all.FindAll(b => b.rb != null);
		foreach (Body b in moving) {
			if (b.w > 0) {
				b.v.y += GRAVITY * dt;
				b.p.x += b.v.x * dt;
				b.p.y += b.v.y * dt;
			}
			b.v0 = b.v;
		}
		// Pairs that may touch this step, in creation order; relaxed from the floor up
		List<(Body a, Body b)> pairs = new List<(Body, Body)>();
		foreach (Body a in moving)
			foreach (Body b in all) {
				if (a == b || b.rb != null && b.i < a.i || a.w + b.w == 0 || Ignored(a, b)) continue;
				float ex = b.sphere ? b.r : b.half.x, ey = b.sphere ? b.r : b.half.y;
				if (Math.Abs(a.p.x - b.p.x) < a.r + ex + 0.5f && Math.Abs(a.p.y - b.p.y) < a.r + ey + 0.5f) pairs.Add((a, b));
			}
		List<(Body a, Body b)> order = pairs.OrderBy(q => Math.Min(q.a.p.y, q.b.rb != null ? q.b.p.y : q.a.p.y)).ToList();
		for (int it = 0; it < ITERATIONS; it++)
			foreach ((Body a, Body b) in order) Resolve(a, b);
		foreach (Body b in moving) {
			if (b.w == 0) continue;
			b.rb.transform.position = new Vector3(b.p.x, b.p.y, b.rb.transform.position.z);
			b.rb.velocity = b.v;
		}

		// Contacts (a small tolerance keeps resting ones), sent to both sides
		HashSet<long> now = new HashSet<long>();
		List<(Body, Body, Vector3)> contacts = new List<(Body, Body, Vector3)>();
		foreach ((Body a, Body b) in pairs)
			if (Contact(a, b, out Vector3 n, out float depth, out Vector3 point)) {
				now.Add(Key(a, b));
				contacts.Add((a, b, point));
			}
		HashSet<long> before = touching;
		touching = now;
		foreach ((Body a, Body b, Vector3 point) in contacts) {
			string message = before.Contains(Key(a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
			Send(a, b, point, message);
			Send(b, a, point, message);
		}
	}
	static long Key(Body a, Body b) { return (long)a.col.id << 32 | (uint)b.col.id; }
	static void Send(Body self, Body other, Vector3 point, string message)
	{
		Collision c = new Collision { collider = other.col, relativeVelocity = self.v0 - other.v0, contacts = new[] { new ContactPoint { point = point } } };
		foreach (Component comp in self.col.gameObject.components.ToArray())
			if (comp is MonoBehaviour mb && mb.awoken && !mb.destroyed) Host.Call(mb, message, c);
	}

	// Pushed apart by mass share, the approaching speed along the normal removed
	static void Resolve(Body a, Body b)
	{
		if (!Contact(a, b, out Vector3 n, out float depth, out Vector3 point) || depth <= 0) return;
		float share = a.w + b.w;
		a.p -= n * (depth * a.w / share);
		b.p += n * (depth * b.w / share);
		Vector3 rv = b.v - a.v;
		float vn = rv.x * n.x + rv.y * n.y;
		if (vn >= 0) return;
		a.v += n * (vn * a.w / share);
		b.v -= n * (vn * b.w / share);
	}
	// a is a sphere; n points from a towards b; depth > 0 when they overlap
	static bool Contact(Body a, Body b, out Vector3 n, out float depth, out Vector3 point)
	{
		float dx, dy;
		if (b.sphere) {
			dx = b.p.x - a.p.x; dy = b.p.y - a.p.y;
			float d = (float)Math.Sqrt(dx * dx + dy * dy);
			n = d > 1e-6f ? new Vector3(dx / d, dy / d, 0) : new Vector3(0, 1, 0);
			depth = a.r + b.r - d;
			point = a.p + n * a.r;
			return depth > -TOLERANCE;
		}
		float cx = Mathf.Clamp(a.p.x, b.p.x - b.half.x, b.p.x + b.half.x);
		float cy = Mathf.Clamp(a.p.y, b.p.y - b.half.y, b.p.y + b.half.y);
		dx = cx - a.p.x; dy = cy - a.p.y;
		float dist = (float)Math.Sqrt(dx * dx + dy * dy);
		if (dist > 1e-6f) {
			n = new Vector3(dx / dist, dy / dist, 0);
			depth = a.r - dist;
		} else {	// centre inside the box: out through the nearest face
			float left = a.p.x - (b.p.x - b.half.x), right = b.p.x + b.half.x - a.p.x;
			float down = a.p.y - (b.p.y - b.half.y), up = b.p.y + b.half.y - a.p.y;
			float m = Math.Min(Math.Min(left, right), Math.Min(down, up));
			n = m == up ? new Vector3(0, -1, 0) : m == down ? new Vector3(0, 1, 0) : m == left ? new Vector3(1, 0, 0) : new Vector3(-1, 0, 0);
			depth = a.r + m;
		}
		point = new Vector3(cx, cy, a.p.z);
		return depth > -TOLERANCE;
	}
}

}
