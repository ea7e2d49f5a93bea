/*
 * Scrolls this object along -z each frame by the Controller's current speed, so it moves toward
 * the racers.
 */
using UnityEngine;
[System.Serializable]
public class Walls : MonoBehaviour {

	public GameObject controller;

	public void Awake () {
	}

	public void Start () {
		controller = GameObject.Find("Controller");
	}

	public void Update () {

		var pos = transform.position;
		pos.z -= controller.GetComponent<Controller>().speed * Time.deltaTime;
		transform.position = pos;
	}

	public void OnTriggerEnter2D(Collider2D other) {
	}

	public void OnCollisionEnter2D (Collision2D coll) {
	}
}
