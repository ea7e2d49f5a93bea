using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class RaceTests {

	[Fact]
	public void J1_FirstStartWritesDefaultsOnceAndLaterStartsReadThemBack() {
		var controller = Host.Load();
		Assert.Equal("Save Exists", PlayerPrefs.GetString("previoussave"));
		Assert.Equal(1, controller.level);
		Assert.Equal("Enter name...", controller.InputField.placeholder.text);
		Assert.Equal("$0", controller.bankText.text);

		PlayerPrefs.SetInt("level", 3);
		PlayerPrefs.SetInt("floorToUse", 2);
		PlayerPrefs.SetInt("totalMoney", 250);
		PlayerPrefs.SetString("playerName", "Ann");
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
	public void J2_StartBuildsTheTrackAndSpreadsTheRacers(int level, string pool, int chunks, int racers) {
		Host.Load();
		PlayerPrefs.SetInt("level", level);
		Application.LoadLevel(0);
		var controller = RaceScene.controller;
		Engine.Frame(Host.Step);

		var track = controller.levelMaster.transform;
		Assert.Equal(chunks + 2, track.childCount);
		Assert.Equal("LEVEL " + level, track.GetChild(0).GetChild(0).GetComponent<TextMeshPro>().text);
		Assert.Equal(new[] { level.ToString(), (level + 1).ToString() }, controller.levelBall.Select(t => t.text));
		var z = 15f;
		for (int i = 1; i <= chunks; i++, z += 20) {
			Assert.StartsWith(pool, track.GetChild(i).gameObject.name);
			Assert.Equal(z, track.GetChild(i).position.z, 3);
		}
		Assert.Equal(z + 10, track.GetChild(chunks + 1).position.z, 3);
		Assert.Equal(z + 10, controller.levelDistance, 3);

		Assert.Equal(racers + 1, controller.remainingPlayers);
		for (int x = 0; x < racers; x++) {
			var ai = controller.AIPlayers[x].GetComponent<Player>();
			Assert.Equal(x + 1, ai.AINumber);
			Assert.InRange(ai.lane, -3, 3);
			Assert.Equal(controller.levelDistance / (racers + 10) * (x + 1), controller.AIPlayers[x].transform.parent.position.z, 3);
		}
		Engine.Frame(Host.Step);
		Assert.Equal(controller.AISpeedSet[controller.loadLevel], controller.AIPlayers[0].GetComponent<Player>().AISpeed);
	}

	[Fact]
	public void J5_SpeedReturnsToStartSpeedAndWallsScrollAtIt() {
		var controller = Host.Load();
		Engine.Frame(Host.Step);
		var chunk = controller.levelMaster.transform.GetChild(1);
		Engine.Run(1);
		Assert.Equal(15, chunk.position.z, 3);

		Host.Tap(500, 100);
		Engine.Run(2.3f);
		Assert.Equal(controller.startSpeed, controller.speed);
		var z = chunk.position.z;
		Engine.Run(1);
		Assert.Equal(z - controller.startSpeed, chunk.position.z, 1);

		controller.speed = 15;
		Engine.Run(1);
		Assert.Equal(15 - controller.boostDecrease, controller.speed, 1);
		Engine.Run(3);
		Assert.InRange(controller.speed, controller.startSpeed - 0.04f, controller.startSpeed + 0.04f);

		controller.speed = 5;
		Engine.Run(1);
		Assert.Equal(5 + controller.boostDecrease, controller.speed, 1);
	}
}
