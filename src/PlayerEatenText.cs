/*
 * Fades this TextMeshPro out at one alpha unit per second while moving it up one unit per second,
 * then stops once alpha reaches 0.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
public class PlayerEatenText : MonoBehaviour {

	public void Awake () {
	}

	public void Start () {
	}

	public void Update () {
		if (GetComponent<TextMeshPro>().color.a > 0) {
			var tempColor = GetComponent<TextMeshPro>().color;
			tempColor.a -= 1 * Time.deltaTime;
			GetComponent<TextMeshPro>().color = tempColor;

			var pos = transform.position;
			pos.y += 1 * Time.deltaTime;
			transform.position = pos;
		}
	}

	public void OnTriggerEnter2D(Collider2D other) {
	}

	public void OnCollisionEnter2D (Collision2D coll) {
	}
}
