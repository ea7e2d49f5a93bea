/*
 * Launches a rigidbody piece forward along +z with a random force, then limits each velocity axis
 * separately to the range -10 to 10 on every frame.
 */
using UnityEngine;

[System.Serializable]
public class SmashyPiece : MonoBehaviour {

	public void Awake () {
	}

	public void Start () {
		// The integer Random.Range excludes its upper bound, so the force is 100 to 199.
		GetComponent<Rigidbody>().AddForce(new Vector3(0,0,Random.Range(100,200)));
	}

	public void Update () {

		// Each axis is clamped on its own, so a diagonal speed can exceed 10 overall, up to about
		// 17.3.
		if (GetComponent<Rigidbody>().velocity.x > 10) {
			var vel = GetComponent<Rigidbody>().velocity;
			vel.x = 10;
			GetComponent<Rigidbody>().velocity = vel;
		}

		if (GetComponent<Rigidbody>().velocity.x < -10) {
			var vel = GetComponent<Rigidbody>().velocity;
			vel.x = -10;
			GetComponent<Rigidbody>().velocity = vel;
		}

		if (GetComponent<Rigidbody>().velocity.y > 10) {
			var vel = GetComponent<Rigidbody>().velocity;
			vel.y = 10;
			GetComponent<Rigidbody>().velocity = vel;
		}

		if (GetComponent<Rigidbody>().velocity.y < -10) {
			var vel = GetComponent<Rigidbody>().velocity;
			vel.y = -10;
			GetComponent<Rigidbody>().velocity = vel;
		}

		if (GetComponent<Rigidbody>().velocity.z > 10) {
			var vel = GetComponent<Rigidbody>().velocity;
			vel.z = 10;
			GetComponent<Rigidbody>().velocity = vel;
		}

		if (GetComponent<Rigidbody>().velocity.z < -10) {
			var vel = GetComponent<Rigidbody>().velocity;
			vel.z = -10;
			GetComponent<Rigidbody>().velocity = vel;
		}
	}

	public void OnTriggerEnter2D(Collider2D other) {
	}

	public void OnCollisionEnter2D (Collision2D coll) {
	}
}
