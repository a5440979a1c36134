// Stand-in for Unity's physics. There is no scene geometry: casts hit nothing, and a Rigidbody keeps
// what the code gives it and is not moved. Contacts and pockets reach the game as messages that the
// host sends (OnCollisionEnter with a Collision, OnTriggerEnter with a Collider).
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector3 normal;
		public Vector3 point;
		public Collider collider;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public bool isKinematic;
	}

	public class Collider : Component
	{
	}

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}
}
