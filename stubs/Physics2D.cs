// Stand-in for Unity's 2D physics: boxes that follow their object's position and quarter turns,
// contacts sent once as they begin, and rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	// Marks a moving body: its colliders are the ones checked for contacts.
	public class Rigidbody2D : Component { }

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 offset;
		public Vector2 size = new Vector2 (1f, 1f);

		internal void Bounds (out Vector2 min, out Vector2 max) {
			Vector2 centre = transform.position + transform.rotation * new Vector3 (offset.x, offset.y, 0f);
			Vector3 half = transform.rotation * new Vector3 (size.x / 2f, size.y / 2f, 0f);
			Vector2 extent = new Vector2 (Mathf.Abs (half.x), Mathf.Abs (half.y));
			min = centre - extent;
			max = centre + extent;
		}
	}

	public class Collision2D {
		public GameObject gameObject { get; }

		internal Collision2D (GameObject other) { gameObject = other; }
	}

	public struct RaycastHit2D {
		public float distance;
		public Collider2D collider;
	}

	public static class Physics2D {
		internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)> ();

		static List<BoxCollider2D> Colliders () {
			return Engine.Active ().SelectMany (o => o.components.OfType<BoxCollider2D> ()).ToList ();
		}

		static Transform Root (Component c) {
			Transform t = c.transform;
			while (t.parent != null) {
				t = t.parent;
			}
			return t;
		}

		/// <summary>
		/// Checks each collider of a body against every collider outside its own hierarchy. A pair
		/// that touches now and did not last frame sends OnTriggerEnter2D when either is a trigger,
		/// else OnCollisionEnter2D, to both objects.
		/// </summary>
		internal static void Step () {
			List<BoxCollider2D> all = Colliders ();
			Vector2[] min = new Vector2[all.Count], max = new Vector2[all.Count];
			Transform[] root = new Transform[all.Count];
			for (int i = 0; i < all.Count; i++) {
				all[i].Bounds (out min[i], out max[i]);
				root[i] = Root (all[i]);
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)> ();
			for (int i = 0; i < all.Count; i++) {
				BoxCollider2D a = all[i];
				if (!a.gameObject.components.Exists (c => c is Rigidbody2D)) {
					continue;
				}
				for (int j = 0; j < all.Count; j++) {
					BoxCollider2D b = all[j];
					if (root[i] == root[j] || min[i].x >= max[j].x || min[j].x >= max[i].x || min[i].y >= max[j].y || min[j].y >= max[i].y || now.Contains ((b, a))) {
						continue;
					}
					now.Add ((a, b));
					if (contacts.Contains ((a, b)) || contacts.Contains ((b, a))) {
						continue;
					}
					if (a.isTrigger || b.isTrigger) {
						Send (a.gameObject, "OnTriggerEnter2D", b);
						Send (b.gameObject, "OnTriggerEnter2D", a);
					}
					else {
						Send (a.gameObject, "OnCollisionEnter2D", new Collision2D (b.gameObject));
						Send (b.gameObject, "OnCollisionEnter2D", new Collision2D (a.gameObject));
					}
				}
			}
			contacts = now;
		}

		static void Send (GameObject o, string message, object argument) {
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour> ().ToList ()) {
				Engine.Call (b, message, argument);
			}
		}

		/// <summary>
		/// The nearest non-trigger collider along the ray, passing over any that the ray starts
		/// inside; nothing hit gives distance 0.
		/// </summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction) {
			RaycastHit2D nearest = new RaycastHit2D ();
			float length = (float)Math.Sqrt (direction.x * direction.x + direction.y * direction.y);
			float[] o = { origin.x, origin.y }, d = { direction.x / length, direction.y / length };
			foreach (BoxCollider2D c in Colliders ().Where (c => !c.isTrigger)) {
				c.Bounds (out Vector2 min, out Vector2 max);
				float[] lo = { min.x, min.y }, hi = { max.x, max.y };
				float enter = 0f, exit = float.MaxValue;
				bool inside = true;
				for (int axis = 0; axis < 2; axis++) {
					bool within = o[axis] > lo[axis] && o[axis] < hi[axis];
					inside &= within;
					if (d[axis] == 0f) {
						exit = within ? exit : -1f;
						continue;
					}
					float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
					enter = Math.Max (enter, Math.Min (t1, t2));
					exit = Math.Min (exit, Math.Max (t1, t2));
				}
				if (!inside && enter <= exit && (nearest.collider == null || enter < nearest.distance)) {
					nearest = new RaycastHit2D { distance = enter, collider = c };
				}
			}
			return nearest;
		}
	}
}
