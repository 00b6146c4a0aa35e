// Not a Unity type: the plain physics of the stand-in engine, run by Engine at each fixed step after
// the scripts' FixedUpdate. It moves each non-kinematic Rigidbody by its forces, torques, gravity and
// drag within its constraints, then tests every pair of enabled colliders (one of them on a rigidbody,
// not both on the same one, their layers not ignored by Physics.IgnoreLayerCollision) for overlap of
// their world-aligned boxes, and reports OnTriggerEnter/Exit (a pair with a trigger) or
// OnCollisionEnter/Stay (a pair of solid colliders) to the scripts on each collider's object and on
// its rigidbody's object. There is no solver beyond that: bodies pass through each other and the
// scripts react to the reports.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class PhysicsStep
	{
		private static readonly Vector3 s_gravity = new Vector3(0f, -9.81f, 0f);
		private static bool s_hooked;
		// Overlapping pairs of the last step (keyed by the two collider ids, smaller first).
		private static Dictionary<long, bool> s_pairs = new Dictionary<long, bool>();
		// Where each kinematic body stood at the last step, to give it a velocity for the reports.
		private static Dictionary<Rigidbody, Vector3> s_lastPositions = new Dictionary<Rigidbody, Vector3>();

		private struct Box
		{
			public Collider collider;
			public Rigidbody body;
			public Vector3 min;
			public Vector3 max;
		}

		internal static void Hook()
		{
			if (s_hooked)
				return;
			s_hooked = true;
			Engine.FixedStep += Step;
		}

		private static void Step()
		{
			float dt = Time.fixedDeltaTime;
			Dictionary<Rigidbody, Vector3> velocities = new Dictionary<Rigidbody, Vector3>();
			Dictionary<Rigidbody, Vector3> positions = new Dictionary<Rigidbody, Vector3>();
			foreach (Object o in Engine.FindAll(typeof(Rigidbody), false))
			{
				Rigidbody body = (Rigidbody)o;
				Vector3 position = body.transform.position;
				if (body.isKinematic)
				{
					Vector3 last;
					velocities[body] = s_lastPositions.TryGetValue(body, out last) && dt > 0f ? (position - last) / dt : Vector3.zero;
				}
				else
				{
					Integrate(body, dt);
					velocities[body] = body.velocity;
				}
				positions[body] = body.transform.position;
			}
			s_lastPositions = positions;
			Report(velocities);
		}

		private static void Integrate(Rigidbody body, float dt)
		{
			Vector3 v = body.velocity;
			if (body.useGravity)
				v = v + s_gravity * dt;
			v = v + body.m_force * (dt / body.mass);
			v = v * Mathf.Clamp01(1f - body.drag * dt);
			Vector3 w = body.angularVelocity + InverseInertia(body, body.m_torque) * dt;
			w = w * Mathf.Clamp01(1f - body.angularDrag * dt);
			body.m_force = Vector3.zero;
			body.m_torque = Vector3.zero;

			RigidbodyConstraints c = body.constraints;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0)
				v.y = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0)
				w.x = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationZ) != 0)
				w.z = 0f;
			if (w.magnitude > body.maxAngularVelocity)
				w = w.normalized * body.maxAngularVelocity;
			body.velocity = v;
			body.angularVelocity = w;

			Transform t = body.transform;
			t.position = t.position + v * dt;
			float angle = w.magnitude * dt * Mathf.Rad2Deg;
			if (angle > 0f)
				t.rotation = Quaternion.AngleAxis(angle, w.normalized) * t.rotation;
		}

		// The angular acceleration a torque gives the body: as a solid box of its mass, sized by its
		// solid colliders (a unit box when it has none), turned with the body.
		internal static Vector3 InverseInertia(Rigidbody body, Vector3 torque)
		{
			Vector3 size = BodySize(body);
			float m = body.mass / 12f;
			Vector3 inertia = new Vector3(m * (size.y * size.y + size.z * size.z), m * (size.x * size.x + size.z * size.z), m * (size.x * size.x + size.y * size.y));
			Quaternion rotation = body.transform.rotation;
			Vector3 local = Quaternion.Inverse(rotation) * torque;
			local = new Vector3(local.x / inertia.x, local.y / inertia.y, local.z / inertia.z);
			return rotation * local;
		}

		private static Vector3 BodySize(Rigidbody body)
		{
			Transform root = body.transform;
			bool any = false;
			Vector3 min = Vector3.zero;
			Vector3 max = Vector3.zero;
			foreach (Collider collider in body.gameObject.GetComponentsInChildren<Collider>())
			{
				if (collider.isTrigger || AttachedBody(collider) != body)
					continue;
				foreach (Vector3 corner in Corners(collider))
				{
					Vector3 p = root.InverseTransformPoint(corner);
					min = any ? Vector3.Min(min, p) : p;
					max = any ? Vector3.Max(max, p) : p;
					any = true;
				}
			}
			Vector3 size = max - min;
			if (!any || size.x <= 0f || size.y <= 0f || size.z <= 0f)
				return Vector3.one;
			return size;
		}

		private static Vector3[] Corners(Collider collider)
		{
			Vector3 c = collider.LocalCenter;
			Vector3 e = collider.LocalSize * 0.5f;
			Transform t = collider.transform;
			Vector3[] corners = new Vector3[8];
			for (int i = 0; i < 8; i++)
				corners[i] = t.TransformPoint(c + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z));
			return corners;
		}

		// The rigidbody a collider moves with: on its own object or the nearest parent.
		private static Rigidbody AttachedBody(Collider collider)
		{
			for (Transform t = collider.transform; t != null; t = t.parent)
			{
				Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
				if (body != null)
					return body;
			}
			return null;
		}

		private static void Report(Dictionary<Rigidbody, Vector3> velocities)
		{
			List<Box> boxes = new List<Box>();
			foreach (Object o in Engine.FindAll(typeof(Collider), false))
			{
				Collider collider = (Collider)o;
				if (!collider.enabled)
					continue;
				Box box = new Box();
				box.collider = collider;
				box.body = AttachedBody(collider);
				Vector3[] corners = Corners(collider);
				box.min = corners[0];
				box.max = corners[0];
				foreach (Vector3 p in corners)
				{
					box.min = Vector3.Min(box.min, p);
					box.max = Vector3.Max(box.max, p);
				}
				boxes.Add(box);
			}

			Dictionary<long, bool> pairs = new Dictionary<long, bool>();
			Dictionary<long, Box[]> live = new Dictionary<long, Box[]>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					Box a = boxes[i];
					Box b = boxes[j];
					if ((a.body == null && b.body == null) || a.body == b.body || Physics.GetIgnoreLayerCollision(a.collider.gameObject.layer, b.collider.gameObject.layer))
						continue;
					if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z)
						continue;
					if (a.collider.m_id > b.collider.m_id)
					{
						Box swap = a;
						a = b;
						b = swap;
					}
					long key = ((long)a.collider.m_id << 32) | (uint)b.collider.m_id;
					bool trigger = a.collider.isTrigger || b.collider.isTrigger;
					pairs[key] = trigger;
					live[key] = new Box[] { a, b };
				}
			}

			Dictionary<long, bool> previous = s_pairs;
			s_pairs = pairs;
			foreach (KeyValuePair<long, Box[]> pair in live)
			{
				Box a = pair.Value[0];
				Box b = pair.Value[1];
				bool entered = !previous.ContainsKey(pair.Key);
				if (pairs[pair.Key])
				{
					if (entered)
					{
						Send(a, "OnTriggerEnter", b.collider);
						Send(b, "OnTriggerEnter", a.collider);
					}
				}
				else
				{
					string message = entered ? "OnCollisionEnter" : "OnCollisionStay";
					Send(a, message, MakeCollision(a, b, velocities));
					Send(b, message, MakeCollision(b, a, velocities));
				}
			}
			foreach (KeyValuePair<long, bool> pair in previous)
			{
				if (!pair.Value || pairs.ContainsKey(pair.Key))
					continue;
				Collider a = FindCollider((int)(pair.Key >> 32));
				Collider b = FindCollider((int)(pair.Key & 0xffffffff));
				if (a == null || b == null || !a.enabled || !b.enabled)
					continue;
				Box boxA = new Box();
				boxA.collider = a;
				boxA.body = AttachedBody(a);
				Box boxB = new Box();
				boxB.collider = b;
				boxB.body = AttachedBody(b);
				Send(boxA, "OnTriggerExit", b);
				Send(boxB, "OnTriggerExit", a);
			}
		}

		private static Collider FindCollider(int id)
		{
			foreach (Object o in Engine.FindAll(typeof(Collider), false))
				if (((Collider)o).m_id == id)
					return (Collider)o;
			return null;
		}

		// The report to a's side: the other object (its rigidbody's when it has one), the other's
		// velocity relative to a's, and one contact at the middle of the overlap with the normal
		// pointing from b towards a along the axis of least overlap.
		private static Collision MakeCollision(Box a, Box b, Dictionary<Rigidbody, Vector3> velocities)
		{
			Collision collision = new Collision();
			collision.m_gameObject = b.body != null ? b.body.gameObject : b.collider.gameObject;
			collision.m_relativeVelocity = Velocity(b.body, velocities) - Velocity(a.body, velocities);

			Vector3 lo = Vector3.Max(a.min, b.min);
			Vector3 hi = Vector3.Min(a.max, b.max);
			Vector3 overlap = hi - lo;
			Vector3 delta = (a.min + a.max) * 0.5f - (b.min + b.max) * 0.5f;
			Vector3 normal;
			if (overlap.x <= overlap.y && overlap.x <= overlap.z)
				normal = new Vector3(delta.x >= 0f ? 1f : -1f, 0f, 0f);
			else if (overlap.z <= overlap.y)
				normal = new Vector3(0f, 0f, delta.z >= 0f ? 1f : -1f);
			else
				normal = new Vector3(0f, delta.y >= 0f ? 1f : -1f, 0f);
			ContactPoint contact = new ContactPoint();
			contact.m_point = (lo + hi) * 0.5f;
			contact.m_normal = normal;
			collision.m_contacts = new ContactPoint[] { contact };
			return collision;
		}

		private static Vector3 Velocity(Rigidbody body, Dictionary<Rigidbody, Vector3> velocities)
		{
			Vector3 v;
			if (body != null && velocities.TryGetValue(body, out v))
				return v;
			return Vector3.zero;
		}

		private static void Send(Box box, string message, object value)
		{
			GameObject own = box.collider.gameObject;
			own.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			if (box.body != null && box.body.gameObject != own)
				box.body.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
