// The host's part in the tests: a fresh start of the example's race scene, then the example's
// own commands (touches, frames) or frames of the stand-in.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host {
	public const float Step = 1 / 60f;

	// A first start at the level: no saved prefs but the level, the scene loaded and woken, no frame run yet.
	public static Controller Load(int level = 1) {
		if (Engine.scenes.Count == 0)
			Engine.scenes.Add(RaceScene.Build);
		PlayerPrefs.DeleteAll();
		Input.Release();
		Random.InitState(7);
		Application.LoadLevel(0);
		if (level != 1) {
			PlayerPrefs.SetInt("level", level);
			Application.LoadLevel(0);
		}
		return RaceScene.controller;
	}

	// A low tap, then the intro's 2.2 s: the race has started.
	public static Controller StartRace(int level = 1) {
		var controller = Load(level);
		Program.Play("tap 500 100");
		Program.Play("wait 2.3");
		return controller;
	}
}
