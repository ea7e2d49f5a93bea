/*
 * Carries data set in the Unity inspector: an array of materials and a reference to a controller
 * object, both public serialized fields.
 */
using UnityEngine;

[System.Serializable]
public class FloorColour : MonoBehaviour {

	public Material[] colours;
	public GameObject controller;
	
	public virtual void Awake () {
	

		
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
