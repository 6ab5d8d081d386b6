// Stand-in for the Unity engine (UnityEngine): box colliders, rigidbodies, collisions and ray casts (no real physics).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// An axis-aligned box of size (times lossyScale) around transform.position + center.
	public class Collider : Component
	{
		public bool isTrigger { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
		public bool enabled { get; set; } = true;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.p)
				{
					var rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
		internal bool Live => !destroyed && enabled && go.activeInHierarchy;
		internal void Box(out Vector3 min, out Vector3 max)
		{
			// The box ignores the transform's rotation, unlike Unity's BoxCollider, which turns
			// with its object.
			Vector3 s = Vector3.Scale(size, transform.lossyScale), c = transform.position + center;
			Vector3 h = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
			min = c - h;
			max = c + h;
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public Vector3 centerOfMass { get; set; }
		public float mass { get; set; } = 1;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		/// <summary>
		/// Velocity changes at once, even on a kinematic body, unlike Unity, which applies the
		/// force during the next physics step and leaves kinematic bodies unmoved.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			float dt = Time.fixedDeltaTime;
			velocity += mode == ForceMode.Force ? f / mass * dt : mode == ForceMode.Acceleration ? f * dt : mode == ForceMode.Impulse ? f / mass : f;
		}
		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * f, mode);
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
	}

	/// <summary>
	/// An empty class in this stub; Unity's WheelCollider has suspension, friction and motor
	/// torque.
	/// </summary>
	public class WheelCollider : Component { }

	public static class Physics
	{
		static bool InMask(Collider c, int mask) => (mask & (1 << c.go.layer)) != 0;

		// Slab test against the boxes; a box that contains the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = -1)
		{
			Vector3 d = direction.normalized;
			foreach (var c in Host.colliders)
			{
				if (!c.Live || !InMask(c, layerMask)) continue;
				c.Box(out Vector3 min, out Vector3 max);
				float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
					float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
					if (Math.Abs(di) < 1e-9f) { miss = o < lo || o > hi; continue; }
					float a = (lo - o) / di, b = (hi - o) / di;
					if (a > b) (a, b) = (b, a);
					t0 = Math.Max(t0, a);
					t1 = Math.Min(t1, b);
				}
				if (!miss && t0 > 0 && t0 <= t1 && t0 <= distance) return true;
			}
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 p, float radius, int layerMask = -1)
		{
			var l = new List<Collider>();
			foreach (var c in Host.colliders)
			{
				if (!c.Live || !InMask(c, layerMask)) continue;
				c.Box(out Vector3 min, out Vector3 max);
				Vector3 q = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
				if ((q - p).sqrMagnitude <= radius * radius) l.Add(c);
			}
			return l.ToArray();
		}
	}
}
