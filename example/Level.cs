// Plays the Unity host's part for the scripts in src/: builds the level's scene as the editor
// would, sets the PlayerPrefs that the rest of the game sets, runs frames, drives the bus into
// and out of each zone (physics is not rebuilt), lets shown stones fall, lowers each shown
// camera overlay's fill as its animation would, presses the UI button and prints what changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Maps each stone group to its two stones; Fall uses it, and the constructor hands the arrays to
/// the zones.
/// </summary>
public class Level {

	public GameObject mainCamera, bus, stones, stones1, stones2, stones3;
	public landSliding zone10and12, zone12, zone11, zone11A;
	public waterEffects blackWater, mudWater;
	public testing button;
	Dictionary<GameObject, GameObject[]> groups = new Dictionary<GameObject, GameObject[]> ();
	/// <summary>
	/// Zones the bus is in; Run sends each one OnTriggerStay every frame, and a zone entered twice
	/// without leaving gets two stays per frame.
	/// </summary>
	List<GameObject> inside = new List<GameObject> ();
	List<GameObject> watched = new List<GameObject> ();
	/// <summary>
	/// Last printed state of each watched object; as it starts empty, the first Report prints them
	/// all.
	/// </summary>
	Dictionary<GameObject, string> seen = new Dictionary<GameObject, string> ();

	public Level (int levelNum, float speed) {
		// These are set before the first frame runs, so they are in place when Engine.Frame first
		// calls Start.
		PlayerPrefs.SetInt ("LevelNum", levelNum);
		PlayerPrefs.SetFloat ("Speed", speed);
		mainCamera = Watch ("Main Camera");
		mainCamera.transform.localPosition = new Vector3 (0, 3, -10);
		// Added disabled, so Engine.Frame neither starts nor updates it until something enables
		// it.
		mainCamera.AddComponent<cameraShake> ().enabled = false;
		bus = new GameObject ("bus");
		bus.tag = "Player";
		bus.AddComponent<Collider> ();
		// Groups start hidden and their stones start shown; this engine keeps no parent links, so
		// each stone reports its own flag.
		stones = Group ("stones");
		stones1 = Group ("stones1");
		stones2 = Group ("stones2");
		stones3 = Group ("stones3");
		zone10and12 = Zone ("10&12");
		zone10and12.stonesChild = groups[stones];
		zone12 = Zone ("12");
		// Zone 12 gets the stones of stones3 in its stones4Child field.
		zone12.stones4Child = groups[stones3];
		zone11 = Zone ("11");
		zone11.stones1Child = groups[stones1];
		zone11A = Zone ("11A");
		zone11A.stones2Child = groups[stones2];

		blackWater = Zone<waterEffects> ("BlackWater");
		blackWater.bus = bus;
		blackWater.smokesParticle = Watch ("smoke");
		blackWater.tireParticle = Watch ("tyre dust");
		blackWater.mudParticle = Watch ("mud splash", false);
		blackWater.waterParticle = Watch ("water splash", false);
		blackWater.waterTireParticle1 = Watch ("water spray 1", false).AddComponent<ParticleSystem> ().gameObject;
		blackWater.waterTireParticle2 = Watch ("water spray 2", false).AddComponent<ParticleSystem> ().gameObject;
		blackWater.mudTireParticle1 = Watch ("mud spray 1", false).AddComponent<ParticleSystem> ().gameObject;
		blackWater.mudTireParticle2 = Watch ("mud spray 2", false).AddComponent<ParticleSystem> ().gameObject;
		blackWater.waterSplashOnCamera = Watch ("water on camera", false).AddComponent<Image> ().gameObject;
		blackWater.mudSplashOnCamera = Watch ("mud on camera", false).AddComponent<Image> ().gameObject;
		mudWater = Zone<waterEffects> ("MudWater");
		// The mud pool uses the same bus effects, as pasted component values give it.
		foreach (FieldInfo field in typeof (waterEffects).GetFields ()) {
			field.SetValue (mudWater, field.GetValue (blackWater));
		}
		button = new GameObject ("button").AddComponent<testing> ();
	}

