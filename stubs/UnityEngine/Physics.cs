// Stand-in for the engine's physics: colliders as axis-aligned boxes, the character controller's moves that meet them (hits
// and triggers), rigidbodies' triggers at each frame's physics step, and raycasts that meet them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// In the physics world: on a live active object, enabled, with a body to touch.
		internal bool InWorld { get { return enabled && !destroyed && go != null && go.activeInHierarchy && bounds.size != Vector3.zero; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		// World box, unrotated, as the engine's axis-aligned bounds of an unrotated collider.
		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class MeshCollider : Collider
	{
	}

	[Flags]
	public enum CollisionFlags { None = 0, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public class CharacterController : Collider
	{
		public float height = 2f;
		public float radius = 0.5f;
		public Vector3 center;
		public bool detectCollisions = true;
		internal readonly HashSet<Collider> triggers = new HashSet<Collider>();

		// The capsule as its box: radius wide and deep, height tall, around center.
		public override Bounds bounds
		{
			get { return new Bounds(transform.position + center, new Vector3(2 * radius, Mathf.Max(height, 2 * radius), 2 * radius)); }
		}

		// Moves along y, then x, then z, each stopped at the first solid collider on its way (a hit sent to this
		// object); triggers touched on the way are entered, those left behind are exited.
		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			var hits = new List<ControllerColliderHit>();
			Collider[] others = Physics.Others(this, Physics.World());
			Bounds start = bounds;
			foreach (int axis in new[] { 1, 0, 2 })
			{
				if (motion[axis] == 0f) continue;
				Vector3 step = Vector3.zero;
				step[axis] = motion[axis];
				ControllerColliderHit hit = Physics.Sweep(this, others, axis, ref step);
				transform.position += step;
				if (hit == null) continue;
				hits.Add(hit);
				flags |= axis != 1 ? CollisionFlags.CollidedSides : motion.y < 0 ? CollisionFlags.CollidedBelow : CollisionFlags.CollidedAbove;
			}
			Bounds end = bounds;
			end.SetMinMax(Vector3.Min(start.min, end.min), Vector3.Max(start.max, end.max));
			foreach (ControllerColliderHit hit in hits) gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			Physics.Touch(this, triggers, Array.FindAll(others, c => c.isTrigger && Physics.Overlap(end, c.bounds)));
			return flags;
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void MovePosition(Vector3 p) { transform.position = p; }

		// Force applied for one physics step.
		public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime / mass; }
		public void AddTorque(Vector3 torque) { angularVelocity += torque * Time.fixedDeltaTime / mass; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	// Contacts are boxes: rays and a character controller's moves meet colliders, and at each frame's physics step the
	// colliders of rigidbodies meet triggers (and their triggers meet colliders).
	public static class Physics
	{
		const float Skin = 0.001f;
		// The project's layer collision matrix: per layer, the bits of the layers it never meets (set by the host).
		static readonly int[] ignoredLayers = new int[32];
		static readonly Dictionary<Collider, HashSet<Collider>> touching =
			new Dictionary<Collider, HashSet<Collider>>();

		// A ray meets the world's boxes on the layers of its mask, within its length; not one it starts inside, as in the engine.
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}

		// The hit is the nearest box met.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			Vector3 d = direction.normalized;
			foreach (Collider c in World())
			{
				if ((layerMask & 1 << c.go.layer) == 0) continue;
				Bounds b = c.bounds;
				float enter = 0f, exit = maxDistance;
				bool inside = true;
				for (int i = 0; i < 3; i++)
				{
					inside &= origin[i] > b.min[i] && origin[i] < b.max[i];
					if (d[i] == 0f) { if (origin[i] <= b.min[i] || origin[i] >= b.max[i]) exit = -1f; continue; }
					float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (!inside && enter <= exit && enter < nearest) { nearest = enter; hitInfo.collider = c; }
			}
			return hitInfo.collider != null;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignoredLayers[layer1] |= 1 << layer2; ignoredLayers[layer2] |= 1 << layer1; }
			else { ignoredLayers[layer1] &= ~(1 << layer2); ignoredLayers[layer2] &= ~(1 << layer1); }
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (ignoredLayers[layer1] & (1 << layer2)) != 0; }

		internal static bool Overlap(Bounds a, Bounds b)
		{
			for (int i = 0; i < 3; i++)
				if (a.min[i] >= b.max[i] - Skin || a.max[i] <= b.min[i] + Skin) return false;
			return true;
		}

		internal static Collider[] World() { return Array.FindAll(Object.FindObjectsOfType<Collider>(), c => c.InWorld); }

		// The colliders of the world that the given one can meet: not on its own object, not a controller that detects none,
		// not on a layer the matrix keeps apart from its own.
		internal static Collider[] Others(Collider self, Collider[] world)
		{
			return Array.FindAll(world, c => c.go != self.go && !(c is CharacterController cc && !cc.detectCollisions)
				&& !GetIgnoreLayerCollision(self.go.layer, c.go.layer));
		}

		// Shortens the step along axis to stop at the nearest solid collider ahead; the hit on it, or null.
		internal static ControllerColliderHit Sweep(Collider mover, Collider[] others, int axis, ref Vector3 step)
		{
			Bounds box = mover.bounds;
			float d = step[axis], dir = d > 0 ? 1f : -1f, reach = Math.Abs(d);
			Collider nearest = null;
			reach += Skin;
			foreach (Collider c in others)
			{
				if (c.isTrigger) continue;
				Bounds b = c.bounds;
				// A collider the mover has sunk into from this side (as when it shrinks onto the ground) pushes it out.
				if (!OverlapOthers(box, b, axis) || (dir > 0 ? box.center[axis] > b.min[axis] : box.center[axis] < b.max[axis])) continue;
				float gap = dir > 0 ? b.min[axis] - box.max[axis] : box.min[axis] - b.max[axis];
				if (gap < reach) { reach = gap > 0 ? gap - Skin : gap; nearest = c; }
			}
			if (nearest == null) return null;
			step[axis] = dir * reach;
			Vector3 normal = Vector3.zero;
			normal[axis] = -dir;
			Bounds nb = nearest.bounds;
			Vector3 point = box.center + step;
			for (int i = 0; i < 3; i++) point[i] = Mathf.Clamp(point[i], nb.min[i], nb.max[i]);
			point[axis] = dir > 0 ? nb.min[axis] : nb.max[axis];
			return new ControllerColliderHit { collider = nearest, point = point, normal = normal };
		}

		static bool OverlapOthers(Bounds a, Bounds b, int axis)
		{
			for (int i = 0; i < 3; i++)
				if (i != axis && (a.min[i] >= b.max[i] - Skin || a.max[i] <= b.min[i] + Skin)) return false;
			return true;
		}

		// Enter for the colliders now touched and not before, exit for those touched before and not now; both sides told.
		internal static void Touch(Collider self, HashSet<Collider> before, Collider[] now)
		{
			var left = new List<Collider>(before);
			foreach (Collider c in now)
				if (!left.Remove(c))
				{
					before.Add(c);
					Tell(self, c, "OnTriggerEnter");
				}
			foreach (Collider c in left)
			{
				before.Remove(c);
				if (!self.destroyed && !c.destroyed) Tell(self, c, "OnTriggerExit");
			}
		}

		static void Tell(Collider a, Collider b, string message)
		{
			a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			if (b.go != null && !b.destroyed) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		// The frame's physics step: each collider on a rigidbody's object meets the triggers it overlaps (a trigger of
		// its own meets any collider); character controllers meet theirs as they move.
		internal static void Step()
		{
			var live = new HashSet<Collider>();
			Collider[] world = World();
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
				foreach (Collider self in body.GetComponents<Collider>())
				{
					if (!self.InWorld || self is CharacterController) continue;
					live.Add(self);
					if (!touching.TryGetValue(self, out var before)) touching[self] = before = new HashSet<Collider>();
					Bounds box = self.bounds;
					Touch(self, before, Array.FindAll(Others(self, world), c => !(c is CharacterController) && (c.isTrigger || self.isTrigger)
						&& !(c.GetComponent<Rigidbody>() != null && live.Contains(c)) && Overlap(box, c.bounds)));
				}
			foreach (Collider gone in new List<Collider>(touching.Keys))
				if (!live.Contains(gone)) touching.Remove(gone);
		}

		internal static void Reset() { touching.Clear(); }
	}
}
