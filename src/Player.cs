/*
 * Drives one snake head, either the human player or an AI racer, and recolours its tail pieces to
 * match. For an AI, Update steers toward an integer lane from -3 to 3 using forward raycasts: it
 * dodges "Wall" objects and side-steps toward "Boost" or "Orb" objects one lane over. canHit and
 * ResetCanHit space out lane changes so one obstacle cannot trigger a change on every frame.
 * SetPosition runs every frame to show the racer's place, and Flash, CamZoom and Invincibility are
 * timed effects.
 */
using UnityEngine;
using System.Collections;
using TMPro;

[System.Serializable]
public class Player : MonoBehaviour {

	public GameObject controller;
	public GameObject[] pieces;
	public int length = 1;
	public float tailSpeed;
	public bool canDamage = true;
	public GameObject smashyPiece;
	public GameObject levelMaster;
	public Material hitMaterial;
	public Material[] standardMaterial;
	public bool isAI = false;
	public float speed;
	public float speedDecrease;
	public ParticleSystem speedVFX;
	public int lane;
	public float distance;
	public float lerpInfluence = 0.0f;
	public bool canHit = true;
	public bool lockedToBoost = false;
	public float countDown = 0;
	public Vector2 randomCounter;
	public float AISpeed;
	public int AINumber = 1;

	public TextMeshPro posText;
	public GameObject mainPlayer;
	public bool AIDead;
	public bool hasWon;

	public GameObject playerEatenText;

	public bool AIPlaying;

	/// <summary>
	/// Each lookup uses the object's name in the scene. GameObject.Find returns null if no active
	/// object has that name.
	/// </summary>
	public void Awake () {
		this.controller = GameObject.Find("Controller");

		this.levelMaster = GameObject.Find("Level");

		this.mainPlayer = GameObject.Find("Player1");
	}

	public void Start () {

		// The human player uses standardMaterial[0] and an AI uses standardMaterial[AINumber], so
		// the array needs at least AINumber + 1 entries.
		if (isAI == false) {
			GetComponent<Renderer> ().material = standardMaterial[0];

		} else {
			// AI speed comes from the per-level table at the row the controller loaded (loadLevel).
			// AISpeed is the target that Update eases speed back toward.
			AISpeed = controller.GetComponent<Controller> ().AISpeedSet[controller.GetComponent<Controller> ().loadLevel];
			speed = controller.GetComponent<Controller> ().AISpeedSet[controller.GetComponent<Controller> ().loadLevel];
			GetComponent<Renderer> ().material = standardMaterial[AINumber];
			StartCoroutine(SetPosition());
		}

		// Starts at 1, so pieces[0] is never recoloured. Only pieces whose renderer is enabled are
		// recoloured.
		for (int x = 1; x < pieces.Length; x++) {

			if (pieces[x].GetComponent<Renderer> ().enabled) {
				if (isAI == false) {
					pieces[x].GetComponent<Renderer> ().material = standardMaterial[0];
				} else {
					pieces[x].GetComponent<Renderer> ().material = standardMaterial[AINumber];
				}
			}
		}
	}