	/// <summary>
	/// For example, Group ("stones1") makes a hidden stones1 with "stones1 stone0" at (1, 5, 0) and
	/// "stones1 stone1" at (2, 5, 0).
	/// </summary>
	GameObject Group (string name) {
		GameObject group = Watch (name, false);
		groups[group] = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			groups[group][i] = Watch (name + " stone" + i);
			groups[group][i].transform.localPosition = new Vector3 (i + 1, 5, 0);
		}
		return group;
	}

	/// <summary>Makes an object whose changes Run prints.</summary>
	GameObject Watch (string name, bool active = true) {
		GameObject o = new GameObject (name);
		o.SetActive (active);
		watched.Add (o);
		return o;
	}

	T Zone<T> (string tag) where T : MonoBehaviour, new () {
		// The name is "zone " plus the tag, which the tests look up with GameObject.Find; zones
		// are not watched, so Report never prints them.
		GameObject zone = new GameObject ("zone " + tag);
		zone.tag = tag;
		return zone.AddComponent<T> ();
	}

	landSliding Zone (string tag) {
		landSliding zone = Zone<landSliding> (tag);
		zone.stones = stones;
		zone.stones1 = stones1;
		zone.stones2 = stones2;
		zone.stones3 = stones3;
		// All four fields share one empty array until the constructor assigns one group's stones.
		zone.stonesChild = zone.stones1Child = zone.stones2Child = zone.stones4Child = new GameObject[0];
		return zone;
	}

	public void Enter (MonoBehaviour zone) {
		// The zone is listed before the enter message goes out, so the next Run already sends it
		// stays.
		inside.Add (zone.gameObject);
		zone.gameObject.SendMessage ("OnTriggerEnter", bus.GetComponent<Collider> ());
	}

	public void Exit (MonoBehaviour zone) {
		inside.Remove (zone.gameObject);
		zone.gameObject.SendMessage ("OnTriggerExit", bus.GetComponent<Collider> ());
	}

	/// <summary>The stones of each shown group fall onto the road.</summary>
	public void Fall () {
		foreach (GameObject stone in groups.Where (g => g.Key.activeInHierarchy).SelectMany (g => g.Value)) {
			// Only y and z drop to 0, so (2, 5, 0) becomes (2, 0, 0); stones of hidden groups stay
			// where they are.
			stone.transform.localPosition = new Vector3 (stone.transform.localPosition.x, 0, 0);
		}
	}

	/// <summary>Runs frames of 0.1 s for the given time, printing each change in the scene.</summary>
	public void Run (float seconds) {
		// The frame count is seconds times 10, rounded: Run (0.3f) runs 3 frames, Run (16) runs
		// 160, and zero or negative time runs none.
		for (int frame = 0; frame < Math.Round (seconds * 10); frame++) {
			// Stays go out before Engine.Frame advances the clock, so they see the previous
			// frame's Time.time.
			foreach (GameObject o in inside) {
				o.SendMessage ("OnTriggerStay", bus.GetComponent<Collider> ());
			}
			foreach (Image overlay in new[] { blackWater.waterSplashOnCamera, blackWater.mudSplashOnCamera }.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<Image> ())) {
				// The fill drops 0.1 per frame while the overlay is shown, so from 1 it is about
				// 0.5 after five frames.
				overlay.fillAmount -= 0.1f;
			}
			Engine.Frame (0.1f);
			Report ();
		}
	}

	void Report () {
		foreach (GameObject o in watched) {
			ParticleSystem particles = o.GetComponent<ParticleSystem> ();
			// A state reads like "on at (1.00, 5.00, 0.00)"; the position is left out at (0, 0,
			// 0), and maxParticles is added for particle objects.
			string state = (o.activeInHierarchy ? "on" : "off") + (o.transform.localPosition.Equals (new Vector3 ()) ? "" : " at " + o.transform.localPosition) + (particles == null ? "" : ", maxParticles " + particles.maxParticles);
			string was;
			if (!seen.TryGetValue (o, out was) || was != state) {
				Console.WriteLine (Time.time.ToString ("F1", CultureInfo.InvariantCulture) + "s " + o.name + ": " + state);
			}
			seen[o] = state;
		}
	}

	static void Main (string[] args) {
		// The level number comes first, then the speed, which is read with the invariant culture
		// so "5.9" parses the same everywhere.
		Level level = new Level (int.Parse (args[0]), float.Parse (args[1], CultureInfo.InvariantCulture));
		level.Run (0.1f);
		// For each zone: 1 s inside, the shown stones dropped, 16 s more, then 6 s after leaving
		// before the next zone.
		foreach (MonoBehaviour zone in new MonoBehaviour[] { level.zone10and12, level.zone12, level.zone11, level.zone11A, level.blackWater, level.mudWater }) {
			Console.WriteLine ("-- the bus drives into " + zone.tag);
			level.Enter (zone);
			level.Run (1);
			level.Fall ();
			level.Run (16);
			Console.WriteLine ("-- the bus leaves " + zone.tag);
			level.Exit (zone);
			level.Run (6);
		}
		Console.WriteLine ("-- the button is held, then released");
		level.button.OnPointerDown (new PointerEventData ());
		level.Run (0.3f);
		level.button.OnPointerUp (new PointerEventData ());
		level.Run (0.3f);
	}
}
