/*
 * Switches the object off three seconds after triggered is set true.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DeactivateMe : MonoBehaviour {

	public bool triggered;
	
	public virtual void Awake () {
		
	}
	
	public virtual void Start () {
		
		
	}//End Start
	
	public virtual void Update () {
		if(triggered)
		{
			// Cleared first so each trigger starts only one coroutine.
			triggered = false;
			StartCoroutine(Deactivate());
		}
		
	}//End Update
	
	public virtual void OnTriggerEnter2D(Collider2D other)
	{	
	

	
}//End OnTriggerEnter2D
	
	public virtual void OnCollisionEnter2D(Collision2D coll) {
	

	
}//End OnCollisionEnter2D

	public virtual IEnumerator Deactivate() {
		yield return new WaitForSeconds(3);
		// Stays true while inactive, so enabling the object again starts another three-second
		// countdown.
		triggered = true;
		gameObject.SetActive(false);
	}

}// End Class
