/*
 * Each test builds a fresh Level through Start and drives it with Enter, Exit, Fall and Run, then
 * checks objects' shown state, positions, the camera, Handheld.vibrations or printed lines. Start
 * first clears the engine's scene, clock, prefs and vibration count, then runs one frame, so the
 * enabled scripts of shown objects have had Start before a test acts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its scene in static state.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class LevelTests {

	/// <summary>
	/// Without the Clear, GameObject.all would keep an earlier test's objects, and Find could
	/// return that test's zone.
	/// </summary>
	static Level Start (int levelNum, float speed = 0) {
		Engine.Clear ();
		Level level = new Level (levelNum, speed);
		level.Run (0.1f);
		return level;
	}

	/// <summary>
	/// Find returns only shown objects, so a hidden or missing zone makes GetComponent throw on
	/// null.
	/// </summary>
	static landSliding Zone (string tag) {
		return GameObject.Find ("zone " + tag).GetComponent<landSliding> ();
	}

	[Fact]
	public void LandslideZoneShakesTheCameraThenVibratesThePhone () {
		// The camera is off its spot 0.2 s after entering, back by 1.7 s with its shake script
		// disabled and no vibration yet, and has vibrated once by 2.2 s.
		Level level = Start (10);
		Vector3 stood = level.mainCamera.transform.localPosition;
		level.Enter (level.zone11);
		level.Run (0.2f);
		Assert.NotEqual (stood, level.mainCamera.transform.localPosition);
		level.Run (1.5f);
		Assert.Equal (stood, level.mainCamera.transform.localPosition);
		Assert.False (level.mainCamera.GetComponent<cameraShake> ().enabled);
		Assert.Equal (0, Handheld.vibrations);
		level.Run (0.5f);
		Assert.Equal (1, Handheld.vibrations);
	}

	[Fact]
	public void ColliderNotTaggedPlayerChangesNothing () {
		Level level = Start (10);
		// This collider's object keeps the default tag "Untagged".
		level.zone10and12.gameObject.SendMessage ("OnTriggerEnter", new GameObject ("car").AddComponent<Collider> ());
		level.Run (3);
		Assert.False (level.stones.activeInHierarchy);
		Assert.False (level.mainCamera.GetComponent<cameraShake> ().enabled);
		Assert.Equal (0, Handheld.vibrations);
	}

	[Theory]
	[InlineData (10, "10&12", "stones")]
	[InlineData (12, "10&12", "stones")]
	[InlineData (12, "12", "stones3")]
	[InlineData (11, "11", "stones1")]
	[InlineData (11, "11A", "stones2")]
	public void ZoneDropsItsStonesThenHidesThemBackInPlace (int levelNum, string zoneTag, string groupName) {
		Level level = Start (levelNum);
		// The group is read by field name, so groupName must match a public field of Level.
		GameObject group = (GameObject)typeof (Level).GetField (groupName).GetValue (level);
		landSliding zone = Zone (zoneTag);
		// Only one array is filled for each zone, which gives that group's stones at (1, 5, 0) and
		// (2, 5, 0).
		GameObject[] stones = zone.stonesChild.Concat (zone.stones1Child).Concat (zone.stones2Child).Concat (zone.stones4Child).ToArray ();
		Vector3[] atStart = stones.Select (s => s.transform.localPosition).ToArray ();
		level.Enter (zone);
		level.Run (1);
		Assert.True (group.activeInHierarchy);
		level.Fall ();
		Assert.NotEqual (atStart[0], stones[0].transform.localPosition);
		level.Run (10);
		Assert.False (group.activeInHierarchy);
		// Ten seconds after the fall, the group must be hidden and both stones back at their
		// start.
		Assert.Equal (atStart, stones.Select (s => s.transform.localPosition));
	}

	[Theory]
	[InlineData (11, "12")]
	[InlineData (5, "10&12")]
	public void OtherZonesHideTheStoneGroups (int levelNum, string zoneTag) {
		Level level = Start (levelNum);
		GameObject[] groups = { level.stones, level.stones1, level.stones2 };
		foreach (GameObject group in groups) {
			group.SetActive (true);
		}
		// No Run follows Enter, so this checks what the enter message alone does.
		level.Enter (Zone (zoneTag));
		Assert.All (groups, g => Assert.False (g.activeInHierarchy));
	}

	[Fact]
	public void BlackWaterSplashesSpraysAndBringsTheSmokeBackAfterLeaving () {
		// At speed 8, the checks come 0.5 s, 1.5 s and 15.5 s after entering, right after leaving,
		// then 4.5 s and 5.5 s later.
		Level level = Start (10, 8);
		waterEffects water = level.blackWater;
		level.Enter (water);
		level.Run (0.5f);
		Assert.True (water.waterParticle.activeInHierarchy && water.waterSplashOnCamera.activeInHierarchy);
		Assert.False (water.smokesParticle.activeInHierarchy || water.tireParticle.activeInHierarchy || water.waterTireParticle1.activeInHierarchy);
		level.Run (1);
		Assert.True (water.waterTireParticle1.activeInHierarchy && water.waterTireParticle2.activeInHierarchy);
		level.Run (14);
		Assert.False (water.waterParticle.activeInHierarchy);
		level.Exit (water);
		Assert.False (water.waterTireParticle1.activeInHierarchy || water.waterTireParticle2.activeInHierarchy);
		Assert.True (water.tireParticle.activeInHierarchy);
		level.Run (4.5f);
		Assert.False (water.smokesParticle.activeInHierarchy);
		level.Run (1);
		Assert.True (water.smokesParticle.activeInHierarchy);
	}

	[Fact]
	public void MudSpraysAfterASecondAndReenteringBeforeTheSmokeSkipsTheSplash () {
		Level level = Start (10, 8);
		waterEffects mud = level.mudWater;
		level.Enter (mud);
		// This is checked before any frame runs; the second Enter comes 1 s after leaving.
		Assert.True (mud.mudParticle.activeInHierarchy && mud.mudSplashOnCamera.activeInHierarchy && !mud.mudTireParticle1.activeInHierarchy);
		level.Run (1.1f);
		Assert.True (mud.mudTireParticle1.activeInHierarchy);
		level.Exit (mud);
		level.Run (1);
		level.Enter (mud);
		Assert.False (mud.mudParticle.activeInHierarchy || mud.mudSplashOnCamera.activeInHierarchy);
		level.Run (6);
		Assert.False (mud.smokesParticle.activeInHierarchy);
	}

	[Theory]
	[InlineData (5.9f, 10)]
	[InlineData (-8f, 1000)]
	public void TyreSprayHoldsParticlesBySpeed (float speed, int particles) {
		Level level = Start (10, speed);
		waterEffects water = level.blackWater;
		// The values are read after Start's single frame: speed 5.9 gives each spray 10, and speed
		// -8 gives 1000.
		Assert.All (new[] { water.waterTireParticle1, water.waterTireParticle2, water.mudTireParticle1, water.mudTireParticle2 },
			spray => Assert.Equal (particles, spray.GetComponent<ParticleSystem> ().maxParticles));
	}

	[Fact]
	public void CameraSplashHidesOnceItsFillIsLowAndIsFilledAgain () {
		Level level = Start (10);
		GameObject overlay = level.blackWater.waterSplashOnCamera;
		level.Enter (level.blackWater);
		// After five frames the fill is about 0.5 and the overlay still shows; by ten frames it is
		// hidden and refilled to 1.
		level.Run (0.5f);
		Assert.True (overlay.activeInHierarchy);
		level.Run (0.5f);
		Assert.False (overlay.activeInHierarchy);
		Assert.Equal (1, overlay.GetComponent<Image> ().fillAmount);
	}

	[Fact]
	public void HeldPointerLogsDownEachFrameAndReleasedLogsUp () {
		Level level = Start (10);
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		level.button.OnPointerDown (new PointerEventData ());
		level.Run (0.2f);
		level.button.pu ();
		level.Run (0.2f);
		level.button.pd ();
		level.Run (0.1f);
		level.button.OnPointerUp (new PointerEventData ());
		level.Run (0.1f);
		Console.SetOut (console);
		// Only lines starting with "pointer" count, which skips Report's timestamped lines; Trim
		// drops any carriage return left by the split.
		Assert.Equal (new[] { "pointer down", "pointer down", "pointer up", "pointer up", "pointer down", "pointer up" },
			log.ToString ().Split ('\n').Where (line => line.StartsWith ("pointer")).Select (line => line.Trim ()));
	}
}
