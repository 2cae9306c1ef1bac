// Stand-in for the Unity player loop and its scene manager (namespace UnityEngine.SceneManagement):
// frames of 1/60 s that wake, start and update the scripts, run their Invokes, send trigger
// messages and load a scene at the end of the frame. host/ hands it the scenes in build order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Player {
		public static (string name, Action build)[] scenes;
		public static List<GameObject> objects = new List<GameObject> ();
		internal static List<(double due, MonoBehaviour script, string method)> invokes = new List<(double, MonoBehaviour, string)> ();
		internal static double time;
		internal static int active, pending = -1;
		static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour> (), started = new HashSet<MonoBehaviour> ();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		static List<MonoBehaviour> Scripts () => objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
		internal static List<Collider> Colliders () => objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<Collider> ()).ToList ();

		public static void Frame ()
		{
			Time.deltaTime = Time.timeScale / 60;
			time += Time.deltaTime;
			for (var woken = Scripts ().Where (awoken.Add).ToList (); woken.Count > 0; woken = Scripts ().Where (awoken.Add).ToList ())
				woken.ForEach (s => Call (s, "Awake"));
			foreach (var s in Scripts ())
				if (s.enabled && started.Add (s))
					Call (s, "Start");
			foreach (var s in Scripts ())
				if (s.enabled && started.Contains (s))
					Call (s, "Update");
			foreach (var i in invokes.Where (i => i.due <= time + 1e-6).ToList ()) {
				invokes.Remove (i);
				Call (i.script, i.method);
			}
			// Unity sends trigger messages only when one of the two colliders has a Rigidbody, and
			// also sends OnTriggerStay and OnTriggerExit; this stub needs no Rigidbody and sends
			// only OnTriggerEnter, once per overlap.
			var colliders = Colliders ();
			foreach (var a in colliders)
				foreach (var b in colliders.Where (b => b.isTrigger && b != a))
					if (!a.bounds.Intersects (b.bounds))
						touching.Remove ((a, b));
					else if (touching.Add ((a, b))) {
						Send (a, b);
						Send (b, a);
					}
			if (pending >= 0)
				Load (pending);
		}

		static void Send (Collider to, Collider other)
		{
			foreach (var s in to.gameObject.components.OfType<MonoBehaviour> ().ToList ())
				Call (s, "OnTriggerEnter", other);
		}

		public static void Load (int index)
		{
			objects.Clear ();
			invokes.Clear ();
			awoken.Clear ();
			started.Clear ();
			touching.Clear ();
			active = index;
			pending = -1;
			scenes [active].build ();
			Console.WriteLine ("Scene loaded: " + scenes [active].name);
		}

		static void Call (MonoBehaviour script, string method, params object[] args)
		{
			try {
				script.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (script, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine ($"Exception in {script.GetType ().Name}.{method}: {e.InnerException.GetType ().Name}: {e.InnerException.Message}");
			}
		}
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
		public int buildIndex;
	}

	public static class SceneManager {
		public static void LoadScene (string sceneName) => LoadScene (Array.FindIndex (Player.scenes, s => s.name == sceneName));
		public static void LoadScene (int sceneBuildIndex) => Player.pending = sceneBuildIndex;
		/// <summary>
		/// Returns nothing here and loads at the same frame end as LoadScene; Unity returns an
		/// AsyncOperation.
		/// </summary>
		public static void LoadSceneAsync (string sceneName) => LoadScene (sceneName);
		public static void LoadSceneAsync (int sceneBuildIndex) => LoadScene (sceneBuildIndex);
		public static Scene GetActiveScene () => new Scene { name = Player.scenes [Player.active].name, buildIndex = Player.active };
	}
}
