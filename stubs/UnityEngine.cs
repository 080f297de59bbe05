// Stand-in for the Unity engine, which can't run here: the scene objects, components, maths, time,
// input, prefs and frames that the game's scripts use, doing their work on plain .NET. Engine, at
// the end, is the host's side that Unity's player does itself: scene builders, frames and taps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// No == operator is defined here, so a destroyed object does not compare equal to null, unlike
	/// in Unity.
	/// </summary>
	public class Object {
		public string name;
		internal bool destroyed;
		internal bool kept;

		public static T Instantiate<T> (T original) where T : Object {
			// Only GameObjects can be copied; passing a component fails the cast, unlike Unity,
			// which copies the component's object.
			return (T)(Object)((GameObject)(Object)original).Clone (null);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject copy = ((GameObject)(Object)original).Clone (null);
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			return (T)(Object)copy;
		}

		/// <summary>
		/// Objects are detached and marked at once, not at the end of the frame as in Unity. A
		/// component passed here fails the cast.
		/// </summary>
		public static void Destroy (Object obj) {
			GameObject gameObject = (GameObject)obj;
			gameObject.transform.parent = null;
			Engine.roots.Remove (gameObject);
			foreach (GameObject o in Engine.Tree (gameObject, true)) {
				o.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad (Object target) {
			target.kept = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = new Transform ();
			Attach (transform);
			Engine.roots.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			// No OnEnable or OnDisable is sent, unlike in Unity.
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			return (T)Attach (new T ());
		}

		Component Attach (Component component) {
			component.gameObject = this;
			components.Add (component);
			// Awake runs as soon as a component is attached, even on an inactive object, unlike
			// Unity, which waits until the object becomes active.
			Engine.Call (component, "Awake");
			return component;
		}

		internal GameObject Clone (Transform parent) {
			GameObject copy = new GameObject (parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component component in components.Where (c => !(c is Transform))) {
				// Each copy is a memberwise clone, so a list or array field is shared with the
				// original, and so is the started flag: a copy of a started behaviour never gets
				// Start. Unity rebuilds such fields and starts every copy.
				copy.Attach (component.Copy ());
			}
			foreach (Transform child in transform) {
				child.gameObject.Clone (copy.transform);
			}
			return copy;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		// Looks at this object first, then its active children.
		public T GetComponentInChildren<T> () {
			return GetComponentsInChildren<T> ().FirstOrDefault ();
		}

		// Inactive objects are skipped; disabled components are kept.
		public T[] GetComponentsInChildren<T> () {
			return Engine.Tree (this, false).SelectMany (o => o.components.OfType<T> ()).ToArray ();
		}

		public T GetComponentInParent<T> () {
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T> ();
				if (found != null) {
					return found;
				}
			}
			return default (T);
		}

		// Finds active objects only.
		public static GameObject Find (string name) {
			return Engine.Active ().FirstOrDefault (o => o.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.Active ().FirstOrDefault (o => o.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		internal Component Copy () {
			return (Component)MemberwiseClone ();
		}

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return gameObject.GetComponentsInChildren<T> (); }
		public T GetComponentInParent<T> () { return gameObject.GetComponentInParent<T> (); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		// Runs the named method, private ones too, after time seconds of scaled game time.
		public void Invoke (string methodName, float time) {
			InvokeRepeating (methodName, time, 0f);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.invokes.Add (new Engine.Invocation { target = this, method = methodName, due = Engine.time + time, rate = repeatRate });
		}

		public void CancelInvoke () {
			Engine.invokes.RemoveAll (invocation => invocation.target == this);
		}
	}

	// Local position and rotation are kept under the parent; the world ones follow from them.
	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		Quaternion localTurn = Quaternion.identity;
		public Vector3 localPosition;

		// A quaternion of zeros, as new Quaternion (0, 0, 0, 0) gives, counts as no turn.
		public Quaternion localRotation {
			get { return localTurn; }
			set { localTurn = value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0 ? Quaternion.identity : value; }
		}

		public Quaternion rotation {
			get { return parent == null ? localTurn : parent.rotation * localTurn; }
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position); }
		}

		// Setting the parent keeps the local position and rotation.
		public Transform parent {
			get { return parentTransform; }
			// Unity's parent setter keeps the world position instead.
			set {
				if (parentTransform == null) {
					Engine.roots.Remove (gameObject);
				}
				else {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value == null) {
					Engine.roots.Add (gameObject);
				}
				else {
					value.children.Add (this);
				}
			}
		}

		public void Rotate (float xAngle, float yAngle, float zAngle) {
			localRotation = localTurn * Quaternion.Euler (xAngle, yAngle, zAngle);
		}

		public Transform GetChild (int index) {
			return children[index];
		}

		// Every child, inactive ones included.
		public IEnumerator GetEnumerator () {
			return children.ToList ().GetEnumerator ();
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public static Vector2 up { get { return new Vector2 (0, 1); } }
		public static Vector2 down { get { return new Vector2 (0, -1); } }
		public static Vector2 left { get { return new Vector2 (-1, 0); } }
		public static Vector2 right { get { return new Vector2 (1, 0); } }

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2 (a.x * d, a.y * d); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }

		public static Vector2 Lerp (Vector2 a, Vector2 b, float t) {
			return a + (b - a) * Mathf.Clamp (t, 0f, 1f);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (float d, Vector3 a) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public override string ToString () {
			return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		// Turns about z first, then x, then y, as Unity does.
		public static Quaternion Euler (float x, float y, float z) {
			return Turn (0, 1, 0, y) * Turn (1, 0, 0, x) * Turn (0, 0, 1, z);
		}

		static Quaternion Turn (float ax, float ay, float az, float degrees) {
			double half = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin (half);
			return new Quaternion (ax * s, ay * s, az * s, (float)Math.Cos (half));
		}

		public static Quaternion Inverse (Quaternion q) {
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = 2f * Cross (u, v);
			return v + q.w * t + Cross (u, t);
		}

		static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }

		public static Color white { get { return new Color (1f, 1f, 1f); } }
		public static Color yellow { get { return new Color (1f, 0.92f, 0.016f); } }
		public static Color grey { get { return new Color (0.5f, 0.5f, 0.5f); } }
		public static Color red { get { return new Color (1f, 0f, 0f); } }

		public override string ToString () {
			return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains (Vector2 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public static class Mathf {
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Clamp (float value, float min, float max) { return Math.Max (min, Math.Min (max, value)); }
	}

	public static class Random {
		static System.Random generator = new System.Random ();

		public static void InitState (int seed) { generator = new System.Random (seed); }

		// The maximum is exclusive.
		public static int Range (int min, int max) { return generator.Next (min, max); }

		/// <summary>
		/// The float maximum is exclusive here, while Unity's float Range can return its maximum.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)generator.NextDouble () * (max - min); }
	}

	public static class Time {
		public static float timeScale = 1f;

		// A frame is a sixtieth of a second, scaled.
		public static float deltaTime { get { return timeScale / 60f; } }
	}

	public static class Screen {
		/// <summary>
		/// The screen size is fixed, whatever the display.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}

	public enum TouchPhase { Began }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get; internal set; } = new Touch[0];
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0) { return prefs.TryGetValue (key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0f) { return prefs.TryGetValue (key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { return prefs.TryGetValue (key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void SetFloat (string key, float value) { prefs[key] = value; }
		public static void SetString (string key, string value) { prefs[key] = value; }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Application {
		// The scene is built at the end of the frame.
		public static void LoadLevel (string name) { Engine.pending = name; }

		/// <summary>
		/// Nothing is opened; the address is only printed.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("Open URL: " + url); }
	}

	public class SpriteRenderer : Component {
		public Color color = Color.white;
	}

	// No sound is played here.
	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) { }
	}

	public class AudioClip : Object { }

	/// <summary>
	/// The host's side, which Unity's player does itself: scene builders by name, frames of a
	/// sixtieth of a second, taps and the pointer.
	/// </summary>
	public static class Engine {
		internal class Invocation {
			public MonoBehaviour target;
			public string method;
			public float due, rate;
		}

		internal static readonly List<GameObject> roots = new List<GameObject> ();
		internal static readonly List<Invocation> invokes = new List<Invocation> ();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		static readonly List<Touch> taps = new List<Touch> ();
		internal static string pending;
		internal static float time;

		public static string scene { get; private set; }
		public static IReadOnlyList<GameObject> Roots { get { return roots; } }

		public static void Register (string name, Action build) {
			builders[name] = build;
		}

		// Takes an object out of the scene, to be copied by Instantiate.
		public static void MakePrefab (GameObject prefab) {
			roots.Remove (prefab);
		}

		// Clears the scene, prefs, time and input, for a new run.
		public static void Reset () {
			roots.Clear ();
			invokes.Clear ();
			taps.Clear ();
			PlayerPrefs.DeleteAll ();
			Physics2D.contacts.Clear ();
			Social.Active = null;
			Time.timeScale = 1f;
			Input.mousePosition = new Vector3 ();
			pending = scene = null;
			time = 0f;
		}

		// A touch that begins at screen pixel x, y in the next frame; the pointer moves there.
		public static void Tap (float x, float y) {
			taps.Add (new Touch { position = new Vector2 (x, y), phase = TouchPhase.Began });
			Point (x, y);
		}

		public static void Point (float x, float y) {
			Input.mousePosition = new Vector3 (x, y, 0f);
		}

		/// <summary>
		/// Start for each active, enabled behaviour not started yet, then Update, then due invokes
		/// and physics, then a pending scene load. Returns whether a scene was loaded.
		/// </summary>
		public static bool Frame () {
			Input.touches = taps.ToArray ();
			taps.Clear ();
			List<MonoBehaviour> behaviours = Active ().SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour b in behaviours.Where (b => !b.started)) {
				if (Live (b)) {
					b.started = true;
					Call (b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours.Where (b => b.started)) {
				if (Live (b)) {
					Call (b, "Update");
				}
			}
			time += Time.deltaTime;
			foreach (Invocation invocation in invokes.ToList ()) {
				if (invocation.target.gameObject.destroyed) {
					invokes.Remove (invocation);
				}
				else if (invocation.due <= time) {
					Call (invocation.target, invocation.method);
					invocation.due += invocation.rate;
					if (invocation.rate <= 0f) {
						invokes.Remove (invocation);
					}
				}
			}
			// Unity runs physics and its contact messages before Update; here they come after
			// Update and the invokes.
			Physics2D.Step ();
			if (pending == null) {
				return false;
			}
			scene = pending;
			pending = null;
			foreach (GameObject o in roots.ToList ().Where (o => !o.kept)) {
				Object.Destroy (o);
			}
			Physics2D.contacts.Clear ();
			builders[scene] ();
			return true;
		}

		static bool Live (Behaviour b) {
			return b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;
		}

		internal static List<GameObject> Active () {
			List<GameObject> found = new List<GameObject> ();
			foreach (GameObject o in roots.ToList ()) {
				Tree (o, false, found);
			}
			return found;
		}

		internal static List<GameObject> Tree (GameObject o, bool inactiveToo, List<GameObject> found = null) {
			found = found ?? new List<GameObject> ();
			if (inactiveToo || o.activeSelf) {
				found.Add (o);
				foreach (Transform t in o.transform.children) {
					Tree (t.gameObject, inactiveToo, found);
				}
			}
			return found;
		}

		internal static void Call (Component target, string method, object argument = null) {
			MethodInfo m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) {
				m.Invoke (target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : new[] { argument }, null);
			}
		}
	}
}
