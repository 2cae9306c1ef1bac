// Stand-in for the Unity engine (namespace UnityEngine): only the members that the scripts in src/
// and the start program in host/ call. Objects live in Player.objects, the scene now loaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;
		/// <summary>
		/// Only a null reference is false here; Unity's operator also makes a destroyed object
		/// false.
		/// </summary>
		public static implicit operator bool (Object o) => o != null;
		public static T FindObjectOfType<T> () => Player.objects.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<T> ()).FirstOrDefault (c => c != null);
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Player.objects.Add (this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) => activeSelf = value;
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new ()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		/// <summary>
		/// An exact match on the name; Unity's Find also reads a '/' in the name as a path through
		/// parents.
		/// </summary>
		public static GameObject Find (string name) => Player.objects.Find (g => g.name == name && g.activeInHierarchy);
		public static GameObject FindGameObjectWithTag (string tag) => Player.objects.Find (g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T GetComponentInChildren<T> () => GetComponentsInChildren<T> ().FirstOrDefault ();
		public T[] GetComponentsInChildren<T> () => gameObject.components.OfType<T> ().Concat (transform.children.Where (c => c.gameObject.activeSelf).SelectMany (c => c.GetComponentsInChildren<T> ())).ToArray ();
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
		internal List<Transform> children = new List<Transform> ();

		/// <summary>
		/// Adds parent positions only; Unity also applies each parent's rotation and scale.
		/// </summary>
		public Vector3 position {
			get => parent ? parent.position + localPosition : localPosition;
			set => localPosition = parent ? value - parent.position : value;
		}
		public Vector3 forward => rotation * Vector3.forward;
		public int childCount => children.Count;
		public Transform GetChild (int index) => children [index];

		/// <summary>
		/// Keeps localPosition, so the world position shifts with the new parent, where Unity's
		/// SetParent keeps the world position by default; a null parent throws here, while Unity
		/// unparents.
		/// </summary>
		public void SetParent (Transform p)
		{
			parent = p;
			p.children.Add (this);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke (string methodName, float time) => Player.invokes.Add ((Player.time + time, this, methodName));
	}

	public class Camera : Behaviour {
		public static Camera main => GameObject.FindGameObjectWithTag ("MainCamera")?.GetComponent<Camera> ();
	}

	public class AudioSource : Behaviour { }
	public class ParticleSystem : Component { }

	public class Renderer : Component {
		public Vector3 size;
		public Bounds bounds => new Bounds (transform.position, size);
	}

	public class Collider : Component {
		public Vector3 size;
		public bool isTrigger;
		public Bounds bounds => new Bounds (transform.position, size);
	}

	public class Collision {
		public Collider collider;
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics {
		// The nearest active collider box that the ray enters; one that it starts inside is not hit.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = default;
			float best = float.MaxValue;
			foreach (var c in Player.Colliders ()) {
				Vector3 lo = c.bounds.min, hi = c.bounds.max;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int i = 0; i < 3; i++) {
					if (direction [i] == 0) {
						if (origin [i] < lo [i] || origin [i] > hi [i])
							exit = -1;
						continue;
					}
					float a = (lo [i] - origin [i]) / direction [i], b = (hi [i] - origin [i]) / direction [i];
					enter = Math.Max (enter, Math.Min (a, b));
					exit = Math.Min (exit, Math.Max (a, b));
				}
				if (enter > 0 && enter <= exit && enter < best) {
					best = enter;
					hit = new RaycastHit { point = origin + direction * enter, collider = c };
				}
			}
			return hit.collider;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public float this [int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator - (Vector3 a) => a * -1;
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp (t, 0, 1);
		public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 Min (Vector3 a, Vector3 b) => new Vector3 (Math.Min (a.x, b.x), Math.Min (a.y, b.y), Math.Min (a.z, b.z));
		public static Vector3 Max (Vector3 a, Vector3 b) => -Min (-a, -b);
		public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion identity => new Quaternion { w = 1 };

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var u = new Vector3 (q.x, q.y, q.z);
			var t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min => center - size * 0.5f;
		public Vector3 max => center + size * 0.5f;

		public bool Intersects (Bounds b)
		{
			Vector3 lo = Vector3.Max (min, b.min), hi = Vector3.Min (max, b.max);
			return lo.x <= hi.x && lo.y <= hi.y && lo.z <= hi.z;
		}

		public void Encapsulate (Bounds b)
		{
			Vector3 lo = Vector3.Min (min, b.min), hi = Vector3.Max (max, b.max);
			center = (lo + hi) * 0.5f;
			size = hi - lo;
		}
	}

	public struct Color {
		/// <summary>
		/// All zero here; Unity's red is (1, 0, 0, 1).
		/// </summary>
		public static Color red => new Color ();
	}

	public static class Debug {
		/// <summary>
		/// Does nothing here; Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
	}

	public static class Time {
		public static float timeScale = 1, deltaTime;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	/// <summary>
	/// Held only in memory for the process; Unity saves them to disk.
	/// </summary>
	public static class PlayerPrefs {
		public static Dictionary<string, int> all = new Dictionary<string, int> ();
		public static int GetInt (string key) => all.GetValueOrDefault (key);
		public static void SetInt (string key, int value) => all [key] = value;
	}

	public static class Application {
		/// <summary>
		/// Only prints the address; Unity opens it.
		/// </summary>
		public static void OpenURL (string url) => Console.WriteLine ("Open URL: " + url);
		public static void LoadLevel (string name) => SceneManagement.SceneManager.LoadScene (name);
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	public class HideInInspector : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }
}
