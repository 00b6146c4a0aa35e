// Stand-in for UnityEngine's colliders, physic material and collision report: plain objects keeping
// their values. For the overlap tests of PhysicsStep.cs each collider is a box in its object's space
// (a BoxCollider's center and size; a MeshCollider, having no mesh here, the unit box), taken as the
// world-aligned box around it.
namespace UnityEngine
{
	public class Collider : Component
	{
		private static int s_nextId;
		internal readonly int m_id = ++s_nextId;

		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;

		public Collider()
		{
			PhysicsStep.Hook();
		}

		internal virtual Vector3 LocalCenter
		{
			get { return Vector3.zero; }
		}

		internal virtual Vector3 LocalSize
		{
			get { return Vector3.one; }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter
		{
			get { return center; }
		}

		internal override Vector3 LocalSize
		{
			get { return size; }
		}
	}

	public class MeshCollider : Collider
	{
		public bool convex;
	}

	public class PhysicMaterial : Object
	{
		public PhysicMaterial()
		{
		}
	}

	public struct ContactPoint
	{
		internal Vector3 m_point;
		internal Vector3 m_normal;

		public Vector3 point
		{
			get { return m_point; }
		}

		public Vector3 normal
		{
			get { return m_normal; }
		}
	}

	public class Collision
	{
		internal GameObject m_gameObject;
		internal Vector3 m_relativeVelocity;
		internal ContactPoint[] m_contacts;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Vector3 relativeVelocity
		{
			get { return m_relativeVelocity; }
		}

		public ContactPoint[] contacts
		{
			get { return m_contacts; }
		}
	}
}
