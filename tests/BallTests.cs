/*
 * Tests the ball and check box of the smash version, together with the race Controller's finish
 * and results. Each test gets a fresh Controller from Host.Load. The constructor then adds a ball
 * with a 2D body, a smash-line prefab, a check box and a Smashable line under a Ring, and runs one
 * frame so their Start methods have run. The tests call the contact handlers directly and drive
 * input through Program.Play, so frames advance as typed commands would advance them.
 */
using UnityEngine;
using Xunit;

// The ball, with the smash version's objects, beside the race scene's Controller: the win
// and the smash version. The test plays the physics engine's part and sends the contacts.
public class BallTests {
	readonly Controller controller = Host.Load();
	readonly Ball ball;
	readonly CheckBox box;
	readonly Collider2D line;

	public BallTests() {
		controller.totalPieces = 4;
		var smashLine = new GameObject("SmashLine");
		// Kept under the inactive prefabs root, the original is never woken or found, so
		// GameObject.Find("SmashLine(Clone)") can only return a copy made during a smash.
		smashLine.transform.parent = RaceScene.prefabs.transform;
		ball = Make("Ball").AddComponent<Ball>();
		ball.gameObject.AddComponent<Rigidbody2D>();
		ball.controller = controller.gameObject;
		ball.progressBar = Make("ProgressBar");
		ball.confetti = Make("BallConfetti");
		ball.confetti.SetActive(false);
		ball.smashLine = smashLine;
		ball.speedDown = 6;
		ball.boost = 500;
		ball.lerpInfluence = 5;
		// The box sits at (1, −2, 0). The smash test expects this to become y = −2.75.
		box = Make("CheckBox", "CheckBox").AddComponent<CheckBox>();
		box.transform.position = new Vector3(1, -2, 0);
		line = Make("Line", "Smashable").GetComponent<Collider2D>();
		// The line hangs from a Ring, which is expected to be gone one frame after a smash.
		line.transform.parent = Make("Ring").transform;
		// This frame runs Start on the ball and the box before any test acts.
		Engine.Frame(Host.Step);
	}

	static GameObject Make(string name, string tag = "Untagged") {
		var made = new GameObject(name) { tag = tag };
		made.AddComponent<Collider2D>();
		return made;
	}

	// A tap high on the screen, so the race's own start does not take it.
	void Slam() {
		var y = ball.transform.position.y;
		Program.Play("tap 500 1800");
		Assert.True(ball.boosting);
		Assert.Equal(RigidbodyType2D.Static, ball.GetComponent<Rigidbody2D>().bodyType);
		// A tap runs two frames, so the ball drops by 2 × speedDown × Step. For example, 2 × 6 /
		// 60 = 0.2.
		Assert.Equal(y - 2 * ball.speedDown * Host.Step, ball.transform.position.y, 4);
	}

	[Fact]
	public void AFinishContactStopsTheRacersBurstsThePlayerAndShowsTheResults() {
		controller.ready = false;
		Program.Play("tap 500 100");
		// 2.3 seconds of frames let the race get under way after the low tap.
		Engine.Run(2.3f);
		Assert.True(controller.started);
		var ai = controller.AIPlayers;
		ai[1].SetActive(false);
		float[] z = { ai[0].transform.position.z, ai[1].transform.position.z, ai[2].transform.position.z };
		// With the player at scale 2, each burst piece under it needs a local scale of 0.15 to
		// keep the lossy scale of 0.3 checked below.
		controller.player.transform.localScale = new Vector3(2, 2, 2);
		ball.OnCollisionEnter2D(new Collision2D(Make("Finish", "Finish")));
		Assert.True(ball.confetti.activeInHierarchy);
		Assert.Equal(new[] { z[0] + 1, z[1], z[2] }, new[] { ai[0].transform.position.z, ai[1].transform.position.z, ai[2].transform.position.z });
		Assert.Equal(new[] { 0f, 0f }, new[] { ai[0].GetComponent<Player>().speed, ai[2].GetComponent<Player>().speed });
		Assert.False(controller.player.GetComponent<Renderer>().enabled);
		Assert.True(controller.whiteFlash.activeInHierarchy);
		Assert.True(controller.confetti.activeInHierarchy);

		// Waits at most 6000 frames, which is 100 seconds at 60 per second, for the game to end.
		for (int frame = 0; frame < 6000 && !controller.gameOver; frame++)
			Engine.Frame(Host.Step);
		var pieces = controller.player.transform;
		Assert.InRange(pieces.childCount, 250, 600);
		for (int i = 0; i < pieces.childCount; i++) {
			Assert.Equal(controller.playerPieces[0].transform.localScale, pieces.GetChild(i).lossyScale);
			Assert.True(pieces.GetChild(i).gameObject.activeInHierarchy);
		}
		Assert.False(controller.started);
		Assert.Equal(0, controller.speed);
		Engine.Run(1.1f);
		var finish = controller.endPosObject.transform.position.z;
		// For example, with a levelDistance of 100 and the end object at z = 40, the text is "60%
		// PROGRESS".
		Assert.Equal(((controller.levelDistance - finish) / controller.levelDistance * 100).ToString("F0") + "% PROGRESS", controller.resultsProgress.text);
		Assert.True(controller.resultsUI.activeInHierarchy);
	}

