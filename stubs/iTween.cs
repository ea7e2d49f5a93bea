// A small working replacement of the iTween asset, written from its one caller (MovingLine):
// MoveTo slides the object's x from where it is to "x" over "time" seconds on the ease-in-out
// sine curve, in the engine's frames, ending exactly on the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { easeInOutSine }

	float from, to, start, time;

	public static Hashtable Hash(params object[] args) {
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		var tween = target.AddComponent<iTween>();
		tween.from = target.transform.position.x;
		tween.to = (float)args["x"];
		tween.time = (float)args["time"];
		tween.start = Time.time;
	}

	void Update() {
		var position = transform.position;
		if (Time.time >= start + time) {
			position.x = to;
			Destroy(this);
		}
		else
			position.x = from + (to - from) * (float)(1 - Math.Cos(Math.PI * (Time.time - start) / time)) / 2;
		transform.position = position;
	}
}
