/*
 * Keeps a tail segment trailing its head. For an AI tail, z is locked behind the head, and x is
 * eased toward the head.
 */
using UnityEngine;

[System.Serializable]
public class SnakeBody : MonoBehaviour {

	public GameObject head;
	public float lerpInfluence = 0.0f;
	public bool isAI = false;
	public int tailNumber = 1;
	public float offset;

	public void Awake () {
	}

	public void Start () {
		if (isAI == true) {
			var pos = transform.position;
			// Example: tailNumber 2 and offset 0.5 place the segment 1 unit behind the head.
			pos.z = head.transform.position.z - tailNumber * offset;
			transform.position = pos;
		}
	}

	public void Update () {

		if (isAI == true) {
			var pos = transform.position;
			pos.z = head.transform.position.z - tailNumber * offset;
			transform.position = pos;

			// After the z snap, this lerp also pulls z slightly toward the head, so the real gap
			// is a little under tailNumber * offset.
			transform.position = Vector3.Lerp(transform.position, new Vector3(head.transform.position.x, transform.position.y, head.transform.position.z), lerpInfluence * Time.deltaTime);
		} else {
			// A player tail keeps its own z and follows only the head's x.
			transform.position = Vector3.Lerp(transform.position, new Vector3(head.transform.position.x, transform.position.y, transform.position.z), lerpInfluence * Time.deltaTime);
		}

	}

	public void OnTriggerEnter2D(Collider2D other) {

	}

	public void OnCollisionEnter2D (Collision2D coll) {
	}
}