	public void Update () {

		if (isAI && !AIDead && AIPlaying) {
			// lane is used directly as the target x. With lerpInfluence 5 at 60 fps, each frame
			// closes about 8% of the gap.
			transform.position = Vector3.Lerp(transform.position, new Vector3(lane, transform.position.y, transform.position.z), lerpInfluence * Time.deltaTime);

			var fwd = transform.forward;
			var rightEdge = transform.position;
			// These two probes sit 0.35 either side of centre, so walls slightly off-centre are
			// still detected.
			rightEdge.x = rightEdge.x + 0.35f;
			var leftEdge = transform.position;
			leftEdge.x = leftEdge.x - 0.35f;

			var rightLane = transform.position;
			// These points sit 1.35 to each side, in the next lane over.
			rightLane.x = rightLane.x + 1.35f;
			var leftLane = transform.position;
			leftLane.x = leftLane.x - 1.35f;

			Debug.DrawLine(rightEdge, (rightEdge + fwd * distance), Color.red);
			Debug.DrawLine(leftEdge, (leftEdge + fwd * distance), Color.red);

			var hitSomething = false;
			RaycastHit hit;
			RaycastHit hit2;
			RaycastHit hit3;
			RaycastHit hit4;

			if (Physics.Raycast(rightEdge, fwd, out hit, distance) == true && hit.transform.gameObject.tag == "Wall" && canHit == true) {
				hitSomething = true;
			} else if (Physics.Raycast(leftEdge, fwd, out hit2, distance) == true && hit2.transform.gameObject.tag == "Wall" && canHit == true) {
				hitSomething = true;
			}

			// The side lane is only scanned to 0.75 of distance. Once lockedToBoost is true, no
			// further boost or orb steering happens while it stays true.
			if (Physics.Raycast(rightLane, fwd, out hit3, distance * 0.75f) == true && hit3.transform.gameObject.tag == "Boost" && lockedToBoost == false && canHit == true) {
				lane++;
				lockedToBoost = true;
			} else if (Physics.Raycast(leftLane, fwd, out hit4, distance * 0.75f) == true && hit4.transform.gameObject.tag == "Boost" && lockedToBoost == false && canHit == true) {
				lane--;
				lockedToBoost = true;
			}

			// Orbs use the same side-lane probes and the same lock as boosts.
			if (Physics.Raycast(rightLane, fwd, out hit3, distance * 0.75f) == true && hit3.transform.gameObject.tag == "Orb" && lockedToBoost == false && canHit == true) {
				lane++;
				lockedToBoost = true;
			} else if (Physics.Raycast(leftLane, fwd, out hit4, distance * 0.75f) == true && hit4.transform.gameObject.tag == "Orb" && lockedToBoost == false && canHit == true) {
				lane--;
				lockedToBoost = true;
			}

			// canHit turns false here and comes back after 0.1 s through ResetCanHit, so one wall
			// gives one dodge.
			if (hitSomething == true) {
				canHit = false;

				SetCountdown();

				var hitRight = false;
				var hitLeft = false;

				RaycastHit rightFwd;
				RaycastHit leftFwd;

				var middleLeft = transform.position;
				middleLeft.x = middleLeft.x - 1.35f;
				var middleRight = transform.position;
				middleRight.x = middleRight.x + 1.35f;

				if (Physics.Raycast(middleLeft, fwd, out leftFwd, distance * 0.75f) == true && leftFwd.transform.gameObject.tag == "Wall") {
					hitLeft = true;
				} if (Physics.Raycast(middleRight, fwd, out rightFwd, distance * 0.75f) == true && rightFwd.transform.gameObject.tag == "Wall") {
					hitRight = true;
				}

				// If both neighbouring lanes are clear and there is room either way (lane -2 to
				// 2), the direction is a coin flip. Otherwise the code takes a clear side that
				// stays within -3 to 3, then falls back to any side within bounds. Example: at
				// lane 3 with the left lane clear, the lane becomes 2.
				if (hitRight == false && hitLeft == false && lane > -3 && lane < 3) {
					var direction = Random.Range (0, 2);
					if (direction == 0) {
						lane--;
					} else if (direction == 1) {
						lane++;
					}
				} else if (hitLeft == false && lane > -3) {
					lane--;
				} else if (hitRight == false && lane < 3) {
					lane++;
				} else if (lane > -3) {
					lane--;
				} else if (lane < 3) {
					lane++;
				}

				StartCoroutine(ResetCanHit());
			}
		}

		// Runs for every instance, not only AIs. Speed eases toward AISpeed, falling at
		// speedDecrease per second and rising ten times faster. With speedDecrease 2, it drops 2/s
		// and climbs 20/s.
		if (speed > AISpeed) {
			speed -= speedDecrease * Time.deltaTime;
		} else if (speed < AISpeed) {
			speed += speedDecrease * 10 * Time.deltaTime;
		}

		if (controller.GetComponent<Controller>().started == true && isAI == true) {
			// Walls move by -controller.speed, so relative to the walls this racer advances at
			// speed + 10 whatever the controller's speed is.
			var speedFix = 10 - controller.GetComponent<Controller>().speed;

			var pos = transform.position;
			pos.z += (speed + speedFix) * Time.deltaTime;
			transform.position = pos;
		}
	}

	public IEnumerator ResetCanHit () {
		yield return new WaitForSeconds(0.1f);
		canHit = true;
	}

