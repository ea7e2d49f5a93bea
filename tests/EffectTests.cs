/*
 * Checks the player's Flash, CamZoom and Invincibility coroutines and the SmashyPiece,
 * PlayerEatenText, KillMe, DeactivateMe and FadeBlocks scripts. Each test starts from a fresh
 * Host.Load and starts a coroutine or adds components. It then advances time with Program.Play
 * waits or single Engine.Frame steps of Host.Step, and asserts on materials, velocities, colours,
 * scales and whether objects are still found.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The player's effects and the debris and timer scripts.
public class EffectTests {

	static Material Colour(GameObject piece) => piece.GetComponent<Renderer>().material;

	[Fact]
	public void RacersTakeTheirColourFlashZoomTheCameraAndTurnDamageableAgain() {
		var controller = Host.Load();
		Program.Play("wait 0.1");
		var player = RaceScene.player;
		var ai = controller.AIPlayers[1].GetComponent<Player>();
		var standard = player.standardMaterial[0];
		// After 0.1 s the player's first three pieces carry standardMaterial[0] and the fourth
		// reads null, while every piece of the AI at index 1 carries that AI's
		// standardMaterial[2].
		Assert.Equal(new[] { standard, standard, standard, null }, player.pieces.Select(Colour));
		Assert.All(ai.pieces, piece => Assert.Same(ai.standardMaterial[2], Colour(piece)));

		player.StartCoroutine(player.Flash());
		Assert.Equal(new[] { player.hitMaterial, player.hitMaterial, player.hitMaterial, null }, player.pieces.Select(Colour));
		var swaps = 0;
		// Over 60 frames, one second, this counts the frames where the root switches into or out
		// of hitMaterial; seven switches, starting from a hit, end off hitMaterial.
		for (int frame = 0; frame < 60; frame++) {
			var hit = Colour(player.gameObject) == player.hitMaterial;
			Engine.Frame(Host.Step);
			swaps += hit != (Colour(player.gameObject) == player.hitMaterial) ? 1 : 0;
		}
		Assert.Equal(7, swaps);
		Assert.Equal(new[] { standard, standard, standard, null }, player.pieces.Select(Colour));

		player.StartCoroutine(player.CamZoom());
		Program.Play("wait 0.1");
		// 0.1 s into CamZoom the view is widened to 63 to 65, and by 1.3 s it is back within 0.2
		// of 60.
		Assert.InRange(Camera.main.fieldOfView, 63, 65);
		Program.Play("wait 1.2");
		Assert.InRange(Camera.main.fieldOfView, 59.8f, 60);

		player.canDamage = false;
		player.StartCoroutine(player.Invincibility());
		Program.Play("wait 0.35");
		Assert.False(player.canDamage);
		Program.Play("wait 0.1");
		Assert.True(player.canDamage);
	}

	[Fact]
	public void ASmashyPieceLaunchesAlongZHeldWithinTenAndEatenTextFadesUpward() {
		Host.Load();
		var piece = new GameObject("SmashyPiece");
		var body = piece.AddComponent<Rigidbody>();
		piece.AddComponent<SmashyPiece>();
		var text = new GameObject("EatenText").AddComponent<TextMeshPro>();
		text.gameObject.AddComponent<PlayerEatenText>();
		Engine.Frame(Host.Step);
		// After one frame the piece moves only along z, and the text has lost Host.Step of alpha
		// and risen Host.Step, so each changes at one unit per second.
		Assert.Equal((0f, 0f), (body.velocity.x, body.velocity.y));
		Assert.InRange(body.velocity.z / Time.fixedDeltaTime, 99.9f, 199.1f);
		Assert.Equal((1 - Host.Step, Host.Step), (text.color.a, text.transform.position.y));
		foreach (var sign in new[] { 1, -1 }) {
			// Each axis is clamped to ±10 within a frame: (15, -12, 30) becomes (10, -10, 10), and
			// the negated vector becomes its negation.
			body.velocity = new Vector3(15, -12, 30) * sign;
			Engine.Frame(Host.Step);
			Assert.Equal(new Vector3(10, -10, 10) * sign, body.velocity);
		}
		Program.Play("wait 1.1");
		var y = text.transform.position.y;
		// After 1.1 s more the alpha has reached zero to within one step, and from then on the
		// text no longer rises.
		Assert.InRange(text.color.a, -Host.Step, 0);
		Program.Play("wait 0.5");
		Assert.Equal(y, text.transform.position.y);
	}

	[Fact]
	public void TimersRemoveOrHideTheirObjects() {
		Host.Load();
		new GameObject("KillMe").AddComponent<KillMe>().waitTime = 0.5f;
		new GameObject("DeactivateMe").AddComponent<DeactivateMe>().triggered = true;
		var fade = new GameObject("FadeBlocks").AddComponent<FadeBlocks>().transform;
		// KillMe, with waitTime 0.5, still exists at 0.45 s and is gone by 0.55 s.
		Program.Play("wait 0.45");
		Assert.NotNull(GameObject.Find("KillMe"));
		Program.Play("wait 0.1");
		Assert.Null(GameObject.Find("KillMe"));
		Program.Play("wait 2.4");
		// At 2.85 s DeactivateMe is found and FadeBlocks is still at full scale. By 2.95 s Find no
		// longer returns DeactivateMe, and FadeBlocks shrinks with z faster than x. By 4.15 s
		// FadeBlocks is gone.
		Assert.NotNull(GameObject.Find("DeactivateMe"));
		Assert.Equal(new Vector3(1, 1, 1), fade.localScale);
		Program.Play("wait 0.1");
		Assert.Null(GameObject.Find("DeactivateMe"));
		Assert.InRange(fade.localScale.x, 0.9f, 0.99f);
		Assert.True(fade.localScale.z < fade.localScale.x);
		Program.Play("wait 1.2");
		Assert.Null(GameObject.Find("FadeBlocks"));
	}
}
