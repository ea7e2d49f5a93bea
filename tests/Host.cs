// The host's part in the tests: a fresh start of the example's race scene, touches and frames.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host {
	public const float Step = 1 / 60f;

	// A first start: no saved prefs, the scene loaded and woken, no frame run yet.
	public static Controller Load() {
		if (Engine.scenes.Count == 0)
			Engine.scenes.Add(RaceScene.Build);
		PlayerPrefs.DeleteAll();
		Input.Release();
		Random.InitState(7);
		Application.LoadLevel(0);
		return RaceScene.controller;
	}

	public static void Tap(float x, float y) {
		Input.Touch(x, y);
		Engine.Frame(Step);
		Input.Release();
		Engine.Frame(Step);
	}

	// A low tap, then the intro's 2.2 s: the race has started.
	public static Controller StartRace() {
		var controller = Load();
		Tap(500, 100);
		Engine.Run(2.3f);
		return controller;
	}
}