	/// <summary>
	/// Only sets canDamage back to true after 0.4 s; it does not clear it.
	/// </summary>
	public IEnumerator Invincibility () {
		yield return new WaitForSeconds(0.4f);
		canDamage = true;
	}

	public void OnCollisionEnter2D (Collision2D coll) {
	}

	public IEnumerator Flash () {
		// Four cycles of 0.05 s hit material and 0.05 s normal material make 0.4 s in total.
		for (var x = 0; x < 4; x++) {
			GetComponent<Renderer>().material = hitMaterial;
			for (int z = 1; z < pieces.Length; z++) {
				if (pieces[z].GetComponent<Renderer>().enabled) {
					pieces[z].GetComponent<Renderer>().material = hitMaterial;
				}
			}
			yield return new WaitForSeconds(0.05f);
			if (isAI == false) {
				GetComponent<Renderer>().material = standardMaterial[0];
			} else {
				GetComponent<Renderer>().material = standardMaterial[AINumber];
			}
			for (int y = 1; y < pieces.Length; y++) {
				if (pieces[y].GetComponent<Renderer>().enabled) {
					if (isAI == false) {
						pieces[y].GetComponent<Renderer>().material = standardMaterial[0];
					} else {
						pieces[y].GetComponent<Renderer>().material = standardMaterial[AINumber];
					}
				}
			}
			yield return new WaitForSeconds(0.05f);
		}
	}

	public IEnumerator CamZoom () {
		// Widens the view at 120 degrees per second until it reaches 63, holds for 0.5 s, then
		// narrows at 10 per second. The last step can go slightly past 60.
		while (Camera.main.fieldOfView < 63) {
			Camera.main.fieldOfView += 120 * Time.deltaTime;
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		while (Camera.main.fieldOfView > 60) {
			Camera.main.fieldOfView -= 10 * Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Also switches AIPlaying on. The delay is a random float between randomCounter.x and
	/// randomCounter.y.
	/// </summary>
	public void SetCountdown () {
		if (AIPlaying != true) {
			AIPlaying = true;
		}

		countDown = Random.Range (randomCounter.x, randomCounter.y);
	}

	/// <summary>
	/// Loops while isAI stays true. Each round waits for countDown to run out, makes one random
	/// lane step if canHit allows, then rearms the countdown. At an edge the step turns back: at
	/// lane -3 a left pick becomes lane -2.
	/// </summary>
	public IEnumerator CountDown() {
		while (isAI) {
			while(countDown > 0) {
				countDown -= Time.deltaTime;
				yield return null;
			}

			if (canHit) {
				canHit = false;

				StartCoroutine(ResetCanHit());

				var direction = Random.Range (0, 2);

				if (direction == 0) {
					if (lane > -3) {
						lane--;
					} else {
						lane++;
					}
				} else if (direction == 1) {
					if (lane < 3) {
						lane++;
					} else {
						lane--;
					}
				}
			}

			SetCountdown();
		}
	}

	public IEnumerator SetPosition () {

		while (true) {

			// Starts from the number of racers still in play and subtracts one for each racer this
			// one is ahead of in z. The loop also compares this object with itself when it is in
			// AIPlayers; that comparison never counts. Example: with 4 remaining, being ahead of
			// two AIs and the player gives 1, shown as "1st".
			var playerPosition = controller.GetComponent<Controller> ().remainingPlayers;

			for (var x = 0; x < controller.GetComponent<Controller>().numberofAI[controller.GetComponent<Controller>().loadLevel]; x++) {
				if (transform.position.z <= controller.GetComponent<Controller>().AIPlayers[x].transform.position.z) {
					continue;
				} else {
					playerPosition--;
				}
			}

			if (transform.position.z > mainPlayer.transform.position.z) {
				playerPosition--;
			}

			// A place outside 1 to 7 leaves the previous text unchanged.
			if (playerPosition == 1) {
				posText.text = "1st";
			} else if (playerPosition == 2) {
				posText.text = "2nd";
			} else if (playerPosition == 3) {
				posText.text = "3rd";
			} else if (playerPosition == 4) {
				posText.text = "4th";
			} else if (playerPosition == 5) {
				posText.text = "5th";
			} else if (playerPosition == 6) {
				posText.text = "6th";
			} else if (playerPosition == 7) {
				posText.text = "7th";
			}

			yield return null;
		}
	}
}
