/*
 * Tracks whether this checkbox overlaps a "Smashable" collider and remembers the last one entered,
 * which Ball reads before destroying that object's parent.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CheckBox : MonoBehaviour {

//Bool
	public bool smashable;

//GameObject
	public GameObject whichLine;
	
//Functions
	public virtual void Awake() {
	}
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
		if(Input.GetMouseButtonDown(0)) {
		}
	}
	
	public virtual void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "Smashable") { 
				smashable = true;
				whichLine = other.gameObject;
		}
    }
	
	/// <summary>
	/// whichLine is kept after exit and is only replaced on the next entry.
	/// </summary>
	public virtual void OnTriggerExit2D(Collider2D other) {
		if(other.tag == "Smashable")
			smashable = false;
    }

    public virtual void OnCollisionEnter2D(Collision2D coll) {
	}
	
	public virtual void Main () {
	}
}
