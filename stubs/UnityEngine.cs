// A plain stand-in for the Unity engine, the host these scripts run in; it is not Unity.
// It holds only the members that the scripts call, and what the host's part (example/ and
// tests/) needs: adding components, setting PlayerPrefs, running frames (Engine.Frame) and
// sending trigger messages. Handheld stands in for the phone's vibration motor. Physics and
// rendering are not rebuilt.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public class Transform {
		public Vector3 localPosition;
	}

	public class GameObject {
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		bool active = true;
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform = new Transform ();

		public GameObject (string name = "New Game Object") { this.name = name; all.Add (this); }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return active; } }
		public void SetActive (bool value) { active = value; }
		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }
		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}
		/// <summary>Finds only active objects, as Unity's does.</summary>
		public static GameObject Find (string name) { return all.FirstOrDefault (o => o.active && o.name == name); }
		/// <summary>Calls the method on each script of this object that has it, as trigger messages are sent.</summary>
		public void SendMessage (string methodName, object value) {
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().ToList ()) {
				script.Call (methodName, value);
			}
		}
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
	}

	public class Collider : Component { }

	public class ParticleSystem : Component {
		public int maxParticles = 1000;
	}

	public class MonoBehaviour : Component {
		public bool enabled = true;
		internal bool started;

		public static void print (object message) { System.Console.WriteLine (message); }
		public void Invoke (string methodName, float time) { Engine.invokes.Add (new Engine.Pending { script = this, method = methodName, at = Time.time + time }); }
		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll (p => p.script == this && p.method == methodName); }
		/// <summary>Runs the routine up to its first yield at once, as Unity does.</summary>
		public void StartCoroutine (IEnumerator routine) { Engine.Resume (routine); }

		internal void Call (string methodName, object value = null) {
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke (this, method.GetParameters ().Length == 0 ? null : new[] { value });
			}
		}
	}

	/// <summary>The host's side: the example and the tests run frames and clear the scene through it.</summary>
	public static class Engine {
		internal class Pending { public MonoBehaviour script; public string method; public float at; }
		internal static List<Pending> invokes = new List<Pending> ();
		static List<KeyValuePair<IEnumerator, float>> waiting = new List<KeyValuePair<IEnumerator, float>> ();

		internal static void Resume (IEnumerator routine) {
			if (routine.MoveNext ()) {
				waiting.Add (new KeyValuePair<IEnumerator, float> (routine, Time.time + ((WaitForSeconds)routine.Current).seconds));
			}
		}

		/// <summary>One frame: the clock advances, Start runs once and then Update on each enabled
		/// script of each active object, then due Invokes run and waiting coroutines resume.</summary>
		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> scripts = GameObject.all.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour script in scripts.Where (s => s.enabled && !s.started).ToList ()) {
				script.started = true;
				script.Call ("Start");
			}
			foreach (MonoBehaviour script in scripts.Where (s => s.enabled)) {
				script.Call ("Update");
			}
			foreach (Pending due in invokes.Where (p => p.at <= Time.time).OrderBy (p => p.at).ToList ()) {
				if (invokes.Remove (due)) {
					due.script.Call (due.method);
				}
			}
			foreach (KeyValuePair<IEnumerator, float> due in waiting.Where (w => w.Value <= Time.time).ToList ()) {
				waiting.Remove (due);
				Resume (due.Key);
			}
		}

		/// <summary>Empties the scene and resets the clock, PlayerPrefs and the vibration count.</summary>
		public static void Clear () {
			GameObject.all.Clear ();
			invokes.Clear ();
			waiting.Clear ();
			Time.time = 0;
			PlayerPrefs.DeleteAll ();
			Handheld.vibrations = 0;
		}
	}

	public static class Time {
		public static float time, deltaTime;
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void SetFloat (string key, float value) { prefs[key] = value; }
		public static int GetInt (string key, int defaultValue) { object value; return prefs.TryGetValue (key, out value) && value is int ? (int)value : defaultValue; }
		public static float GetFloat (string key, float defaultValue) { object value; return prefs.TryGetValue (key, out value) && value is float ? (float)value : defaultValue; }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public static class Mathf {
		public static float Abs (float f) { return System.Math.Abs (f); }
	}

	public static class Random {
		static System.Random source = new System.Random ();
		public static float Range (float min, float max) { return min + (float)source.NextDouble () * (max - min); }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>The phone's vibration motor: it only counts and prints each vibration.</summary>
	public static class Handheld {
		public static int vibrations;
		public static void Vibrate () {
			vibrations++;
			System.Console.WriteLine ("Handheld.Vibrate");
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Component {
		public float fillAmount = 1;
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData { }
	public interface IPointerDownHandler { void OnPointerDown (PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp (PointerEventData eventData); }
}
