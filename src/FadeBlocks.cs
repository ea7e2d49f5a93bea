/*
 * Three seconds after spawning, the object shrinks frame by frame and is then destroyed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FadeBlocks : MonoBehaviour {

	
	public virtual void Awake () {
	
	}
	
	public virtual void Start () {
		StartCoroutine(DestroyMe());
	}
	
	public virtual void Update () {
		if(Input.GetMouseButtonDown(0))
		{
		}
	}
	
	public virtual void OnTriggerEnter2D(Collider2D other)
	{	
	

	
}//End OnTriggerEnter2D
	
	public virtual void OnCollisionEnter2D(Collision2D coll) {
	

	
}//End OnCollisionEnter2D

	public virtual IEnumerator DestroyMe() {
		yield return new WaitForSeconds(3);
		// Only x ends the loop; with deltaTime, x and y each lose one unit per second, so an x of
		// 2 shrinks for about two seconds, and an x of zero or less goes straight to Destroy.
		while(transform.localScale.x > 0)
		{
		transform.localScale = new Vector3(transform.localScale.x-1*Time.deltaTime, transform.localScale.y, transform.localScale.z);
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y-1*Time.deltaTime, transform.localScale.z);
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z-1.01f*Time.deltaTime);
		yield return null;
		}//End while
		Destroy(gameObject);
	}

}// End Class
