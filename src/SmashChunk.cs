/*
 * Flings a debris piece with a randomized push and a fixed spin when it starts, then fades its
 * sprite out.
 */
using UnityEngine;

[System.Serializable]
public class SmashChunk : MonoBehaviour {
	public Vector2 thrust;
	public float spin;

	//Functions
	public virtual void Awake() {
	}
	
	public virtual void Start () {
		// Each axis varies within 50 of thrust, e.g. y 300 gives 250 to 350.
		GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(thrust.x - 50, thrust.x + 50), Random.Range(thrust.y - 50, thrust.y + 50)));
        GetComponent<Rigidbody2D>().AddTorque(spin);
	}
	
	public virtual void Update () {
		if(GetComponent<SpriteRenderer>().color.a > 0) { 
			Color ourcolor = GetComponent<SpriteRenderer>().color;
			// Alpha drops by one per second, so an opaque piece fades in about a second.
			ourcolor.a -= 1 * Time.deltaTime;
			GetComponent<SpriteRenderer>().color = ourcolor;	
		}
	}
	
	public virtual void OnTriggerEnter2D(Collider2D other) {
	}

    public virtual void OnCollisionEnter2D(Collision2D coll) {
	}
	
	public virtual void Main () {
	}
}
