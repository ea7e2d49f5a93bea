/*
 * Drives the race scene with Host.Load, Program.Play commands (tap, drag, name, restart, wait) and
 * Engine frames. It checks the saved prefs, the track layout, speed easing, lane steering,
 * placing, the level bar and restarts. Each reload through Application.LoadLevel(0) replaces the
 * controller, so RaceScene.controller is read again after it. Host.Load clears PlayerPrefs and
 * seeds Random with 7, so each test starts as a first run with the same random draws.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class RaceTests {

	[Fact]
	public void FirstStartWritesDefaultsOnceAndLaterStartsReadThemBack() {
		var controller = Host.Load();
		// A first load writes the previoussave marker and the defaults: level 1, the name prompt
		// as placeholder and a $0 bank.
		Assert.Equal("Save Exists", PlayerPrefs.GetString("previoussave"));
		Assert.Equal(1, controller.level);
		Assert.Equal("Enter name...", controller.InputField.placeholder.text);
		Assert.Equal("$0", controller.bankText.text);

		PlayerPrefs.SetInt("level", 3);
		PlayerPrefs.SetInt("floorToUse", 2);
		PlayerPrefs.SetInt("totalMoney", 250);
		PlayerPrefs.SetString("playerName", "Ann");
		// Prefs written before a reload come back into the controller's fields. The name fills the
		// input field and empties its placeholder, and the bank shows the money after a dollar
		// sign.
		Application.LoadLevel(0);
		controller = RaceScene.controller;
		Assert.Equal((3, 2, 250, "Ann"), (controller.level, controller.floorToUse, controller.totalMoney, controller.playerName));
		Assert.Equal("Ann", controller.InputField.text);
		Assert.Equal(string.Empty, controller.InputField.placeholder.text);
		Assert.Equal("$250", controller.bankText.text);
	}

	// Rows of the example's table: level 1 three very easy chunks, 2 four easy, 3 five medium,
	// 4 six hard; level 9 is past the table and replays the last row.
	[Theory]
	[InlineData(1, "VeryEasyChunk", 3, 3)]
	[InlineData(2, "EasyChunk", 4, 4)]
	[InlineData(3, "MediumChunk", 5, 5)]
	[InlineData(4, "HardChunk", 6, 6)]
	[InlineData(9, "HardChunk", 6, 6)]
	public void StartBuildsTheTrackAndSpreadsTheRacers(int level, string pool, int chunks, int racers) {
		var controller = Host.Load(level);
		// One frame after loading, the track is built under levelMaster: a start piece holding the
		// level label, then the chunks, then a finish piece, so level 1 has 3 + 2 = 5 children.
		Engine.Frame(Host.Step);

		var track = controller.levelMaster.transform;
		Assert.Equal(chunks + 2, track.childCount);
		Assert.Equal("LEVEL " + level, track.GetChild(0).GetChild(0).GetComponent<TextMeshPro>().text);
		Assert.Equal(new[] { level.ToString(), (level + 1).ToString() }, controller.levelBall.Select(t => t.text));
		// Chunks start at z 15 and step by 20. With 3 chunks they sit at 15, 35 and 55, the loop
		// leaves z at 75, and the finish and levelDistance are both at 85.
		var z = 15f;
		for (int i = 1; i <= chunks; i++, z += 20) {
			Assert.StartsWith(pool, track.GetChild(i).gameObject.name);
			Assert.Equal(z, track.GetChild(i).position.z, 3);
		}
		Assert.Equal(z + 10, track.GetChild(chunks + 1).position.z, 3);
		Assert.Equal(z + 10, controller.levelDistance, 3);

		// remainingPlayers counts the AI racers plus the player. AI x stands at levelDistance /
		// (racers + 10) * (x + 1), so at level 1 the first stands at 85 / 13 ≈ 6.54.
		Assert.Equal(racers + 1, controller.remainingPlayers);
		for (int x = 0; x < racers; x++) {
			var ai = controller.AIPlayers[x].GetComponent<Player>();
			Assert.Equal(x + 1, ai.AINumber);
			Assert.InRange(ai.lane, -3, 3);
			Assert.Equal(controller.levelDistance / (racers + 10) * (x + 1), controller.AIPlayers[x].transform.parent.position.z, 3);
		}
		Engine.Frame(Host.Step);
		// Only the second frame gives the AI racers the speed AISpeedSet holds at loadLevel.
		Assert.Equal(controller.AISpeedSet[controller.loadLevel], controller.AIPlayers[0].GetComponent<Player>().AISpeed);
	}

	[Fact]
	public void SpeedReturnsToStartSpeedAndWallsScrollAtIt() {
		var controller = Host.Load();
		Engine.Frame(Host.Step);
		var chunk = controller.levelMaster.transform.GetChild(1);
		// For a second before the tap, the first chunk stays at 15, so the walls scroll only once
		// the race has started.
		Engine.Run(1);
		Assert.Equal(15, chunk.position.z, 3);

		Program.Play("tap 500 100");
		Engine.Run(2.3f);
		Assert.Equal(controller.startSpeed, controller.speed);
		var z = chunk.position.z;
		// Once started, speed equals startSpeed and the chunk moves back startSpeed units each
		// second.
		Engine.Run(1);
		Assert.Equal(z - controller.startSpeed, chunk.position.z, 1);

		// Above startSpeed, speed falls by boostDecrease per second and settles within 0.04 of
		// startSpeed three seconds later. Below it, speed rises by boostDecrease per second.
		controller.speed = 15;
		Engine.Run(1);
		Assert.Equal(15 - controller.boostDecrease, controller.speed, 1);
		Engine.Run(3);
		Assert.InRange(controller.speed, controller.startSpeed - 0.04f, controller.startSpeed + 0.04f);

		controller.speed = 5;
		Engine.Run(1);
		Assert.Equal(5 + controller.boostDecrease, controller.speed, 1);
	}

	[Fact]
	public void ALowTapStartsTheRaceAsGuestOrUnderTheTypedName() {
		Host.Load();
		PlayerPrefs.SetString("playerName", "Ann");
		Application.LoadLevel(0);
		var controller = RaceScene.controller;
		// A tap at y 900 starts nothing, but a tap at y 100 does.
		Program.Play("tap 500 900");
		Program.Play("wait 2.3");
		Assert.False(controller.intro.activeInHierarchy || controller.started);

		// A bare name command leaves the field empty, so the race runs as Guest and the saved Ann
		// is kept.
		Program.Play("name");
		Program.Play("tap 500 100");
		Assert.Equal("Guest", controller.playerName);
		Assert.Equal("Ann", PlayerPrefs.GetString("playerName"));
		Assert.True(controller.intro.activeInHierarchy);
		Assert.False(controller.logo.activeInHierarchy || controller.bank.activeInHierarchy);
		// The race starts between 2 s and 2.3 s after the tap, at startSpeed. The player is placed
		// 4th, and the first three AI racers hold countdowns of 0.5 to 3.
		Program.Play("wait 2");
		Assert.False(controller.started);
		Program.Play("wait 0.3");
		Assert.True(controller.started);
		Assert.Equal(controller.startSpeed, controller.speed);
		Assert.Equal("4th", controller.position.text);
		Assert.True(controller.position.gameObject.activeInHierarchy);
		Assert.All(controller.AIPlayers.Take(3), ai => Assert.InRange(ai.GetComponent<Player>().countDown, 0.5f, 3));

		Program.Play("restart");
		Program.Play("name Bo");
		Program.Play("tap 500 100");
		Assert.Equal("Bo", PlayerPrefs.GetString("playerName"));
	}

	[Fact]
	public void ADragStepsOneLaneWithinOneToSevenOrSteersFreelyWithinTheOuterLanes() {
		var controller = Host.Load();
		var player = controller.player.transform;
		// A drag steps one lane at a time, here from 4 to 5 and back. Within a second x eases to
		// lane − 4, so lanes 1 to 7 map to x −3 to 3.
		Program.Play("drag 500 1000");
		Assert.Equal(5, controller.myLane);
		Program.Play("wait 1");
		Assert.Equal(1, player.position.x, 2);
		Program.Play("drag 1000 300");
		Assert.Equal(4, controller.myLane);
		Program.Play("wait 1");
		Assert.Equal(0, player.position.x, 2);

		controller.myLane = 7;
		player.position = new Vector3(3, 0.5f, 0);
		// At lane 7 or lane 1, a drag further outward leaves the lane and x unchanged.
		Program.Play("drag 500 1000");
		Assert.Equal((7, 3f), (controller.myLane, player.position.x));
		controller.myLane = 1;
		player.position = new Vector3(-3, 0.5f, 0);
		Program.Play("drag 1000 0");
		Assert.Equal((1, -3f), (controller.myLane, player.position.x));

		// While playing is false, drags do nothing.
		controller.playing = false;
		Program.Play("drag 0 1000");
		Assert.Equal((1, -3f), (controller.myLane, player.position.x));

		controller.playing = true;
		// With controls set to 1, a held touch far right or far left steers x to 3 or −3 and stops
		// there.
		controller.controls = 1;
		Input.Touch(500, 100);
		Engine.Frame(Host.Step);
		Input.Touch(1900, 100);
		Engine.Run(1);
		Assert.InRange(player.position.x, 2.99f, 3);
		Input.Touch(0, 100);
		Engine.Run(1);
		Assert.InRange(player.position.x, -3, -2.99f);
		Input.Release();
	}

	[Fact]
	public void EachRacerIsPlacedByTheRacersBehindIt() {
		var controller = Host.Load();
		Program.Play("wait 0.1");
		var ai = controller.AIPlayers;
		// Each racer's place text is one more than the number of racers ahead of the last; moving
		// AI 2 to z −5 drops it to 4th and lifts each other racer one place.
		Assert.Equal(new[] { "4th", "3rd", "2nd", "1st" }, new[] { controller.position.text }.Concat(ai.Take(3).Select(a => a.GetComponent<Player>().posText.text)));
		ai[2].transform.position = new Vector3(0, 0.5f, -5);
		Program.Play("wait 0.1");
		Assert.Equal(-5, ai[2].transform.position.z);
		Assert.Equal(new[] { "3rd", "2nd", "1st", "4th" }, new[] { controller.position.text }.Concat(ai.Take(3).Select(a => a.GetComponent<Player>().posText.text)));
	}

	[Fact]
	public void TheLevelBarShowsTheShareOfTheTrackPassed() {
		var controller = Host.StartRace();
		Program.Play("wait 2");
		var finish = controller.endPosObject.transform.position.z;
		Assert.True(finish < controller.levelDistance - 19);
		// Two seconds into the race, the finish has moved more than 19 back. The bar's x scale is
		// then (levelDistance − finish z) / levelDistance, to two places.
		Assert.Equal((controller.levelDistance - finish) / controller.levelDistance, controller.levelBar.transform.localScale.x, 2);
	}

	[Fact]
	public void RestartOrAHeldTouchOnceCanRestartIsSetLoadsTheSceneAgain() {
		var controller = Host.Load();
		Program.Play("name Ann");
		Program.Play("tap 500 100");
		// Restart reloads the scene with a new controller, and the saved name refills the input
		// field.
		Program.Play("restart");
		Assert.NotSame(controller, RaceScene.controller);
		controller = RaceScene.controller;
		Assert.Equal("Ann", controller.InputField.text);
		Assert.False(controller.started);

		// A held touch alone does not reload. Once canRestart is set, one frame reloads, and the
		// new controller takes the saved name.
		Input.Touch(500, 1800);
		Program.Play("wait 0.1");
		Assert.Same(controller, RaceScene.controller);
		controller.canRestart = true;
		Engine.Frame(Host.Step);
		Input.Release();
		Assert.NotSame(controller, RaceScene.controller);
		Assert.Equal("Ann", RaceScene.controller.playerName);
	}
}
