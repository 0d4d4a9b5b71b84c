/*
 * Stands in for Unity's physics (UnityEngine), plain: every collider is an axis-aligned box
 * (position and lossyScale times its size). Bodies that aren't kinematic move by velocity and
 * gravity each fixed step; meeting another box gives OnCollisionEnter to both and stops against a
 * still one; triggers get OnTriggerEnter/Stay/Exit. Raycast, SphereCast and OverlapSphere test
 * the boxes; a ray that starts inside a box doesn't hit it.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public Bounds bounds
		{
			get {
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				// Rotation moves only the center here: the box keeps its scaled size along the
				// world axes. In Unity, the bounds of a rotated collider grow to enclose it.
				return new Bounds(transform.localToWorldMatrix.MultiplyPoint3x4(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class BoxCollider : Collider { }
	public class MeshCollider : Collider { }

	public class CharacterController : Collider
	{
		public bool isGrounded { get; private set; }

		public CollisionFlags Move(Vector3 motion)
		{
			// Move only shifts the transform and then casts a short ray down for isGrounded.
			// Unity's CharacterController stops and slides against colliders in the way, but
			// nothing blocks the motion here.
			transform.position += motion;
			Bounds b = bounds;
			RaycastHit hit;
			isGrounded = Physics.Raycast(new Ray(b.center, Vector3.down), out hit, b.extents.y + 0.05f);
			return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public bool detectCollisions = true;
		public float mass = 1;

		public bool IsSleeping() { return isKinematic || velocity.sqrMagnitude < 0.01f; }

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 dir = transform.position - explosionPosition;
			// The mode is ignored: velocity always changes by force times falloff divided by mass.
			// A radius of 0 leaves the body alone here, whereas Unity applies the full force at
			// any distance.
			float falloff = 1 - dir.magnitude / explosionRadius;
			if (isKinematic || falloff <= 0)
				return;
			dir.y += upwardsModifier;
			velocity += dir.normalized * explosionForce * falloff / mass;
		}
	}

	public sealed class Collision
	{
		public Vector3 relativeVelocity;
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int IgnoreRaycastLayer = 1 << 2;
		const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
		static readonly HashSet<KeyValuePair<Collider, Collider>> triggers = new HashSet<KeyValuePair<Collider, Collider>>();

		static List<Collider> Colliders()
		{
			return Engine.ActiveObjects().SelectMany(go => go.GetComponents<Collider>()).Where(c => c.enabled && !(c.rigidbody != null && !c.rigidbody.detectCollisions)).ToList();
		}

		internal static void Step(float dt)
		{
			List<Collider> all = Colliders();
			foreach (Rigidbody body in Engine.ActiveObjects().SelectMany(go => go.GetComponents<Rigidbody>()).Where(b => !b.isKinematic).ToList()) {
				if (body.destroyed || body.isKinematic) continue;
				if (body.useGravity)
					body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
				Collider mine = body.collider;
				if (mine == null || !mine.enabled || mine.isTrigger || !body.detectCollisions) continue;
				foreach (Collider other in all.Where(o => o.gameObject != body.gameObject && !o.isTrigger && !o.destroyed)) {
					var pair = new KeyValuePair<Collider, Collider>(mine, other);
					if (!mine.bounds.Intersects(other.bounds)) {
						touching.Remove(pair);
						continue;
					}
					Rigidbody ob = other.rigidbody;
					bool still = ob == null || ob.IsSleeping();
					Vector3 relative = body.velocity - (ob == null ? Vector3.zero : ob.velocity);
					if (still)
						Stop(body, mine.bounds, other.bounds);
					else {
						// Two moving bodies that meet just swap velocities, with no mass, bounce
						// or friction, unlike Unity's solver.
						Vector3 v = body.velocity;
						body.velocity = ob.velocity;
						ob.velocity = v;
					}
					if (touching.Add(pair)) {
						Engine.Send(body.gameObject, "OnCollisionEnter", new Collision { relativeVelocity = relative, collider = other }, true);
						Engine.Send(other.gameObject, "OnCollisionEnter", new Collision { relativeVelocity = relative, collider = mine }, true);
					}
				}
			}
			touching.RemoveWhere(p => p.Key.destroyed || p.Value.destroyed);
			Triggers(all);
		}

		// Pushes the body out along the axis of least overlap, keeping it just touching, and stops it.
		static void Stop(Rigidbody body, Bounds mine, Bounds other)
		{
			Vector3 push = Vector3.zero;
			float best = float.MaxValue;
			for (int axis = 0; axis < 3; axis++) {
				float down = mine.max[axis] - other.min[axis], up = other.max[axis] - mine.min[axis];
				float depth = Mathf.Min(down, up);
				if (depth < best) {
					best = depth;
					push = Vector3.zero;
					push[axis] = (down < up ? -1 : 1) * Mathf.Max(0, depth - 0.001f);
				}
			}
			body.transform.position += push;
			body.velocity = Vector3.zero;
		}

		static void Triggers(List<Collider> all)
		{
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Collider trigger in all.Where(c => c.isTrigger))
				foreach (Collider other in all.Where(o => o != trigger && o.gameObject != trigger.gameObject && (o.rigidbody != null || trigger.rigidbody != null)))
					if (trigger.bounds.Intersects(other.bounds))
						now.Add(new KeyValuePair<Collider, Collider>(trigger, other));
			foreach (var p in now)
				SendTrigger(p, triggers.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var p in triggers.Where(p => !now.Contains(p) && !p.Key.destroyed && !p.Value.destroyed).ToList())
				SendTrigger(p, "OnTriggerExit");
			triggers.Clear();
			triggers.UnionWith(now);
		}

		static void SendTrigger(KeyValuePair<Collider, Collider> p, string message)
		{
			Engine.Send(p.Key.gameObject, message, p.Value, true);
			Engine.Send(p.Value.gameObject, message, p.Key, true);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray, 0, out hitInfo, maxDistance, layerMask);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(new Ray(origin, direction), radius, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		// The nearest box (grown by radius) along the ray, leaving out boxes the ray starts in.
		static bool Cast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)) {
				Bounds b = c.bounds;
				b.extents += Vector3.one * radius;
				float d;
				if (!b.Contains(ray.origin) && b.IntersectRay(ray, out d) && d <= maxDistance && d < hitInfo.distance)
					hitInfo = new RaycastHit { distance = d, point = ray.GetPoint(d), collider = c };
			}
			return hitInfo.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
		}

		internal static void Reset()
		{
			touching.Clear();
			triggers.Clear();
		}
	}
}
