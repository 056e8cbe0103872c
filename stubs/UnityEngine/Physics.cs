// Stand-in for the Unity engine's Physics (the engine is not available here): bodies, box overlaps, raycasts.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Plain physics, stepped once a frame by the engine loop: awake bodies move, then every pair of
	/// box colliders is compared as oriented boxes in world space. A new overlap calls OnTriggerEnter
	/// (either collider a trigger) or OnCollisionEnter, an ongoing one ...Stay, an ended one ...Exit,
	/// on both objects (and on their bodies' objects). As in Unity, a pair needs a body, and a
	/// collision needs a non-kinematic one. A body that meets a solid collider comes to rest there.
	/// </summary>
	public static class Physics
	{
		/// <summary>Longest move of a body in one substep, so fast bodies meet thin boxes.</summary>
		const float MAX_MOVE = 0.05f;
		const int MAX_SUBSTEPS = 10;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		/// <summary>The pairs that overlapped at the last step.</summary>
		static HashSet<Pair> overlaps = new HashSet<Pair>();

		internal static void Step(float dt)
		{
			if (dt <= 0f) return;
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<BoxCollider> colliders = new List<BoxCollider>();
			foreach (GameObject go in EngineLoop.LiveObjects)
			{
				if (!go.activeInHierarchy) continue;
				bodies.AddRange(go.GetComponents<Rigidbody>());
				colliders.AddRange(go.GetComponents<BoxCollider>());
			}
			// Boxes without a body stay where they are during the step; the others are placed anew each substep.
			Rigidbody[] owners = new Rigidbody[colliders.Count];
			Box[] boxes = new Box[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
			{
				owners[i] = colliders[i].attachedRigidbody;
				if (owners[i] == null) boxes[i] = new Box(colliders[i]);
			}
			float fastest = 0f;
			foreach (Rigidbody body in bodies) if (body.Moves) fastest = Mathf.Max(fastest, body.velocity.magnitude);
			int steps = Mathf.Clamp(Mathf.CeilToInt(fastest * dt / MAX_MOVE), 1, MAX_SUBSTEPS);
			for (int i = 0; i < steps; i++)
			{
				foreach (Rigidbody body in bodies) if (body) body.Integrate(dt / steps);
				Detect(colliders, owners, boxes);
			}
		}

		static bool Takes(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;
		static bool Dynamic(Rigidbody body) => body != null && !body.isKinematic;

		static void Detect(List<BoxCollider> colliders, Rigidbody[] owners, Box[] boxes)
		{
			List<int> withBody = new List<int>();
			for (int i = 0; i < boxes.Length; i++)
			{
				if (owners[i] == null || !Takes(colliders[i])) continue;
				boxes[i] = new Box(colliders[i]);
				withBody.Add(i);
			}
			HashSet<Pair> now = new HashSet<Pair>();
			List<(Pair, string, Vector3, Vector3)> events = new List<(Pair, string, Vector3, Vector3)>();
			// A pair needs a body: each collider with one meets every other, a pair of two bodies once.
			foreach (int i in withBody)
			{
				for (int j = 0; j < boxes.Length; j++)
				{
					if (j == i || owners[j] != null && (j < i || !withBody.Contains(j)) || !Takes(colliders[j])) continue;
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = owners[i], rb = owners[j];
					bool trigger = a.isTrigger || b.isTrigger;
					// One body for both: no contact; a collision needs a moving (non-kinematic) body.
					if (ReferenceEquals(ra, rb) || !trigger && !Dynamic(ra) && !Dynamic(rb)) continue;
					Vector3 normal;
					if (!boxes[i].Overlaps(boxes[j], out normal)) continue;
					Pair pair = new Pair(a, b, trigger);
					now.Add(pair);
					bool entered = !overlaps.Contains(pair);
					if (entered && !trigger)
					{
						// Comes to rest where it met the solid collider.
						if (Dynamic(ra)) ra.Sleep();
						if (Dynamic(rb)) rb.Sleep();
					}
					Vector3 near = boxes[j].Closest(boxes[i].center);
					events.Add((pair, entered ? "Enter" : "Stay", (near + boxes[i].Closest(near)) * 0.5f, normal));
				}
			}
			foreach (Pair pair in overlaps)
			{
				if (!now.Contains(pair) && Takes(pair.a) && Takes(pair.b)) events.Add((pair, "Exit", Vector3.zero, Vector3.zero));
			}
			overlaps = now;
			foreach (var (pair, phase, point, normal) in events)
			{
				Send(pair.a, pair.b, pair.trigger, phase, point, -normal);
				Send(pair.b, pair.a, pair.trigger, phase, point, normal);
			}
		}

		/// <summary>Tells the receiver's object, and its body's object, about the other collider.</summary>
		static void Send(Collider receiver, Collider other, bool trigger, string phase, Vector3 point, Vector3 normal)
		{
			if (!receiver) return;
			object arg = other;
			if (!trigger)
			{
				ContactPoint[] contacts = phase == "Exit" ? new ContactPoint[0] : new[] { new ContactPoint { point = point, normal = normal } };
				arg = new Collision { collider = other, rigidbody = other.attachedRigidbody, contacts = contacts };
			}
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			receiver.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = receiver.attachedRigidbody;
			if (body != null && body.gameObject != receiver.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The nearest box (triggers too) that the ray enters.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { distance = Mathf.Infinity };
			foreach (GameObject go in EngineLoop.LiveObjects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (BoxCollider collider in go.GetComponents<BoxCollider>())
				{
					float distance;
					Vector3 normal;
					if (collider.enabled && new Box(collider).Enters(ray, out distance, out normal) && distance < hitInfo.distance)
					{
						hitInfo = new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = collider };
					}
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>Two colliders, either order, and the kind of their contact.</summary>
		struct Pair : System.IEquatable<Pair>
		{
			public readonly Collider a, b;
			public readonly bool trigger;
			public Pair(Collider a, Collider b, bool trigger) { this.a = a; this.b = b; this.trigger = trigger; }
			public bool Equals(Pair o) => trigger == o.trigger && (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
			public override bool Equals(object o) => o is Pair p && Equals(p);
			public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
		}

		/// <summary>A box collider in world space: center, unit axes and half sizes along them.</summary>
		class Box
		{
			static readonly Vector3[] UNITS = { Vector3.right, Vector3.up, Vector3.forward };
			public readonly Vector3 center;
			readonly Vector3[] axes = new Vector3[3];
			readonly float[] half = new float[3];
			/// <summary>Half the diagonal: boxes farther apart than the sum cannot meet.</summary>
			readonly float reach;

			public Box(BoxCollider collider)
			{
				Transform t = collider.transform;
				center = t.TransformPoint(collider.center);
				for (int i = 0; i < 3; i++)
				{
					axes[i] = t.rotation * UNITS[i];
					half[i] = (t.TransformPoint(collider.center + Vector3.Scale(UNITS[i], collider.size) * 0.5f) - center).magnitude;
				}
				reach = Mathf.Sqrt(half[0] * half[0] + half[1] * half[1] + half[2] * half[2]);
			}

			float Radius(Vector3 axis) => half[0] * Mathf.Abs(Vector3.Dot(axes[0], axis)) + half[1] * Mathf.Abs(Vector3.Dot(axes[1], axis)) + half[2] * Mathf.Abs(Vector3.Dot(axes[2], axis));

			/// <summary>Separating-axis test; normal is the axis of least overlap, pointing from this box to the other.</summary>
			public bool Overlaps(Box o, out Vector3 normal)
			{
				normal = Vector3.up;
				if ((o.center - center).magnitude > reach + o.reach) return false;
				List<Vector3> tests = new List<Vector3>(axes);
				tests.AddRange(o.axes);
				foreach (Vector3 u in axes) foreach (Vector3 v in o.axes) tests.Add(Vector3.Cross(u, v));
				Vector3 d = o.center - center;
				float least = float.MaxValue;
				foreach (Vector3 test in tests)
				{
					if (test.sqrMagnitude < 1e-6f) continue;
					Vector3 axis = test.normalized;
					float along = Vector3.Dot(d, axis), depth = Radius(axis) + o.Radius(axis) - Mathf.Abs(along);
					if (depth < 0f) return false;
					if (depth < least) { least = depth; normal = along >= 0f ? axis : -axis; }
				}
				return true;
			}

			/// <summary>The point of the box nearest to p.</summary>
			public Vector3 Closest(Vector3 p)
			{
				Vector3 result = center;
				for (int i = 0; i < 3; i++) result += axes[i] * Mathf.Clamp(Vector3.Dot(p - center, axes[i]), -half[i], half[i]);
				return result;
			}

			/// <summary>Slab test: where a ray from outside enters the box, and the face's normal.</summary>
			public bool Enters(Ray ray, out float distance, out Vector3 normal)
			{
				float near = float.MinValue, far = float.MaxValue;
				normal = Vector3.zero;
				for (int i = 0; i < 3; i++)
				{
					float o = Vector3.Dot(ray.origin - center, axes[i]), dir = Vector3.Dot(ray.direction, axes[i]);
					if (Mathf.Abs(dir) < 1e-8f)
					{
						if (Mathf.Abs(o) > half[i]) { distance = 0f; return false; }
						continue;
					}
					float t1 = (-half[i] - o) / dir, t2 = (half[i] - o) / dir;
					if (Mathf.Min(t1, t2) > near) { near = Mathf.Min(t1, t2); normal = dir > 0f ? -axes[i] : axes[i]; }
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				distance = near;
				return near >= 0f && near <= far;
			}
		}
	}
}
