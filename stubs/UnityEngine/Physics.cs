// Stand-in for UnityEngine (the Unity engine): 2D physics. Dynamic bodies integrate gravity,
// forces and drag; joints hold their bodies at the distance they started at; colliders only
// report overlaps of their axis-aligned bounds (enter messages), there is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public float mass = 1, drag, gravityScale = 1;
		public bool simulated = true;
		[NonSerialized] public Vector2 velocity;
		[NonSerialized] public float angularVelocity;
		[NonSerialized] internal Vector2 force;
		[NonSerialized] internal float torque;
		RigidbodyType2D type;

		public RigidbodyType2D bodyType
		{
			get { return type; }
			set { type = value; if (value == RigidbodyType2D.Static) { velocity = Vector2.zero; angularVelocity = 0; } }
		}
		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { Vector3 e = transform.eulerAngles; e.z = value; transform.eulerAngles = e; }
		}
		internal bool dynamic { get { return type == RigidbodyType2D.Dynamic && simulated; } }

		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
		{
			if (!dynamic) return;
			if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f;
		}
		/// <summary>
		/// This stub takes no ForceMode2D argument, so the push always counts as a continuous
		/// force; Unity's AddForceAtPosition also accepts Impulse.
		/// </summary>
		public void AddForceAtPosition(Vector2 f, Vector2 at)
		{
			if (!dynamic) return;
			Vector2 r = at - position;
			force += f;
			torque += r.x * f.y - r.y * f.x;
		}
		public void AddTorque(float t) { if (dynamic) torque += t; }
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		[NonSerialized] internal bool started;
		[NonSerialized] internal float distance;
		[NonSerialized] internal Vector2 anchor;
	}
	/// <summary>
	/// In this stub useMotor is stored but never read, whereas in Unity a hinge with its motor on
	/// drives its body at the motor's speed.
	/// </summary>
	public class HingeJoint2D : Joint2D { public bool useMotor; }
	public class DistanceJoint2D : Joint2D { }
	public class FixedJoint2D : Joint2D { }
	public class RelativeJoint2D : Joint2D { }
	public class TargetJoint2D : Joint2D { public Vector2 target; }

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public virtual Bounds bounds { get { return Physics2DWorld.Shape(transform, new Vector2[] { Vector2.zero }); } }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public override Bounds bounds { get { return Physics2DWorld.Box(transform, size); } }
	}
	public class CapsuleCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(0.5f, 1);
		public override Bounds bounds { get { return Physics2DWorld.Box(transform, size); } }
	}
	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		public override Bounds bounds { get { return Physics2DWorld.Shape(transform, points); } }
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float d = 2 * radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
				return new Bounds(base.bounds.center, new Vector3(d, d, 0));
			}
		}
	}

	public struct ContactPoint2D { public Vector2 point; }

	public class Collision2D
	{
		public GameObject gameObject;
		public ContactPoint2D[] contacts;
	}

	internal static class Physics2DWorld
	{
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		// Axis-aligned bounds of points placed by the transform (scale, rotation about z, position).
		internal static Bounds Shape(Transform t, IEnumerable<Vector2> points)
		{
			Vector3 s = t.lossyScale, p = t.position;
			float a = t.eulerAngles.z * MathF.PI / 180, cos = MathF.Cos(a), sin = MathF.Sin(a);
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			foreach (Vector2 q in points)
			{
				float x = q.x * s.x, y = q.y * s.y;
				float wx = p.x + x * cos - y * sin, wy = p.y + x * sin + y * cos;
				x0 = Math.Min(x0, wx); x1 = Math.Max(x1, wx); y0 = Math.Min(y0, wy); y1 = Math.Max(y1, wy);
			}
			if (x0 > x1) return new Bounds(p, Vector3.zero);
			return new Bounds(new Vector3((x0 + x1) / 2, (y0 + y1) / 2, p.z), new Vector3(x1 - x0, y1 - y0, 0));
		}

		internal static Bounds Box(Transform t, Vector2 size)
		{
			float x = size.x / 2, y = size.y / 2;
			return Shape(t, new[] { new Vector2(-x, -y), new Vector2(x, y), new Vector2(-x, y), new Vector2(x, -y) });
		}

		internal static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}

		internal static void Step(float dt)
		{
			List<Rigidbody2D> bodies = Engine.Live<Rigidbody2D>().ToList();
			var index = new Dictionary<Rigidbody2D, int>();
			int n = bodies.Count;
			Vector2[] pos = new Vector2[n], moved = new Vector2[n];
			float[] inv = new float[n];
			for (int i = 0; i < n; i++)
			{
				index[bodies[i]] = i;
				pos[i] = bodies[i].position;
				inv[i] = bodies[i].dynamic && bodies[i].mass > 0 ? 1 / bodies[i].mass : 0;
			}

			// Joints: measured when first seen, before this step moves anything.
			var joints = new List<(Joint2D j, int a, int b)>();
			var jointed = new HashSet<(Rigidbody2D, Rigidbody2D)>();
			foreach (Joint2D j in Engine.Live<Joint2D>())
			{
				Rigidbody2D body = j.GetComponent<Rigidbody2D>(), other = j.connectedBody;
				if (!j.enabled || !body || !index.TryGetValue(body, out int a)) continue;
				int b = -1;
				if ((object)other != null)
				{
					if (!other || !index.TryGetValue(other, out b)) continue;
					jointed.Add((body, other));
					jointed.Add((other, body));
				}
				if (!j.started)
				{
					j.started = true;
					j.anchor = pos[a];
					j.distance = b < 0 ? 0 : (pos[a] - pos[b]).magnitude;
				}
				joints.Add((j, a, b));
			}

			for (int i = 0; i < n; i++)
			{
				Rigidbody2D r = bodies[i];
				if (r.simulated && r.bodyType != RigidbodyType2D.Static)
				{
					if (r.bodyType == RigidbodyType2D.Dynamic)
					{
						r.velocity += (new Vector2(0, -9.81f * r.gravityScale) + r.force / r.mass) * dt;
						r.velocity *= 1 / (1 + dt * r.drag);
						// Inertia is taken as mass / 6 for every body, whatever its colliders;
						// Unity derives it from the attached colliders' shapes. The result is
						// converted from radians to degrees per second, the unit of
						// angularVelocity.
						r.angularVelocity += r.torque / (r.mass / 6) * dt * 180 / MathF.PI;
						// The rate is fixed here, and the stub has no field for it; Unity reads it
						// from the body's angularDrag, whose default is this value.
						r.angularVelocity *= 1 / (1 + dt * 0.05f);   // Unity's default angular drag
					}
					pos[i] += r.velocity * dt;
					if (r.angularVelocity != 0) r.rotation += r.angularVelocity * dt;
				}
				r.force = Vector2.zero;
				r.torque = 0;
				moved[i] = pos[i];
			}

			for (int it = 0; it < 8; it++)
				foreach (var (j, a, b) in joints)
				{
					if (j is TargetJoint2D) continue;
					float wa = inv[a], wb = b < 0 ? 0 : inv[b], w = wa + wb;
					Vector2 d = pos[a] - (b < 0 ? j.anchor : pos[b]);
					float len = d.magnitude;
					if (w == 0 || len < 1e-6f) continue;
					Vector2 c = d * ((len - j.distance) / (len * w));
					pos[a] -= c * wa;
					if (b >= 0) pos[b] += c * wb;
				}
			// Unlike Unity's TargetJoint2D, which pulls its body toward target with a spring, this
			// stub puts a body with mass straight onto target after the other joints are solved.
			// The velocity change is then derived from that jump.
			foreach (var (j, a, b) in joints)
				if (j is TargetJoint2D tj && inv[a] > 0) pos[a] = tj.target;

			for (int i = 0; i < n; i++)
			{
				Rigidbody2D r = bodies[i];
				if (!r.simulated || r.bodyType == RigidbodyType2D.Static) continue;
				if (inv[i] > 0) r.velocity += (pos[i] - moved[i]) / dt;
				r.position = pos[i];
			}

			// Colliders: enter messages for pairs that start to overlap.
			var cols = new List<(Collider2D c, Rigidbody2D r, Bounds b)>();
			foreach (Collider2D c in Engine.Live<Collider2D>())
			{
				Rigidbody2D r = c.attachedRigidbody;
				if (c.enabled && (!r || r.simulated)) cols.Add((c, r, c.bounds));
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			var enters = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int k = i + 1; k < cols.Count; k++)
				{
					var (ca, ra, ba) = cols[i];
					var (cb, rb, bb) = cols[k];
					if (ra && (object)ra == rb) continue;
					if (!(ra && ra.dynamic) && !(rb && rb.dynamic)) continue;
					if (ra && rb && jointed.Contains((ra, rb))) continue;
					if (!Overlap(ba, bb)) continue;
					now.Add((ca, cb));
					if (!touching.Contains((ca, cb)) && !touching.Contains((cb, ca))) enters.Add((ca, cb));
				}
			touching = now;
			foreach (var (a, b) in enters)
			{
				if (!a || !b) continue;
				if (a.isTrigger || b.isTrigger)
				{
					Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
					Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
					continue;
				}
				Vector2 mid = (a.bounds.center + b.bounds.center) / 2;
				Engine.Send(a.gameObject, "OnCollisionEnter2D", Hit(b, mid));
				Engine.Send(b.gameObject, "OnCollisionEnter2D", Hit(a, mid));
			}
		}

		static Collision2D Hit(Collider2D other, Vector2 point)
		{
			Rigidbody2D r = other.attachedRigidbody;
			return new Collision2D
			{
				gameObject = r ? r.gameObject : other.gameObject,
				contacts = new[] { new ContactPoint2D { point = point } }
			};
		}
	}
}
