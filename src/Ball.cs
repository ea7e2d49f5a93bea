/*
 * Moves a ball that bounces off "Bouncer" and "Finish" contacts and, on a tap while the controller
 * is ready, pushes it straight down through stacked checkboxes. Slam moves the ball down each
 * frame until CheckHit sets hitSomething. The flags boosting, hasSmashed, hitSomething and
 * hitAgain are shared between the two. Each smashable checkbox lowers the camera target, spawns a
 * smash line and grows the progress bar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Ball : MonoBehaviour {
	
//Float
	public float boost;
	public float speedDown;

	public float camOffset;
	public float lerpInfluence;

//Bool
	public bool hitSomething;
	public bool boosting;
	public bool hasSmashed;
	public bool hitAgain;

//GameObject
	public GameObject controller;
	public GameObject progressBar;
	public GameObject confetti;
	public GameObject smashLine;
	
	public float smashesBlocks;
	
//Functions
	public virtual void Awake() {
	}
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
		// A tap while the controller is ready starts the next slam.
		if(Input.GetMouseButtonDown(0) && controller.GetComponent<Controller>().ready) {
			controller.GetComponent<Controller>().ready = false;
			StartCoroutine(Slam());
		}
		//Camera
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(Camera.main.transform.position.x, camOffset, Camera.main.transform.position.z), lerpInfluence * Time.deltaTime);
	}
	
	public virtual void OnTriggerStay2D (Collider2D other) {
		// Stay rather than Enter, so overlapping checkboxes are checked on every physics step
		// while boosting.
		if(boosting == true && other.tag == "CheckBox")
			CheckHit(other.gameObject);	
	}

	public virtual void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.transform.tag == "Bouncer")
			GetComponent<Rigidbody2D>().AddForce(new Vector2(0, boost));
		else if(coll.gameObject.transform.tag == "Finish"){
			confetti.active = true;
			StartCoroutine(controller.GetComponent<Controller>().Win());
			GetComponent<Rigidbody2D>().AddForce(new Vector2(0, boost));
		}
	}
	
	public virtual IEnumerator Slam () {
		boosting = true;
		// A static body ignores gravity and forces, so only the manual position change below moves
		// the ball.
		GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
		while(hitSomething == false) {
			transform.position = new Vector3(transform.position.x, transform.position.y - (speedDown * Time.deltaTime) , transform.position.z);
			yield return null;
	    }
		// Clearing hitSomething here lets the next Slam loop run again.
		if(hitAgain == true) { 
			hitSomething = false;
			hitAgain = false;
		}
	}
	
	public virtual void CheckHit (GameObject checkBox) {
		if(checkBox.GetComponent<CheckBox>().smashable == true){
			smashesBlocks += 1;
			hasSmashed = true;
			checkBox.GetComponent<CheckBox>().smashable = false;
			
			// The checkbox and the camera target both drop 0.75, so the view follows each smash by
			// the same step.
			checkBox.transform.position = new Vector3(checkBox.transform.position.x, checkBox.transform.position.y - 0.75f, checkBox.transform.position.z);
        	camOffset -= 0.75f;

			GameObject instance = Instantiate(smashLine, null);
            instance.transform.position = checkBox.transform.position;
            // x is forced to 0, so the line spawns at the checkbox's height but horizontally at
            // world zero.
            instance.transform.position = new Vector3(0, instance.transform.position.y, instance.transform.position.z);
			Destroy(checkBox.GetComponent<CheckBox>().whichLine.transform.parent.gameObject);
			
			// The bar's width is the fraction smashed, e.g. 3 of 12 pieces gives 0.25.
			progressBar.transform.localScale = new Vector3(smashesBlocks / controller.GetComponent<Controller>().totalPieces ,- 0.4f, 0);
		}
        else {
			hitSomething = true;
			// Reaching a non-smashable box after at least one smash ends the slam normally; with
			// no smash the level is lost.
			if(hasSmashed == true) {
				GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
				hasSmashed = false;
				boosting = false;
				controller.GetComponent<Controller>().ready = true;
				hitAgain = true;
			}
            else {
                boosting = false;
                StartCoroutine(controller.GetComponent<Controller>().Lose());
            }
		}
	}
	
	public virtual void Main () {
	}
}
