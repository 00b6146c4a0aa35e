// Stand-in for UnityEngine's Physics (the layer collision matrix), Rigidbody and its enums: a plain
// body that keeps its values and, each fixed step, integrates forces, torques and impulses with
// gravity, drag and its constraints (see PhysicsStep.cs). Kinematic bodies are moved only by their
// transform.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		// Pairs of layers whose colliders never meet (keyed smaller layer first).
		private static readonly HashSet<int> s_ignoredLayers = new HashSet<int>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			int key = Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2);
			if (ignore)
				s_ignoredLayers.Add(key);
			else
				s_ignoredLayers.Remove(key);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return s_ignoredLayers.Contains(Mathf.Min(layer1, layer2) * 32 + Mathf.Max(layer1, layer2));
		}
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1
	}

	public enum RigidbodyInterpolation
	{
		None = 0,
		Interpolate = 1
	}

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionY = 4,
		FreezeRotationX = 16,
		FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7f;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;

		// Force and torque gathered since the last fixed step, applied and cleared by it.
		internal Vector3 m_force;
		internal Vector3 m_torque;

		public Rigidbody()
		{
			PhysicsStep.Hook();
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
				return;
			if (mode == ForceMode.Impulse)
				velocity = velocity + force / mass;
			else
				m_force = m_force + force;
		}

		public void AddTorque(Vector3 torque)
		{
			AddTorque(torque, ForceMode.Force);
		}

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (isKinematic)
				return;
			if (mode == ForceMode.Impulse)
				angularVelocity = angularVelocity + PhysicsStep.InverseInertia(this, torque);
			else
				m_torque = m_torque + torque;
		}
	}
}
