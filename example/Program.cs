// The host's part for the race scene: it registers the scene as scene 0, runs frames, takes typed
// commands as touches and prints what the screen shows after each. The scripts' own log lines go
// to standard error.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

public static class Program {
	/// <summary>
	/// One frame at 60 frames per second. Every command advances the game by whole frames of this
	/// length.
	/// </summary>
	const float Step = 1 / 60f;

	public static void Main() {
		Engine.scenes.Add(RaceScene.Build);
		Application.LoadLevel(0);
		// The scene is built while loading, and Start only runs inside a frame, so one frame goes
		// by before the first screen is printed.
		Engine.Frame(Step);
		Show();
		for (string line; (line = Console.ReadLine()) != null;)
			if (Play(line))
				Show();
			else
				Console.WriteLine("commands: name TEXT | tap X Y | drag X1 X2 | wait SECONDS | restart");
	}

	// Carries out one typed command; false for one it does not know.
	public static bool Play(string line) {
		// Splitting into at most two parts keeps a typed name whole, spaces and all. For example,
		// "name Ann Lee" sets the field to "Ann Lee".
		var words = line.Trim().Split(' ', 2);
		// A word that does not parse as a number counts as 0. For example, "tap 5 x" becomes a tap
		// at (5, 0).
		var numbers = words.Length > 1 ? words[1].Split(' ').Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : 0).ToArray() : new float[0];
		if (words[0] == "name")
			RaceScene.nameField.text = words.Length > 1 ? words[1] : string.Empty;
		else if (words[0] == "tap" && numbers.Length == 2) {
			// The first frame sees the touch as a fresh press. The release then needs a frame of
			// its own, so the scripts see the finger lift.
			Input.Touch(numbers[0], numbers[1]);
			Engine.Frame(Step);
			Input.Release();
			Engine.Frame(Step);
		}
		else if (words[0] == "drag" && numbers.Length == 2) {
			// Eleven touches run evenly from X1 to X2 at height 100. For example, "drag 0 100"
			// touches at 0, 10, …, 100. Only the first touch counts as a fresh press, because the
			// finger stays down until the release.
			for (int i = 0; i <= 10; i++) {
				Input.Touch(numbers[0] + (numbers[1] - numbers[0]) * i / 10, 100);
				Engine.Frame(Step);
			}
			Input.Release();
			Engine.Frame(Step);
		}
		else if (words[0] == "wait" && numbers.Length == 1)
			Engine.Run(numbers[0], Step);
		else if (words[0] == "restart") {
			// One frame runs after the restart so that what the restart set up is on screen before
			// it is printed.
			RaceScene.controller.Restart();
			Engine.Frame(Step);
		}
		else
			return false;
		return true;
	}

	static void Show() {
		var controller = RaceScene.controller;
		var field = RaceScene.nameField;
		// The start lane's first child is its LevelText. If no start lane is active, the chain
		// gives null and nothing is printed in its place.
		var startText = GameObject.Find("StartLane(Clone)")?.transform.GetChild(0).GetComponent<TextMeshPro>();
		Console.WriteLine($"{startText?.text} | level balls {controller.levelBall[0].text} {controller.levelBall[1].text}"
			+ (controller.bank.activeInHierarchy ? $" | bank {controller.bankText.text}" : "")
			+ $" | name: {(field.text == string.Empty ? field.placeholder.text : field.text)}"
			+ (controller.position.gameObject.activeInHierarchy ? $" | place {controller.position.text}" : ""));
		Console.WriteLine($"  level bar {controller.levelBar.transform.localScale.x:F2} | speed {controller.speed:F1} | player lane {controller.myLane} x {controller.player.transform.position.x:F2}");
		// Only as many AI racers are listed as the current level's entry in numberofAI.
		for (int x = 0; x < controller.numberofAI[controller.loadLevel]; x++) {
			var ai = controller.AIPlayers[x].GetComponent<Player>();
			Console.WriteLine($"  AI {ai.AINumber}: lane {ai.lane} z {ai.transform.position.z:F1} {ai.posText.text}");
		}
		if (controller.resultsUI.activeInHierarchy)
			Console.WriteLine($"  results: {controller.resultsProgress.text}");
	}
}
