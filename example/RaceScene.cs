// The race scene, built as a scene file would build it: objects, their components and the values a
// level designer would set. Prefabs are kept out of play under the inactive "Prefabs" root.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class RaceScene {
	public static Controller controller;
	public static Player player;
	public static InputField nameField;
	public static GameObject prefabs;

	public static void Build() {
		// Prefabs stay inactive, so nothing under them is woken or found by GameObject.Find. Only
		// their clones take part in play.
		prefabs = Make("Prefabs");
		prefabs.SetActive(false);
		Make("Camera", tag: "MainCamera").AddComponent<Camera>();
		// Eight plain materials named Colour0 to Colour7, plus one Hit material, shared by the
		// player and the AI head.
		var materials = Enumerable.Range(0, 8).Select(i => new Material { name = "Colour" + i }).ToArray();
		var hit = new Material { name = "Hit" };

		player = Racer(Make("Player1", y: 0.5f), materials, hit);
		// The player's pieces are its head and three unparented tails, numbered 1 to 3. Each tail
		// sits 0.6 further back in z, at −0.6, −1.2 and −1.8.
		player.pieces = new[] { player.gameObject }.Concat(Enumerable.Range(1, 3).Select(i => Tail("Tail" + i, null, player, i, false))).ToArray();
		// The fourth piece, Tail3, starts with its renderer switched off.
		player.pieces[3].GetComponent<Renderer>().enabled = false;

		var aiRacer = Make("AIRacer", prefabs.transform);
		var aiHead = Racer(Make("AIHead", aiRacer.transform, y: 0.5f), materials, hit);
		aiHead.isAI = true;
		aiHead.lerpInfluence = 5;
		aiHead.distance = 6;
		aiHead.speedDecrease = 2;
		aiHead.randomCounter = new Vector2(1, 3);
		aiHead.posText = Make("PosText", aiHead.transform, y: 1).AddComponent<TextMeshPro>();
		// An AI racer has its head and two tails, all under the AIRacer prefab root, so cloning
		// the root copies the whole racer.
		aiHead.pieces = new[] { aiHead.gameObject }.Concat(Enumerable.Range(1, 2).Select(i => Tail("AITail" + i, aiRacer.transform, aiHead, i, true))).ToArray();

		var startLane = Make("StartLane", prefabs.transform);
		startLane.AddComponent<Walls>();
		// As the start lane's first child, this text is what Program.Show reads through
		// GetChild(0).
		Make("LevelText", startLane.transform, y: 2).AddComponent<TextMeshPro>();
		var finishLane = Make("FinishLane", prefabs.transform);
		finishLane.AddComponent<Walls>();
		var canvas = Make("Canvas");
		nameField = Make("NameField", canvas.transform).AddComponent<InputField>();
		nameField.placeholder = Make("Placeholder", nameField.transform).AddComponent<Text>();
		nameField.textComponent = Make("Text", nameField.transform).AddComponent<Text>();

		controller = Make("Controller").AddComponent<Controller>();
		controller.player = player.gameObject;
		controller.playerPieces = new[] { Make("Piece", prefabs.transform) };
		controller.playerPieces[0].transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		// Nine lanes, at x = −4, −3, …, 4.
		controller.lane = Enumerable.Range(-4, 9).Select(x => (float)x).ToArray();
		controller.fudge = 0.01f;
		controller.pushDistance = 4;
		controller.lerpInfluence = 10;
		controller.levelMaster = Make("Level");
		controller.startSpeed = 10;
		controller.boostSpeed = 15;
		controller.damageSpeed = 5;
		controller.boostDecrease = 2;
		// Row per level: chunk count, then the pool (-1 very easy, 0 easy, 1 medium, 2 hard).
		controller.levelDifficulty = new[] { new Vector2(1, -1), new Vector2(3, -1), new Vector2(4, 0), new Vector2(5, 1), new Vector2(6, 2) };
		// This and AISpeedSet are read per level alongside levelDifficulty, so all three hold five
		// entries, one for each level.
		controller.numberofAI = new[] { 1, 3, 4, 5, 6 };
		controller.AISpeedSet = new[] { 10f, 11, 12, 12.5f, 13 };
		controller.veryEasyChunks = new[] { Chunk("VeryEasyChunk", 1) };
		controller.easyChunks = new[] { Chunk("EasyChunk", 2), Chunk("EasyChunk2", 3) };
		controller.mediumChunks = new[] { Chunk("MediumChunk", 4) };
		controller.hardChunks = new[] { Chunk("HardChunk", 5) };
		controller.spawner = Make("Spawner");
		controller.startLane = startLane;
		controller.finishLane = finishLane;
		// Seven slots, one more than the largest AI count in numberofAI.
		controller.AIPlayers = new GameObject[7];
		controller.AIPlayerPrefab = aiRacer;
		controller.AISpawner = Make("AISpawner");
		controller.InputField = nameField;
		controller.logo = Make("Logo", canvas.transform);
		controller.intro = Make("Intro", canvas.transform, active: false);
		controller.tutorial = Make("Tutorial", canvas.transform, active: false);
		controller.position = Make("Place", canvas.transform, active: false).AddComponent<Text>();
		controller.levelBall = new[] { Make("LevelBall1", canvas.transform).AddComponent<Text>(), Make("LevelBall2", canvas.transform).AddComponent<Text>() };
		controller.levelBar = Make("LevelBar", canvas.transform);
		// The level bar starts with an x scale of 0. Program.Show prints this scale as "level
		// bar".
		controller.levelBar.transform.localScale = new Vector3(0, 1, 1);
		controller.bank = Make("Bank", canvas.transform);
		controller.bankText = Make("BankText", controller.bank.transform).AddComponent<Text>();
		controller.whiteFlash = Make("WhiteFlash", canvas.transform, active: false);
		controller.confetti = Make("Confetti", canvas.transform, active: false);
		controller.resultsUI = Make("Results", canvas.transform, active: false);
		controller.resultsProgress = Make("ResultsText", controller.resultsUI.transform).AddComponent<Text>();
	}

	/// <summary>
	/// The parent is set without keeping the world position, so x, y and z are offsets from the
	/// parent. An object is created active unless active is false.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true) {
		var made = new GameObject(name) { tag = tag };
		made.transform.SetParent(parent, false);
		made.transform.localPosition = new Vector3(x, y, z);
		made.SetActive(active);
		return made;
	}

	static Player Racer(GameObject head, Material[] materials, Material hit) {
		head.AddComponent<Renderer>();
		var racer = head.AddComponent<Player>();
		racer.standardMaterial = materials;
		racer.hitMaterial = hit;
		return racer;
	}

	static GameObject Tail(string name, Transform parent, Player head, int number, bool isAI) {
		// A tail starts offset × number behind its head's position, matching the offset of 0.6 set
		// below.
		var tail = Make(name, parent, y: 0.5f, z: -0.6f * number);
		tail.AddComponent<Renderer>();
		var body = tail.AddComponent<SnakeBody>();
		body.head = head.gameObject;
		body.isAI = isAI;
		body.tailNumber = number;
		body.offset = 0.6f;
		body.lerpInfluence = 10;
		return tail;
	}

	// A chunk 20 units long: walls across the lanes, a boost and an orb, and its last piece.
	static GameObject Chunk(string name, int walls) {
		var chunk = Make(name, prefabs.transform);
		chunk.AddComponent<Walls>();
		for (int i = 0; i < walls; i++)
			Make("Wall", chunk.transform, i * 5 % 7 - 3, 0.5f, 3 + i * 3, "Wall").AddComponent<BoxCollider>();
		Make("Boost", chunk.transform, 2, 0.5f, 9, "Boost").AddComponent<BoxCollider>();
		Make("Orb", chunk.transform, -2, 0.5f, 15, "Orb").AddComponent<BoxCollider>();
		// The End marker sits at z = 18, within the chunk's 20 units.
		chunk.AddComponent<Chunk>().lastPiece = Make("End", chunk.transform, z: 18);
		return chunk;
	}
}
