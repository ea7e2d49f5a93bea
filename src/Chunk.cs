/*
 * Marks a spawned track section; the level builder reads lastPiece's z position and starts the
 * next section two units beyond it, so lastPiece decides the spacing.
 */
using UnityEngine;

[System.Serializable]
public class Chunk : MonoBehaviour {

	public GameObject lastPiece;
	
	public virtual void Awake () {
	

		
	}
	
	public virtual void Start () {
	

		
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
}// End Class
