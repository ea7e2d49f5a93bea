/*
 * Carries data set in the Unity inspector: an array of colours, a reference to a controller object
 * and an isFont flag, all as public serialized fields.
 */
using UnityEngine;

[System.Serializable]
public class BarColour : MonoBehaviour {

	public Color[] colours;
	public GameObject controller;
	public bool isFont;
	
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
