// Stand-in for the Unity engine: the least physics that lets a car drive: rigidbodies integrated each
// fixed step, and between axis-aligned boxes raycasts, trigger messages and collisions that push
// boxes apart and stop them running into each other.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public class Rigidbody : Component
	{
		public Vector3 angularVelocity;
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public Vector3 centerOfMass;
		[NonSerialized] Vector3 inertia;
		[NonSerialized] Vector3 force, torque;
		[NonSerialized] internal bool sleeping;
		[NonSerialized] Vector3 linearVelocity;

		// Setting it wakes a sleeping body.
		public Vector3 velocity
		{
			get { return linearVelocity; }
			set
			{
				linearVelocity = value;
				sleeping = false;
			}
		}

		// Per local axis; by default the mass on each.
		public Vector3 inertiaTensor
		{
			get { return inertia == Vector3.zero ? new Vector3 (mass, mass, mass) : inertia; }
			set { inertia = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public Vector3 worldCenterOfMass
		{
			get { return transform.position + transform.rotation * centerOfMass; }
		}

		public void AddForce (Vector3 f, ForceMode mode = ForceMode.Force)
		{
			sleeping = false;
			switch (mode) {
			case ForceMode.Force:
				force += f;
				break;
			case ForceMode.Acceleration:
				force += f * mass;
				break;
			case ForceMode.Impulse:
				velocity += f / mass;
				break;
			default:
				velocity += f;
				break;
			}
		}

		public void AddTorque (Vector3 t, ForceMode mode = ForceMode.Force)
		{
			sleeping = false;
			switch (mode) {
			case ForceMode.Force:
				torque += t;
				break;
			case ForceMode.Acceleration:
				torque += ApplyInertia (t, false);
				break;
			case ForceMode.Impulse:
				angularVelocity += ApplyInertia (t, true);
				break;
			default:
				angularVelocity += t;
				break;
			}
		}

		public void AddForceAtPosition (Vector3 f, Vector3 point, ForceMode mode = ForceMode.Force)
		{
			AddForce (f, mode);
			AddTorque (Vector3.Cross (point - worldCenterOfMass, f), mode);
		}

		public Vector3 GetPointVelocity (Vector3 point)
		{
			return velocity + Vector3.Cross (angularVelocity, point - worldCenterOfMass);
		}

		public void Sleep ()
		{
			sleeping = true;
			linearVelocity = angularVelocity = Vector3.zero;
		}

		// How much an impulse along the direction at the point changes that point's speed along it:
		// the inverse of the mass felt there.
		internal float InverseMassAt (Vector3 point, Vector3 direction)
		{
			Vector3 arm = point - worldCenterOfMass;
			return 1 / mass + Vector3.Dot (Vector3.Cross (ApplyInertia (Vector3.Cross (arm, direction), true), arm), direction);
		}

		// Torque to angular acceleration (divide) or back (multiply), about the local axes.
		Vector3 ApplyInertia (Vector3 worldTorque, bool divide)
		{
			Quaternion rot = transform.rotation;
			Vector3 local = Quaternion.Inverse (rot) * worldTorque;
			Vector3 i = inertiaTensor;
			local = divide ? new Vector3 (local.x / i.x, local.y / i.y, local.z / i.z) : Vector3.Scale (local, i);
			return rot * local;
		}

		internal void Integrate (float dt)
		{
			if (isKinematic || sleeping) {
				force = torque = Vector3.zero;
				return;
			}
			velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			velocity *= Mathf.Clamp01 (1 - drag * dt);
			if (!freezeRotation) {
				angularVelocity += ApplyInertia (torque, true) * dt;
				angularVelocity *= Mathf.Clamp01 (1 - angularDrag * dt);
				if (angularVelocity.magnitude > maxAngularVelocity)
					angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			} else
				angularVelocity = Vector3.zero;
			force = torque = Vector3.zero;
			Vector3 com = worldCenterOfMass + velocity * dt;
			float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			Quaternion rot = transform.rotation;
			if (angle > 0)
				rot = Quaternion.AngleAxis (angle, angularVelocity.normalized) * rot;
			transform.rotation = rot;
			transform.position = com - rot * centerOfMass;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		[NonSerialized] bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set { enabledFlag = value; }
		}

		public virtual Bounds bounds
		{
			get { return new Bounds (transform.position, Vector3.zero); }
		}

		public Rigidbody attachedRigidbody
		{
			get { return gameObject.GetComponentInParent<Rigidbody> (); }
		}

		internal bool Usable
		{
			get { return enabledFlag && !destroyed && gameObject.activeInHierarchy; }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The world box that holds the transformed box.
		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds (transform.TransformPoint (center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate (Corner (i));
				return b;
			}
		}

		internal Vector3 Corner (int i)
		{
			Vector3 corner = new Vector3 ((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
			return transform.TransformPoint (center + Vector3.Scale (corner, size));
		}
	}

	// What a collision message tells the two: where they touch.
	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		static HashSet<(Collider, Collider)> colliding = new HashSet<(Collider, Collider)> ();

		static List<Collider> Colliders ()
		{
			List<Collider> list = new List<Collider> ();
			foreach (Collider c in Object.FindObjectsOfType (typeof(Collider)))
				if (c.Usable)
					list.Add (c);
			return list;
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity)
		{
			hitInfo = new RaycastHit ();
			bool hit = false;
			Vector3 dir = direction.normalized;
			foreach (Collider c in Colliders ()) {
				if (c.isTrigger)
					continue;
				float t;
				Vector3 normal;
				if (RayBox (origin, dir, c.bounds, out t, out normal) && t <= distance && (!hit || t < hitInfo.distance)) {
					hit = true;
					hitInfo = new RaycastHit { point = origin + dir * t, normal = normal, distance = t, collider = c };
				}
			}
			return hit;
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
			return Raycast (ray.origin, ray.direction, out hitInfo);
		}

		// Slab test; a ray that starts inside a box does not hit it.
		static bool RayBox (Vector3 o, Vector3 d, Bounds b, out float t, out Vector3 normal)
		{
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			normal = Vector3.zero;
			Vector3 min = b.min, max = b.max;
			for (int axis = 0; axis < 3; axis++) {
				if (Mathf.Abs (d [axis]) < 1e-8f) {
					if (o [axis] < min [axis] || o [axis] > max [axis]) {
						t = 0;
						return false;
					}
					continue;
				}
				float t1 = (min [axis] - o [axis]) / d [axis], t2 = (max [axis] - o [axis]) / d [axis];
				float sign = -1;
				if (t1 > t2) {
					float swap = t1;
					t1 = t2;
					t2 = swap;
					sign = 1;
				}
				if (t1 > tMin) {
					tMin = t1;
					normal = Vector3.zero;
					normal [axis] = sign;
				}
				tMax = Mathf.Min (tMax, t2);
			}
			t = tMin;
			return tMin <= tMax && tMin >= 0;
		}

		internal static void Simulate (float dt)
		{
			foreach (Rigidbody body in Object.FindObjectsOfType (typeof(Rigidbody)))
				body.Integrate (dt);
			Collide ();
			UpdateTriggers ();
		}

		// No body or a kinematic one takes no push: 0.
		static float InverseMass (Rigidbody body)
		{
			return body == null || body.isKinematic ? 0 : 1 / body.mass;
		}

		// Where two boxes touch: the middle of the box corners that lie in the overlap, else of the overlap.
		static Vector3 TouchPoint (Collider a, Collider b, Bounds overlap)
		{
			Vector3 sum = Vector3.zero;
			int count = 0;
			foreach (Collider c in new[] { a, b }) {
				BoxCollider box = c as BoxCollider;
				for (int i = 0; box != null && i < 8; i++) {
					Vector3 corner = box.Corner (i);
					if (overlap.Contains (corner)) {
						sum += corner;
						count++;
					}
				}
			}
			return count == 0 ? overlap.center : sum / count;
		}

		// Overlapping boxes that are not triggers, at least one on an awake body that moves, are
		// pushed apart along the axis they overlap least on (each as far as its mass lets it), and
		// where they touch their speed into each other is stopped by one impulse without bounce, which
		// turns a body as well. Both get OnCollisionEnter, then OnCollisionStay while they keep touching.
		static void Collide ()
		{
			List<Collider> all = Colliders ().FindAll (c => !c.isTrigger);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all [i], b = all [j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					bool awake = (ra != null && !ra.sleeping && !ra.isKinematic) || (rb != null && !rb.sleeping && !rb.isKinematic);
					Bounds ba = a.bounds, bb = b.bounds;
					if (ra == rb || !awake || !ba.Intersects (bb))
						continue;
					Vector3 lo = Vector3.Max (ba.min, bb.min), hi = Vector3.Min (ba.max, bb.max);
					int axis = 0;
					for (int k = 1; k < 3; k++)
						if (hi [k] - lo [k] < hi [axis] - lo [axis])
							axis = k;
					Vector3 normal = Vector3.zero;
					normal [axis] = ba.center [axis] > bb.center [axis] ? 1 : -1;
					float ia = InverseMass (ra), ib = InverseMass (rb);
					Vector3 push = normal * (hi [axis] - lo [axis]) / (ia + ib);
					Vector3 point = TouchPoint (a, b, new Bounds ((lo + hi) / 2, hi - lo));
					Vector3 pa = ra == null ? Vector3.zero : ra.GetPointVelocity (point), pb = rb == null ? Vector3.zero : rb.GetPointVelocity (point);
					float closing = Vector3.Dot (pa - pb, normal);
					float felt = (ia > 0 ? ra.InverseMassAt (point, normal) : 0) + (ib > 0 ? rb.InverseMassAt (point, normal) : 0);
					Vector3 stop = closing < 0 ? normal * -closing / felt : Vector3.zero;
					if (ia > 0) {
						ra.transform.position += push * ia;
						ra.AddForceAtPosition (stop, point, ForceMode.Impulse);
					}
					if (ib > 0) {
						rb.transform.position -= push * ib;
						rb.AddForceAtPosition (-stop, point, ForceMode.Impulse);
					}
					string message = colliding.Contains ((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
					now.Add ((a, b));
					Collision collision = new Collision { contacts = new[] { new ContactPoint { point = point } } };
					Deliver (a, message, collision);
					Deliver (b, message, collision);
				}
			colliding = now;
		}

		// Overlapping boxes, one a trigger and one on a rigidbody, get the trigger messages.
		static void UpdateTriggers ()
		{
			List<Collider> all = Colliders ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			foreach (Collider moving in all) {
				if (moving.attachedRigidbody == null)
					continue;
				Bounds mb = moving.bounds;
				foreach (Collider other in all) {
					if (other == moving || !(other.isTrigger || moving.isTrigger))
						continue;
					if (other.attachedRigidbody != null && other.attachedRigidbody == moving.attachedRigidbody)
						continue;
					if (other.attachedRigidbody != null && now.Contains ((other, moving)))
						continue;
					if (mb.Intersects (other.bounds))
						now.Add ((moving, other));
				}
			}
			foreach ((Collider, Collider) pair in now)
				Notify (pair, touching.Contains (pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach ((Collider, Collider) pair in touching)
				if (!now.Contains (pair))
					Notify (pair, "OnTriggerExit");
			touching = now;
		}

		static void Notify ((Collider, Collider) pair, string message)
		{
			Collider a = pair.Item1, b = pair.Item2;
			Deliver (a, message, b);
			Deliver (b, message, a);
		}

		// To the collider's object and to its body's object, if that is another.
		static void Deliver (Collider self, string message, object argument)
		{
			if (self.destroyed || self.gameObject == null)
				return;
			Messages.Send (self.gameObject, message, argument, true);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
				Messages.Send (body.gameObject, message, argument, true);
		}
	}
}
