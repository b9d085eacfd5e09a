// Stand-in for the Unity engine: plain physics (rigidbodies, bounding-volume colliders, triggers, collisions, raycasts, CharacterController).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public float mass = 1f;
		Vector3 _velocity, _angular;
		internal Vector3 force, torque;
		internal bool sleeping;
		public Vector3 velocity { get { return _velocity; } set { _velocity = value; sleeping = false; } }
		public Vector3 angularVelocity { get { return _angular; } set { _angular = value; sleeping = false; } }
		public void AddForce(Vector3 f) { force += f; sleeping = false; }
		public void AddForceAtPosition(Vector3 f, Vector3 position)
		{
			AddForce(f);
			torque += Vector3.Cross(position - transform.position, f);
		}
		public void Sleep() { _velocity = _angular = force = torque = Vector3.zero; sleeping = true; }
		internal bool Dynamic { get { return !isKinematic && !destroyed; } }
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force;
	}

	public class Collider : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.go.GetComponent<Rigidbody>(); if (r != null) return r; }
				return null;
			}
		}
		// A bare collider is the box of the renderer, else a unit box scaled by the transform.
		public virtual Bounds bounds
		{
			get
			{
				Renderer r = GetComponent<Renderer>();
				return r != null ? r.bounds : Physics.Box(transform, Vector3.zero, Vector3.one);
			}
		}
		internal virtual float Radius { get { return -1f; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds { get { return Physics.Box(transform, center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		public override Bounds bounds { get { float r = Radius; return new Bounds(transform.TransformPoint(center), new Vector3(2 * r, 2 * r, 2 * r)); } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		Vector3 _velocity;
		public Vector3 velocity { get { return _velocity; } }
		/// <summary>
		/// The controller's capsule is taken as its enclosing axis-aligned box, and Radius stays
		/// -1. So every overlap and raycast treats it as a box, unlike Unity's capsule.
		/// </summary>
		public override Bounds bounds { get { return Physics.Box(transform, center, new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius)); } }

		// Moves by motion, is pushed out of solid colliders and reports each one hit.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			transform.position = start + motion;
			CollisionFlags flags = CollisionFlags.None;
			foreach (Collider c in Physics.Colliders())
			{
				if (c == this || c.isTrigger || c.go == go || Physics.GetIgnoreLayerCollision(go.layer, c.go.layer)) continue;
				Vector3 n; float depth;
				if (!Physics.Overlap(this, c, out n, out depth)) continue;
				transform.position += n * depth;
				flags |= n.y > 0.7f ? CollisionFlags.Below : n.y < -0.7f ? CollisionFlags.Above : CollisionFlags.Sides;
				ControllerColliderHit hit = new ControllerColliderHit(this, c, n, transform.position - n * depth, motion);
				Engine.Send(go, "OnControllerColliderHit", hit);
				if (destroyed) break;
			}
			float dt = Time.deltaTime;
			_velocity = dt > 0 ? (transform.position - start) / dt : Vector3.zero;
			return flags;
		}
	}

	public struct ContactPoint
	{
		internal Vector3 _point, _normal;
		public Vector3 point { get { return _point; } }
		public Vector3 normal { get { return _normal; } }
	}

	public class Collision
	{
		internal Collider other;
		internal Vector3 relVel;
		internal ContactPoint[] points;
		public Collider collider { get { return other; } }
		public GameObject gameObject { get { return other.gameObject; } }
		public Transform transform { get { return other.transform; } }
		public Rigidbody rigidbody { get { return other.attachedRigidbody; } }
		public Vector3 relativeVelocity { get { return relVel; } }
		public ContactPoint[] contacts { get { return points; } }
	}

	public class ControllerColliderHit
	{
		CharacterController _controller;
		Collider _collider;
		Vector3 _normal, _point;
		internal ControllerColliderHit(CharacterController cc, Collider c, Vector3 n, Vector3 p, Vector3 motion)
		{
			_controller = cc; _collider = c; _normal = n; _point = p;
		}
		public CharacterController controller { get { return _controller; } }
		public Collider collider { get { return _collider; } }
		public GameObject gameObject { get { return _collider.gameObject; } }
		public Transform transform { get { return _collider.transform; } }
		public Rigidbody rigidbody { get { return _collider.attachedRigidbody; } }
		public Vector3 normal { get { return _normal; } }
		public Vector3 point { get { return _point; } }
	}

	public struct RaycastHit
	{
		internal Vector3 _point, _normal;
		internal float _distance;
		internal Collider _collider;
		public Vector3 point { get { return _point; } }
		public Vector3 normal { get { return _normal; } }
		public float distance { get { return _distance; } }
		public Collider collider { get { return _collider; } }
		public Transform transform { get { return _collider == null ? null : _collider.transform; } }
		public Rigidbody rigidbody { get { return _collider == null ? null : _collider.attachedRigidbody; } }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		internal static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static string LayerToName(int layer)
		{
			string n;
			if (names.TryGetValue(layer, out n)) return n;
			return layer >= 0 && layer < builtin.Length ? builtin[layer] : "";
		}
		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < 32; i++) if (LayerToName(i) == layerName && layerName != "") return i;
			return -1;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static float bounceThreshold = 2f, sleepThreshold = 0.005f;
		static readonly HashSet<int> ignoredLayerPairs = new HashSet<int>();
		// The project's layer collision matrix (set by the host, as Unity's physics settings would).
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore) ignoredLayerPairs.Add(key); else ignoredLayerPairs.Remove(key);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayerPairs.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2)); }
		static HashSet<long> triggers = new HashSet<long>(), touching = new HashSet<long>();
		static readonly Dictionary<long, KeyValuePair<Collider, Collider>> triggerPairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
		{
			// The box's axes, turned and scaled into the world, span the enclosing axis-aligned box.
			Quaternion r = t.rotation;
			Vector3 h = Vector3.Scale(size * 0.5f, t.lossyScale), x = r * new Vector3(h.x, 0, 0), y = r * new Vector3(0, h.y, 0), z = r * new Vector3(0, 0, h.z);
			Vector3 e = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
			return new Bounds(t.TransformPoint(center), e * 2f);
		}

		internal static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject g in Engine.objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.comps) if (c is Collider && ((Collider)c).enabled && !c.destroyed) list.Add((Collider)c);
			return list;
		}

		// Overlap of a and b; normal points from b towards a, depth is how far a must move along it to separate.
		internal static bool Overlap(Collider a, Collider b, out Vector3 normal, out float depth)
		{
			normal = Vector3.up; depth = 0;
			Bounds ba = a.bounds, bb = b.bounds;
			if (a.Radius >= 0 && b.Radius >= 0)
			{
				Vector3 d = ba.center - bb.center;
				float r = a.Radius + b.Radius, m = d.magnitude;
				if (m >= r) return false;
				normal = m > 1e-6f ? d / m : Vector3.up;
				depth = r - m;
				return true;
			}
			if (a.Radius >= 0 || b.Radius >= 0)
			{
				// A sphere and a box: pushed apart from the box's nearest point, unless the centre is inside the box.
				bool sphereA = a.Radius >= 0;
				Bounds box = sphereA ? bb : ba;
				Vector3 c = sphereA ? ba.center : bb.center, d = c - Vector3.Max(box.min, Vector3.Min(box.max, c));
				float m = d.magnitude, r = sphereA ? a.Radius : b.Radius;
				if (m >= r) return false;
				if (m > 1e-6f)
				{
					normal = sphereA ? d / m : -d / m;
					depth = r - m;
					return true;
				}
			}
			// Any pair not settled above, boxes included, is tested as two axis-aligned bounding
			// boxes and separated along the axis of least penetration. So a rotated box collides
			// as its enclosing box rather than its true shape as in Unity.
			if (!ba.Intersects(bb)) return false;
			depth = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float up = bb.max[i] - ba.min[i], down = ba.max[i] - bb.min[i];
				Vector3 n = Vector3.zero;
				if (up < depth) { depth = up; n[i] = 1; normal = n; }
				n = Vector3.zero;
				if (down < depth) { depth = down; n[i] = -1; normal = n; }
			}
			return depth > 0;
		}

		static long Key(Collider a, Collider b) { return ((long)a.id << 32) | (uint)b.id; }

		static void Notify(Collider c, string message, object arg)
		{
			Engine.Send(c.go, message, arg);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.go != c.go && !r.destroyed) Engine.Send(r.go, message, arg);
		}

		internal static void Step(float dt)
		{
			foreach (GameObject g in Engine.objects.ToArray())
			{
				Rigidbody r = g.GetComponent<Rigidbody>();
				if (r == null || !g.activeInHierarchy) continue;
				if (!r.Dynamic) { Track(r, dt); continue; }
				if (r.sleeping) continue;
				Vector3 v = r.velocity + r.force * (dt / r.mass);
				if (r.useGravity) v += gravity * dt;
				ConstantForce cf = g.GetComponent<ConstantForce>();
				if (cf != null && cf.enabled) v += cf.force * (dt / r.mass);
				r.velocity = v;
				// Torque is divided by mass alone, with no inertia tensor as Unity's rigidbodies
				// use. Spin turns the body about its transform position rather than a centre of
				// mass.
				r.angularVelocity += r.torque * (dt / r.mass);
				r.force = r.torque = Vector3.zero;
				r.transform.position += v * dt;
				Vector3 w = r.angularVelocity;
				if (w.sqrMagnitude > 0) r.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * r.transform.rotation;
			}
			List<Collider> all = Colliders();
			Bounds[] boxes = all.ConvertAll(c => c.bounds).ToArray();
			Rigidbody[] bodies = all.ConvertAll(c => c.attachedRigidbody).ToArray();
			HashSet<long> nowTriggers = new HashSet<long>(), nowTouching = new HashSet<long>();
			HashSet<Rigidbody> resting = new HashSet<Rigidbody>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.destroyed || b.destroyed) continue;
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (a.go == b.go || (ra != null && ra == rb) || GetIgnoreLayerCollision(a.go.layer, b.go.layer)) continue;
					bool ka = ra != null || a is CharacterController, kb = rb != null || b is CharacterController;
					if ((!ka && !kb) || !boxes[i].Intersects(boxes[j])) continue;
					Vector3 n; float depth;
					if (!Overlap(a, b, out n, out depth)) continue;
					long key = Key(a, b);
					if (a.isTrigger || b.isTrigger)
					{
						nowTriggers.Add(key);
						triggerPairs[key] = new KeyValuePair<Collider, Collider>(a, b);
						string m = triggers.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter";
						Notify(a, m, b);
						Notify(b, m, a);
						continue;
					}
					bool da = ra != null && ra.Dynamic, db = rb != null && rb.Dynamic;
					if (!da && !db) continue;
					Vector3 va = Velocity(a, ra), vb = Velocity(b, rb);
					Resolve(ra, da, va, rb, db, vb, n, depth);
					if (da) resting.Add(ra);
					if (db) resting.Add(rb);
					nowTouching.Add(key);
					// Only OnCollisionEnter is sent. Unity also sends OnCollisionStay while
					// contact lasts and OnCollisionExit when it ends, which this stub never does.
					if (touching.Contains(key)) continue;
					// A single contact point is made at the midpoint of the two bounds' centres,
					// not where the surfaces actually meet as in Unity.
					Vector3 p = Vector3.Lerp(a.bounds.center, b.bounds.center, 0.5f);
					Notify(a, "OnCollisionEnter", new Collision { other = b, relVel = va - vb, points = new[] { new ContactPoint { _point = p, _normal = n } } });
					Notify(b, "OnCollisionEnter", new Collision { other = a, relVel = vb - va, points = new[] { new ContactPoint { _point = p, _normal = -n } } });
				}
			foreach (long key in triggers)
			{
				KeyValuePair<Collider, Collider> p;
				if (nowTriggers.Contains(key) || !triggerPairs.TryGetValue(key, out p)) continue;
				triggerPairs.Remove(key);
				if (p.Key.destroyed || p.Value.destroyed) continue;
				Notify(p.Key, "OnTriggerExit", p.Value);
				Notify(p.Value, "OnTriggerExit", p.Key);
			}
			triggers = nowTriggers;
			touching = nowTouching;
			// Bodies at rest on something fall asleep (velocities exactly zero) until a force or a hit wakes them.
			foreach (Rigidbody r in resting)
				if (!r.destroyed && 0.5f * (r.velocity.sqrMagnitude + r.angularVelocity.sqrMagnitude) < sleepThreshold) r.Sleep();
		}
		static Vector3 Velocity(Collider c, Rigidbody r)
		{
			KinematicMove m;
			if (r != null) return r.Dynamic ? r.velocity : moves.TryGetValue(r, out m) ? m.velocity : Vector3.zero;
			CharacterController cc = c as CharacterController;
			return cc != null ? cc.velocity : Vector3.zero;
		}
		// Push apart along n (from b to a) and exchange momentum along n with some restitution (none below
		// the bounce threshold, so resting bodies come to rest); friction takes off sliding speed and spin.
		static void Resolve(Rigidbody ra, bool da, Vector3 va, Rigidbody rb, bool db, Vector3 vb, Vector3 n, float depth)
		{
			// Friction and the 0.3 restitution used for j are fixed for every pair, where Unity
			// takes these from the colliders' physic materials.
			const float friction = 0.4f;
			float ia = da ? 1f / ra.mass : 0f, ib = db ? 1f / rb.mass : 0f, sum = ia + ib;
			if (da) { ra.transform.position += n * (depth * ia / sum); ra.angularVelocity *= 1 - friction; }
			if (db) { rb.transform.position -= n * (depth * ib / sum); rb.angularVelocity *= 1 - friction; }
			float approach = Vector3.Dot(va - vb, n);
			if (approach >= 0) return;
			float j = -(1 + (-approach < bounceThreshold ? 0f : 0.3f)) * approach / sum;
			Vector3 slide = va - vb - n * approach;
			Vector3 jt = slide.magnitude > 1e-6f ? slide * (-Math.Min(friction * j, slide.magnitude / sum) / slide.magnitude) : Vector3.zero;
			if (da) ra.velocity += (n * j + jt) * ia;
			if (db) rb.velocity -= (n * j + jt) * ib;
		}

		// Kinematic bodies moved through their transform carry the speed of that move into collisions.
		class KinematicMove { public Vector3 position, velocity; public float time; public int frame; }
		static readonly Dictionary<Rigidbody, KinematicMove> moves = new Dictionary<Rigidbody, KinematicMove>();
		static void Track(Rigidbody r, float dt)
		{
			KinematicMove m;
			Vector3 p = r.transform.position;
			if (!moves.TryGetValue(r, out m)) moves[r] = m = new KinematicMove { position = p, time = Time._time };
			if (p != m.position)
			{
				m.velocity = (p - m.position) / Math.Max(Time._time - m.time, dt);
				m.position = p;
				m.time = Time._time;
			}
			else if (m.frame != Time._frame) m.velocity = Vector3.zero;
			m.frame = Time._frame;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			bool hit = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.go.layer)) == 0) continue;
				float t = Hit(c, ray);
				if (t < 0 || t > best) continue;
				best = t;
				hit = true;
				Vector3 p = ray.GetPoint(t);
				hitInfo = new RaycastHit { _point = p, _distance = t, _collider = c, _normal = Normal(c.bounds, p, c.Radius) };
			}
			return hit;
		}
		static float Hit(Collider c, Ray ray)
		{
			Bounds b = c.bounds;
			if (c.Radius < 0) return b.IntersectRay(ray.origin, ray.direction);
			Vector3 oc = ray.origin - b.center;
			float bq = Vector3.Dot(oc, ray.direction), cq = oc.sqrMagnitude - c.Radius * c.Radius, disc = bq * bq - cq;
			if (disc < 0) return -1f;
			float t = -bq - (float)Math.Sqrt(disc);
			// An origin inside a sphere gives a hit at distance 0, unlike Unity, whose raycasts do
			// not report a collider that contains the ray origin.
			return t >= 0 ? t : (cq <= 0 ? 0 : -1f);
		}
		static Vector3 Normal(Bounds b, Vector3 p, float radius)
		{
			if (radius >= 0) return (p - b.center).normalized;
			Vector3 d = p - b.center, e = b.extents, n = Vector3.zero;
			int axis = 0;
			float best = -1;
			for (int i = 0; i < 3; i++) { float r = e[i] > 0 ? Math.Abs(d[i]) / e[i] : 1; if (r > best) { best = r; axis = i; } }
			n[axis] = Math.Sign(d[axis]);
			return n;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Colliders())
			{
				Bounds b = c.bounds;
				Vector3 q = Vector3.Max(b.min, Vector3.Min(b.max, position));
				if ((q - position).sqrMagnitude <= radius * radius) list.Add(c);
			}
			return list.ToArray();
		}

		internal static void Clear() { triggers.Clear(); touching.Clear(); triggerPairs.Clear(); moves.Clear(); gravity = new Vector3(0, -9.81f, 0); }
	}
}