	[Fact]
	public void ATapWhileReadySlamsAndACheckBoxOnASmashableLineIsSmashable() {
		box.OnTriggerEnter2D(Make("Other").GetComponent<Collider2D>());
		Assert.False(box.smashable);
		box.OnTriggerEnter2D(line);
		Assert.True(box.smashable);
		Assert.Same(line.gameObject, box.whichLine);
		ball.OnTriggerStay2D(box.GetComponent<Collider2D>());
		Assert.Equal(0, ball.smashesBlocks);

		Slam();
		Assert.False(controller.ready);
		box.OnTriggerExit2D(line);
		Assert.False(box.smashable);
	}

	[Fact]
	public void ASlamBreaksSmashableBoxesUntilAnUnalignedOneThenTheNextTapSlamsAgain() {
		Slam();
		box.OnTriggerEnter2D(line);
		ball.OnTriggerStay2D(box.GetComponent<Collider2D>());
		Assert.Equal(-2.75f, box.transform.position.y, 4);
		Assert.Equal(-0.75f, ball.camOffset, 4);
		Assert.Equal(new Vector3(0, -2.75f, 0), GameObject.Find("SmashLine(Clone)").transform.position);
		// An x scale of 0.25 matches one smashed box out of the totalPieces of 4 set in the
		// constructor.
		Assert.Equal(new Vector3(0.25f, -0.4f, 0), ball.progressBar.transform.localScale);
		Engine.Frame(Host.Step);
		Assert.Null(GameObject.Find("Ring"));
		Assert.True(ball.boosting);

		// This new check box never had a line enter it, so it is not smashable. The slam stops
		// there, the body turns Dynamic again and the ball is ready for the next tap.
		ball.OnTriggerStay2D(Make("Unaligned", "CheckBox").AddComponent<CheckBox>().GetComponent<Collider2D>());
		Assert.Equal(RigidbodyType2D.Dynamic, ball.GetComponent<Rigidbody2D>().bodyType);
		Assert.True(controller.ready);
		Assert.False(ball.boosting);
		Engine.Frame(Host.Step);
		Slam();
		Assert.True(controller.playing);
	}

	[Fact]
	public void ASlamThatBreaksNothingLoses() {
		Slam();
		ball.OnTriggerStay2D(box.GetComponent<Collider2D>());
		Assert.False(controller.playing);
		// The ball rests on the box: a line sliding over it afterwards breaks nothing.
		box.OnTriggerEnter2D(line);
		ball.OnTriggerStay2D(box.GetComponent<Collider2D>());
		Assert.Equal(0, ball.smashesBlocks);
		// The results screen appears only after about a second, so 1.1 seconds of frames run
		// first.
		Engine.Run(1.1f);
		Assert.True(controller.gameOver);
		Assert.True(controller.resultsUI.activeInHierarchy);
		Assert.Equal("0% PROGRESS", controller.resultsProgress.text);
	}

	[Fact]
	public void ABouncerPushesTheBallUpAndTheCameraFollowsCamOffset() {
		ball.OnCollisionEnter2D(new Collision2D(Make("Bouncer", "Bouncer")));
		// A force of 500 for one fixed step of 0.02 gives a velocity of 10 in the Rigidbody2D
		// stub.
		Assert.Equal(ball.boost * Time.fixedDeltaTime, ball.GetComponent<Rigidbody2D>().velocity.y, 4);
		ball.camOffset = 3;
		Engine.Frame(Host.Step);
		// After one frame the camera has covered camOffset × lerpInfluence × Step. For example, 3
		// × 5 / 60 = 0.25.
		Assert.Equal(3 * ball.lerpInfluence * Host.Step, Camera.main.transform.position.y, 4);
		Engine.Run(3);
		Assert.Equal(3, Camera.main.transform.position.y, 2);
	}

	[Fact]
	public void AMovingLineSlidesBetweenItsEndsInMoveTime() {
		var moving = new GameObject("MovingLine").AddComponent<MovingLine>();
		moving.moveTime = 1;
		Engine.Frame(Host.Step);
		var start = Time.time;
		Engine.Run(0.5f);
		// Halfway through the move time, the ease-in-out sine is exactly halfway from 0 to 2.82,
		// which is 1.41.
		Assert.Equal(1.41f, moving.transform.position.x, 1);
		foreach (var end in new[] { 2.82f, -2.82f }) {
			// Each leg gets up to 100 frames to land on its end. Each end should be reached one
			// moveTime after the previous one.
			for (int frame = 0; frame < 100 && moving.transform.position.x != end; frame++)
				Engine.Frame(Host.Step);
			Assert.Equal(end, moving.transform.position.x);
			Assert.Equal(start += moving.moveTime, Time.time, 1);
		}
	}

	[Fact]
	public void ASmashChunkIsPushedWithin50OfThrustSpunAndFades() {
		var chunk = new GameObject("SmashChunk");
		var body = chunk.AddComponent<Rigidbody2D>();
		var sprite = chunk.AddComponent<SpriteRenderer>();
		var smash = chunk.AddComponent<SmashChunk>();
		smash.thrust = new Vector2(100, 300);
		smash.spin = 20;
		Engine.Frame(Host.Step);
		// Dividing by the fixed step recovers the force applied. Each axis must lie within 50 of
		// the thrust: 100 for x and 300 for y.
		Assert.InRange(body.velocity.x / Time.fixedDeltaTime, 50, 150);
		Assert.InRange(body.velocity.y / Time.fixedDeltaTime, 250, 350);
		Assert.True(body.angularVelocity > 0);
		// The alpha falls by Step each frame, so after one frame it is 1 − 1/60.
		Assert.Equal(1 - Host.Step, sprite.color.a, 4);
		Engine.Run(1.1f);
		Assert.InRange(sprite.color.a, -Host.Step, 0);
	}
}
