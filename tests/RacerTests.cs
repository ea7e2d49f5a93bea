/*
 * Each test runs in a race started at level 4 through Host.StartRace, giving six AI racers; xUnit
 * builds a new instance per test, so each gets a fresh scene. Clear moves an AI to x equal to its
 * lane at z 500 + 50 * x, gives it countDown 100 so no timed lane change fires, and sets canHit so
 * it may dodge. Box places a tagged BoxCollider at a given x and a distance ahead of that AI. The
 * tests then wait or step frames and read lane, speed, countDown and canHit.
 */
using System;
using UnityEngine;
using Xunit;

// The AI racers and the tails in a started race at level 4, with six AI racers.
public class RacerTests {
	readonly Controller controller = Host.StartRace(4);

	// AI x, moved clear of the track to the lane, with no countdown due and free to dodge.
	Player Clear(int x, int lane) {
		var ai = controller.AIPlayers[x].GetComponent<Player>();
		ai.lane = lane;
		ai.countDown = 100;
		ai.canHit = true;
		ai.transform.position = new Vector3(lane, 0.5f, 500 + 50 * x);
		return ai;
	}

	static void Box(string tag, Player ai, float x, float ahead) {
		var box = new GameObject(tag) { tag = tag };
		box.AddComponent<BoxCollider>();
		box.transform.position = new Vector3(x, 0.5f, ai.transform.position.z + ahead);
	}

	[Fact]
	public void AnAIEasesToItsLaneAndItsSpeedAndAdvancesOnceStarted() {
		var ai = Clear(0, 2);
		ai.transform.position = new Vector3(0, 0.5f, 500);
		// Set 2 above AISpeed, the speed eases to 1 above in 0.5 s, and the distance covered is
		// the mean, AISpeed + 1.5, times 0.5. Set 10 below, it reaches 5 below in 0.25 s, and a
		// second later x has reached lane 2.
		ai.speed = ai.AISpeed + 2;
		Program.Play("wait 0.5");
		Assert.Equal(ai.AISpeed + 1, ai.speed, 1);
		Assert.Equal(500 + (ai.AISpeed + 1.5f) * 0.5f, ai.transform.position.z, 1);
		ai.speed = ai.AISpeed - 10;
		Program.Play("wait 0.25");
		Assert.Equal(ai.AISpeed - 5, ai.speed, 1);
		Program.Play("wait 1");
		Assert.Equal(2, ai.transform.position.x, 2);
	}

	[Fact]
	public void AWallAheadMakesTheAIPickAFreeSideLaneWithinThree() {
		// The lane, walls beside the lower and the upper lane, and the lane after the dodge.
		var cases = new[] { (0, false, false, 0), (0, true, false, 1), (3, false, false, 2), (0, true, true, -1), (-3, true, true, -2) };
		for (int x = 0; x < cases.Length; x++)
			Clear(x, cases[x].Item1);
		// The wait lets each AI settle before the walls appear 3 ahead, in its lane and 1.35 to
		// either side.
		Program.Play("wait 0.15");
		for (int x = 0; x < cases.Length; x++) {
			var (lane, lower, upper, _) = cases[x];
			var ai = controller.AIPlayers[x].GetComponent<Player>();
			Box("Wall", ai, lane, 3);
			if (lower)
				Box("Wall", ai, lane - 1.35f, 3);
			if (upper)
				Box("Wall", ai, lane + 1.35f, 3);
		}
		Engine.Frame(Host.Step);
		// With both sides free, AI 0 moves to lane 1 or −1. Otherwise an AI takes the free side,
		// with 3 going to 2. With both sides walled it still moves, from 0 to −1 and from −3 to
		// −2. Each AI that dodges has canHit cleared.
		Assert.Equal(1, Math.Abs(controller.AIPlayers[0].GetComponent<Player>().lane));
		for (int x = 1; x < cases.Length; x++) {
			Assert.Equal(cases[x].Item4, controller.AIPlayers[x].GetComponent<Player>().lane);
			Assert.False(controller.AIPlayers[x].GetComponent<Player>().canHit);
		}
	}

	[Fact]
	public void ABoostOrAnOrbInASideLanePullsTheAIOverOnce() {
		var boosted = Clear(0, 0);
		Box("Boost", boosted, 1, 3);
		var orbed = Clear(1, 0);
		Box("Orb", orbed, -1, 3);
		Program.Play("wait 0.1");
		// A Boost one lane up or an Orb one lane down, 3 ahead, pulls the AI into that lane. A
		// second Boost just after does not move it again.
		Assert.Equal((1, -1), (boosted.lane, orbed.lane));
		Box("Boost", boosted, boosted.transform.position.x + 1.35f, 2);
		Program.Play("wait 0.1");
		Assert.Equal((1, -1), (boosted.lane, orbed.lane));
	}

	[Fact]
	public void ACountdownEndChangesLaneUnlessADodgeHoldsIt() {
		var edge = Clear(0, 3);
		var middle = Clear(1, 0);
		var holding = Clear(2, 0);
		Program.Play("wait 0.15");
		holding.canHit = false;
		// As the countdowns run out, the AI at edge lane 3 moves to 2, the middle one moves to ±1,
		// and the one with canHit false stays. The middle AI holds a new countdown of 0.9 to 3,
		// and its canHit returns within 0.1 s.
		edge.countDown = middle.countDown = holding.countDown = 0.05f;
		Program.Play("wait 0.1");
		Assert.Equal((2, 1, 0), (edge.lane, Math.Abs(middle.lane), holding.lane));
		Assert.InRange(middle.countDown, 0.9f, 3);
		Assert.False(middle.canHit);
		Program.Play("wait 0.1");
		Assert.True(middle.canHit);
	}

	[Fact]
	public void TailsFollowTheirHeads() {
		var player = RaceScene.player;
		var tail = player.pieces[1].transform;
		var z = tail.position.z;
		player.transform.position = new Vector3(2, 0.5f, 0);
		var ai = Clear(0, 1);
		var aiTail = ai.pieces[2].transform;
		Program.Play("wait 1");
		Assert.Equal((2, z), (Math.Round(tail.position.x, 2), tail.position.z));
		Assert.Equal(1, aiTail.position.x, 2);
		// The player's tail keeps its z and follows the head to x 2. The AI tail follows to x 1
		// and trails 1.2 × (1 − 10/60) = 1.0 behind its head.
		Assert.Equal(ai.transform.position.z - 2 * 0.6f * (1 - 10 * Host.Step), aiTail.position.z, 2);
	}
}
