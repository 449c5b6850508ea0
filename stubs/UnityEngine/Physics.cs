// Stand-in for the Unity engine (not Unity itself): plain, minimal, nothing drawn or heard. Plain 2D physics; only a hinge joint turns a body.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1, mass = 1;
		public bool isKinematic;
		public RigidbodyInterpolation2D interpolation;
		public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime / mass; }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Rigidbody2D attachedRigidbody {
			get { for (Transform t = transform; t is not null; t = t.par) { var rb = t.go.GetComponent<Rigidbody2D>(); if (rb is not null) return rb; } return null; }
		}
	}
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
	public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }

	/// <summary>
	/// This has no friction or bounciness fields here, and nothing in this physics reads it, so
	/// contacts never bounce or slide by material as they do in Unity.
	/// </summary>
	public class PhysicsMaterial2D : Object { }

	public struct ContactPoint2D {
		public Vector2 point;
	}
	public class Collision2D {
		public GameObject gameObject;
		public Collider2D collider;
		public ContactPoint2D[] contacts;
	}

	public struct JointMotor2D {
		public float motorSpeed, maxMotorTorque;
	}
	public class HingeJoint2D : Behaviour {
		public Vector2 anchor, connectedAnchor;
		public JointMotor2D motor;
	}

	internal static class Physics2D {
		class Shape { public Collider2D c; public Rigidbody2D rb; public bool dyn, circle; public Vector2 p, h; public float r; }
		internal static Dictionary<(Collider2D, Collider2D), bool> pairs = new Dictionary<(Collider2D, Collider2D), bool>();

		internal static void Step(float dt) {
			var shapes = new List<Shape>();
			foreach (GameObject g in Engine.objects.ToArray()) {
				if (!g.live) continue;
				foreach (Component c in g.comps.ToArray()) {
					if (c is Rigidbody2D rb) {
						HingeJoint2D hinge = g.GetComponent<HingeJoint2D>();
						// The motor turns the body at exactly motorSpeed whenever the joint is
						// enabled. maxMotorTorque is ignored, and there is no useMotor switch as
						// in Unity. Such a body also gets no gravity or velocity step.
						if (hinge is not null && hinge.on) { Turn(rb.transform, hinge, dt); continue; }
						if (!rb.isKinematic) rb.velocity.y += -9.81f * rb.gravityScale * dt;
						g.transform.position += (Vector3)(rb.velocity * dt);
					}
				}
			}
			foreach (GameObject g in Engine.objects.ToArray()) {
				if (!g.live) continue;
				foreach (Component c in g.comps) {
					if (c is not Collider2D col || !col.on || col.destroyed) continue;
					Rigidbody2D rb = col.attachedRigidbody;
					Vector3 s = g.transform.lossyScale, p = g.transform.position;
					var sh = new Shape { c = col, rb = rb, dyn = rb is not null && !rb.isKinematic, p = p };
					if (col is CircleCollider2D cc) { sh.circle = true; sh.r = cc.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
					else if (col is BoxCollider2D bc) sh.h = new Vector2(Math.Abs(bc.size.x * s.x), Math.Abs(bc.size.y * s.y)) / 2;
					else continue;
					shapes.Add(sh);
				}
			}
			var now = new Dictionary<(Collider2D, Collider2D), bool>();
			var events = new List<Action>();
			for (int i = 0; i < shapes.Count; i++) {
				for (int j = i + 1; j < shapes.Count; j++) {
					Shape a = shapes[i], b = shapes[j];
					// Pairs without a non-kinematic body are skipped, so a kinematic body's
					// trigger gets no messages against static colliders, which Unity does report.
					if (!a.dyn && !b.dyn || a.rb is not null && ReferenceEquals(a.rb, b.rb)) continue;
					if (!Overlap(a, b, out Vector2 n, out float depth, out Vector2 point) || depth < -1e-4f) continue;
					var key = a.c.id < b.c.id ? (a.c, b.c) : (b.c, a.c);
					bool trigger = a.c.isTrigger || b.c.isTrigger, known = pairs.TryGetValue(key, out bool wasTrigger) && wasTrigger == trigger;
					now[key] = trigger;
					if (trigger) {
						string msg = known ? "OnTriggerStay2D" : "OnTriggerEnter2D";
						events.Add(() => { Tell(a.c, msg, b.c); Tell(b.c, msg, a.c); });
						continue;
					}
					// Only the Enter message is sent for solid contacts. This step never sends
					// OnCollisionStay2D or OnCollisionExit2D, which Unity does.
					if (!known) events.Add(() => { Tell(a.c, "OnCollisionEnter2D", Hit(b, point)); Tell(b.c, "OnCollisionEnter2D", Hit(a, point)); });
					if (depth <= 0) continue;
					float share = a.dyn && b.dyn ? 0.5f : 1;
					if (a.dyn) Push(shapes, a.rb, n * (-depth * share), -n);
					if (b.dyn) Push(shapes, b.rb, n * (depth * share), n);
				}
			}
			foreach (var kv in pairs)
				if (!now.ContainsKey(kv.Key) && kv.Value) {
					var (x, y) = kv.Key;
					events.Add(() => { Tell(x, "OnTriggerExit2D", y); Tell(y, "OnTriggerExit2D", x); });
				}
			pairs = now;
			foreach (Action e in events) e();
		}

		// A hinge holds the body's anchor at connectedAnchor (world) and its motor turns the body about it.
		static void Turn(Transform t, HingeJoint2D hinge, float dt) {
			float z = t.rotation.z + hinge.motor.motorSpeed * dt, a = z * Mathf.PI / 180, cos = Mathf.Cos(a), sin = Mathf.Sin(a);
			t.rotation = Quaternion.Euler(0, 0, z);
			t.position = hinge.connectedAnchor - new Vector2(hinge.anchor.x * cos - hinge.anchor.y * sin, hinge.anchor.x * sin + hinge.anchor.y * cos);
		}

		static Collision2D Hit(Shape other, Vector2 point) => new Collision2D {
			gameObject = other.c.go, collider = other.c,
			contacts = new[] { new ContactPoint2D { point = point } }
		};

		// Sent to the scripts of the collider's object, and of its body's object when that is another one.
		static void Tell(Collider2D to, string msg, object arg) {
			if (to.destroyed || !to.go.live) return;
			Engine.SendAll(to.go, msg, arg);
			Rigidbody2D rb = to.attachedRigidbody;
			if (rb is not null && !ReferenceEquals(rb.go, to.go)) Engine.SendAll(rb.go, msg, arg);
		}

		// Moves a body out of a contact by d and removes its velocity against the direction out.
		static void Push(List<Shape> shapes, Rigidbody2D rb, Vector2 d, Vector2 dir) {
			rb.transform.position += (Vector3)d;
			foreach (Shape s in shapes) if (ReferenceEquals(s.rb, rb)) s.p += d;
			float into = Vector2.Dot(rb.velocity, dir);
			if (into < 0) rb.velocity -= dir * into;
		}

		// n points from a to b; depth > 0 when they overlap.
		static bool Overlap(Shape a, Shape b, out Vector2 n, out float depth, out Vector2 point) {
			if (a.circle && b.circle) {
				Vector2 d = b.p - a.p;
				float dist = d.magnitude;
				n = dist > 1e-6f ? d / dist : Vector2.up;
				depth = a.r + b.r - dist;
				point = a.p + n * (a.r - depth / 2);
			} else if (!a.circle && !b.circle) {
				Vector2 d = b.p - a.p;
				float ox = a.h.x + b.h.x - Math.Abs(d.x), oy = a.h.y + b.h.y - Math.Abs(d.y);
				if (ox < oy) { depth = ox; n = new Vector2(d.x < 0 ? -1 : 1, 0); } else { depth = oy; n = new Vector2(0, d.y < 0 ? -1 : 1); }
				point = new Vector2((Math.Max(a.p.x - a.h.x, b.p.x - b.h.x) + Math.Min(a.p.x + a.h.x, b.p.x + b.h.x)) / 2,
					(Math.Max(a.p.y - a.h.y, b.p.y - b.h.y) + Math.Min(a.p.y + a.h.y, b.p.y + b.h.y)) / 2);
			} else if (a.circle) {
				Vector2 q = new Vector2(Mathf.Clamp(a.p.x, b.p.x - b.h.x, b.p.x + b.h.x), Mathf.Clamp(a.p.y, b.p.y - b.h.y, b.p.y + b.h.y));
				Vector2 d = q - a.p;
				float dist = d.magnitude;
				if (dist > 1e-6f) {
					n = d / dist; depth = a.r - dist; point = q;
				} else {
					Vector2 rel = a.p - b.p;
					float ex = b.h.x - Math.Abs(rel.x), ey = b.h.y - Math.Abs(rel.y);
					if (ex < ey) { n = new Vector2(rel.x < 0 ? 1 : -1, 0); depth = a.r + ex; point = new Vector2(b.p.x - n.x * b.h.x, a.p.y); }
					else { n = new Vector2(0, rel.y < 0 ? 1 : -1); depth = a.r + ey; point = new Vector2(a.p.x, b.p.y - n.y * b.h.y); }
				}
			} else {
				bool r = Overlap(b, a, out n, out depth, out point);
				n = -n;
				return r;
			}
			return depth > -1e-4f;
		}
	}
}
