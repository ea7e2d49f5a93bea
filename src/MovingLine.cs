/*
 * Slides this GameObject back and forth along the x axis between two fixed positions. A coroutine
 * started in Start alternates two iTween moves, each eased in and out over moveTime seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MovingLine : MonoBehaviour {
    /// <summary>
    /// Seconds for each one-way leg; used both as the tween duration and the wait.
    /// </summary>
    public float moveTime;

    public virtual void Awake() {}

    public virtual void Start() => StartCoroutine(Move());

    public virtual void Update() {
        if (Input.GetMouseButtonDown(0)) {}
    }

    public virtual void OnTriggerEnter2D(Collider2D other) {}    

    public virtual void OnCollisionEnter2D(Collision2D coll) {}
    
    public virtual IEnumerator Move() {
        // This loop never exits, so movement runs until the coroutine is stopped, for example by
        // disabling or destroying the object.
        while (true) {
            iTween.MoveTo(gameObject, iTween.Hash("x", 2.82f, "time", moveTime, "easetype", iTween.EaseType.easeInOutSine));
            // The wait equals the tween time, so the next leg starts when the previous one should
            // finish.
            yield return new WaitForSeconds(moveTime);
            iTween.MoveTo(gameObject, iTween.Hash("x", -2.82f, "time", moveTime, "easetype", iTween.EaseType.easeInOutSine));
            yield return new WaitForSeconds(moveTime);
        }
    }
    
    public virtual void Main() {}
}
