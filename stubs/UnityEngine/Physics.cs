// Stand-in for the engine's physics: colliders, character controller, rigidbody and raycasts (state only, no simulation).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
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
		public bool isGrounded { get; private set; }

		// Moves by the whole motion. The only ground is the track's floor, the plane y = 0: a move down
		// from on or above it stops on it and collides below.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 from = transform.position, to = from + motion;
			isGrounded = motion.y < 0 && from.y >= 0 && to.y <= 0;
			if (isGrounded) to.y = 0;
			transform.position = to;
			return isGrounded ? CollisionFlags.CollidedBelow : CollisionFlags.None;
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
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

	// No colliders are simulated, so every cast hits nothing.
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return false; }
	}
}
