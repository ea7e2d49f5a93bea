using UnityEngine;
using System.Collections;
using Boo.Lang;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class Controller : MonoBehaviour {

	public GameObject player;
	public GameObject[] playerPieces;
	public float startPos;
	public float playerStartPos;
	public bool playing = true;
	public float endPos;
	public float fudge;
	public float lerpInfluence;
	public float[] lane;
	public int myLane = 4;
	public float pushDistance;
	public int controls;
	public GameObject levelMaster;
	public float startSpeed;
	public float speed;
	public float boostSpeed;
	public float damageSpeed;
	public float boostDecrease;
	public int level = 1;
	public Vector2[] levelDifficulty;
	public int[] numberofAI;
	public GameObject[] veryEasyChunks;
	public GameObject[] easyChunks;
	public GameObject[] mediumChunks;
	public GameObject[] hardChunks;
	public float[] AISpeedSet;
	public GameObject spawner;
	public GameObject startLane;
	public GameObject finishLane;
	public bool started;
	public GameObject logo;
	public Text position;
	public bool finished;
	public GameObject whiteFlash;
	public GameObject confetti;
	public GameObject intro;
	public float levelDistance;
	public GameObject levelBar;
	public GameObject endPosObject;
	public bool canRestart;
	public Text[] levelBall;
	public GameObject[] AIPlayers;
	public GameObject AIPlayerPrefab;
	public GameObject AISpawner;
	public int loadLevel;
	
	public int playerPosition;
	public int remainingPlayers;
	public bool gameOver;
	public GameObject resultsUI;
	public Text resultsProgress;
	public int floorToUse;
	public GameObject[] resultsCell;
	public string[] usernames;
	public GameObject bank;
	public Text bankText;
	public int totalMoney;
	public string playerName;
	public InputField InputField;
	public GameObject tutorial;
	public Color playerStripColour;
	public bool ready = true; //The smash version's ball can slam.
	public int totalPieces; //Pieces to smash in the smash version.
	
	public virtual void Awake () {
		
		// The "previoussave" key marks that defaults were written once, so a returning player's
		// level, money and name are never reset.
		if(!PlayerPrefs.HasKey("previoussave"))
		{
			print("No save found - creating defaults");
			PlayerPrefs.SetInt("level", 1);
			PlayerPrefs.SetInt("floorToUse", 0);
			PlayerPrefs.SetInt("totalMoney", 0);
			PlayerPrefs.SetString("playerName", string.Empty); //Creates empty string in player play for player name;
			PlayerPrefs.SetString("previoussave","Save Exists");
			PlayerPrefs.Save();
		}
		playerName = PlayerPrefs.GetString("playerName");
		level = PlayerPrefs.GetInt("level");
		floorToUse = PlayerPrefs.GetInt("floorToUse");
		totalMoney = PlayerPrefs.GetInt("totalMoney");
		InputField.text = playerName;
		if(playerName == string.Empty)
		InputField.placeholder.GetComponent<Text>().text = "Enter name...";
		else
		InputField.placeholder.GetComponent<Text>().text = string.Empty;
		
		bankText.text = "$"+totalMoney;
		
		
		
	}//End Awake
	
	public virtual void Start () {
		
		
	
		loadLevel = level;
		// Levels beyond the configured table replay the last row, so the level number can keep
		// growing while difficulty stays capped.
		if(loadLevel>levelDifficulty.Length-1)
			loadLevel = levelDifficulty.Length-1;
		GameObject start = Instantiate(startLane, levelMaster.transform, false);
		start.transform.position = spawner.transform.position;
		start.transform.GetChild(0).GetComponent<TextMeshPro>().text = "LEVEL "+level;
		levelBall[0].text = level.ToString();
		levelBall[1].text = (level + 1).ToString();
		// Leaves a 15-unit gap after the start lane before the first chunk.
		spawner.transform.position = new Vector3(spawner.transform.position.x,spawner.transform.position.y,spawner.transform.position.z+15);
		
		// Row x of levelDifficulty is the chunk count; row y picks the pool: -1 very easy, 0 easy,
		// 1 medium, 2 hard. Any other y builds no chunks.
		for(int x = 0;x<levelDifficulty[loadLevel].x;x++)
		{

			if(levelDifficulty[loadLevel].y==-1)
			{
				GameObject veryEasy = Instantiate(veryEasyChunks[Random.Range(0,veryEasyChunks.Length)], levelMaster.transform, false);
				veryEasy.transform.position = new Vector3(veryEasy.transform.position.x,veryEasy.transform.position.y, spawner.transform.position.z);
				// Each chunk starts at the spawner and the spawner moves to two units past that
				// chunk's last piece, so chunks of any length butt together.
				spawner.transform.position = new Vector3(spawner.transform.position.x,spawner.transform.position.y, veryEasy.GetComponent<Chunk>().lastPiece.transform.position.z+2);
			}
			else if(levelDifficulty[loadLevel].y==0)
			{
				GameObject easy = Instantiate(easyChunks[Random.Range(0,easyChunks.Length)], levelMaster.transform, false);
				easy.transform.position = new Vector3(easy.transform.position.x,easy.transform.position.y, spawner.transform.position.z);
				spawner.transform.position = new Vector3(spawner.transform.position.x,spawner.transform.position.y, easy.GetComponent<Chunk>().lastPiece.transform.position.z+2);
			}
			
			else if(levelDifficulty[loadLevel].y==1)
			{
				GameObject medium = Instantiate(mediumChunks[Random.Range(0,mediumChunks.Length)], levelMaster.transform, false);
				medium.transform.position = new Vector3(medium.transform.position.x,medium.transform.position.y, spawner.transform.position.z);
				spawner.transform.position = new Vector3(spawner.transform.position.x,spawner.transform.position.y, medium.GetComponent<Chunk>().lastPiece.transform.position.z+2);
			}
			else if(levelDifficulty[loadLevel].y==2)
			{
				GameObject hard = Instantiate(hardChunks[Random.Range(0,hardChunks.Length)], levelMaster.transform, false);
				hard.transform.position = new Vector3(hard.transform.position.x,hard.transform.position.y, spawner.transform.position.z);
				spawner.transform.position = new Vector3(spawner.transform.position.x,spawner.transform.position.y, hard.GetComponent<Chunk>().lastPiece.transform.position.z+2);
			}
		}//End For loop
		// Ten-unit gap before the finish lane.
		spawner.transform.position = new Vector3(spawner.transform.position.x,spawner.transform.position.y,spawner.transform.position.z+10);
		GameObject finish = Instantiate(finishLane, levelMaster.transform, false);
		finish.transform.position = spawner.transform.position;
		endPosObject = finish;
		// Total track length used for the progress bar and the final progress percentage.
		levelDistance = finish.transform.position.z - start.transform.position.z;
		for(int x = 0; x<numberofAI[loadLevel]; x++)
		{
			// AI racers are spread evenly along the track; with 3 AI on a 260-unit track each sits
			// 20 units (260/13) further than the last.
			AISpawner.transform.position = new Vector3(AISpawner.transform.position.x,AISpawner.transform.position.y,AISpawner.transform.position.z+levelDistance/(numberofAI[loadLevel]+10));
			
			GameObject AItoCreate = Instantiate(AIPlayerPrefab, null, false);
			// AIPlayers must already be sized to at least numberofAI for this level; the array is
			// filled, not grown.
			AIPlayers[x] = AItoCreate.transform.GetChild(0).gameObject;
			AItoCreate.transform.position = AISpawner.transform.position;
			// Random.Range with ints excludes the upper bound, so lanes run from -3 to 3.
			AItoCreate.transform.GetChild(0).gameObject.GetComponent<Player>().lane = Random.Range(-3,4);
			AItoCreate.transform.GetChild(0).gameObject.GetComponent<Player>().AINumber = x+1;
			
			//Give them a random lane position
			
			
		}
		// Racers counted include the player, so placing starts at last.
		remainingPlayers = numberofAI[loadLevel]+1;
	}//End Start
	
	public virtual void Update () {
		if(!finished)
		GetPosition();
		if(started && !finished)
		{
			// Progress fraction from how far the finish object's z sits from the track length; the
			// bar is scaled on x by it.
			float progress = (levelDistance-endPosObject.transform.position.z)/levelDistance;
			levelBar.transform.localScale =  new Vector3(progress,levelBar.transform.localScale.y,levelBar.transform.localScale.z);
		}
		
		// Boosted speed decays, slowed speed recovers, both at boostDecrease per second, until
		// started speed is reached again; overshooting past startSpeed is pulled back next frame.
		if(speed > startSpeed && started == true)
		{
			speed-=(boostDecrease*Time.deltaTime);
		}//End if
		
		else if(speed>0 && speed<startSpeed && started == true)
		{
			speed+=(boostDecrease*Time.deltaTime);
		}//End if
		
		else if(started == true) //not boosted or hit a bomb - set speed.
		{
			speed = startSpeed;
		}//End if
		
		// Once canRestart is set, holding a touch reloads the scene.
		if(Input.GetMouseButton(0))
		{
			if(canRestart == true)
			Application.LoadLevel(Application.loadedLevel);
		}
	
		
		if(Input.GetMouseButtonDown(0)) 
		{
			if(started == false && finished == false)
			{
				// Only taps in the lower part of the screen start the race, leaving the top free
				// for the name field.
				if(Input.mousePosition.y < Screen.height / 2.25f)
				{
					if(!gameOver)
					StartCoroutine(StartGame()); //Start the game.
				}//End if
			}//End if
		}//End if
		
		
		if(Input.GetMouseButtonDown(0)) //They're just starting/dragging.
		{
			if(finished == false) //Races not finishing yet
			{
				startPos = Input.mousePosition.x; // Get the horizontal position of their finger on the screen.
				playerStartPos = player.transform.position.x; //Get the player's current hor position - reset for new movements.
			}//End if
		}//End if
		
		
		else if(Input.GetMouseButton(0)) //They've already tapped - they're MOVING now
		{
			if(finished == false) //Race isn't over
			{
				if(playing == true) //They're not over
				{
					endPos = Input.mousePosition.x; // Where have they moved their finger to? - Get new position.
					var delta = startPos - endPos; //  How far from their last finger position are they now?
					
					if(controls == 0) //Buttons controls - 8, 60 width, different fudge
					{
						// Dragging right moves one lane at a time; resetting startPos and
						// playerStartPos means a long drag needs fresh distance for each further
						// lane.
						if(playerStartPos - (delta*fudge) > pushDistance && myLane<7) //If they've dragged far enough to move one cell... 7 is max they can move to
						{
							StartCoroutine(MoveRight()); //Start the coroutine that moves them one cell to the right.
							startPos = Input.mousePosition.x; //Reset their finger position - so that they don't skip more than one cell.
							playerStartPos = 0; //Reset
						}//End if
						else if(playerStartPos - (delta*fudge) < -pushDistance && myLane>1) //If they've dragged far enough to move one cell... 1 is min they can move to
						{
							StartCoroutine(MoveLeft()); //Start the coroutine that moves them one cell to the left.
							startPos = Input.mousePosition.x; //Reset their finger position - so that they don't skip more than one cell.
							playerStartPos = 0; //Reset
						}//End if
					}//End if
					else //No buttons (7 width, lerp)
					{
						print(playerStartPos - (delta*fudge));
						// Free movement: the target x is clamped to lane[1] on the left and
						// lane[7] on the right, so lane needs at least eight entries.
						if(playerStartPos - (delta*fudge) < 0)
						player.transform.position = Vector3.Lerp(player.transform.position, new Vector3(Mathf.Clamp(playerStartPos - (delta*fudge), lane[1],100000), player.transform.position.y,player.transform.position.z),  lerpInfluence * Time.deltaTime);
						else if(playerStartPos - (delta*fudge) >= 0)
						player.transform.position = Vector3.Lerp(player.transform.position, new Vector3(Mathf.Clamp(playerStartPos - (delta*fudge), -100000, lane[7]), player.transform.position.y,player.transform.position.z),  lerpInfluence * Time.deltaTime);

					}//End else					
				}//End if
				else
				{
					// While not playing the drag origin keeps following the finger, so resuming
					// does not cause a jump.
					startPos = Input.mousePosition.x; // Get the horizontal position of their finger on the screen.
					playerStartPos = player.transform.position.x; //Get the player's current hor position - reset for new movements.
				}
			}//End if
		}//End else if
		
		
		
	}//End Update

	/// <summary>
	/// Placing starts at last and drops one for each AI the player is ahead of on z; only 1 to 7
	/// have labels, so more racers leave the old text.
	/// </summary>
	public virtual void GetPosition() {
		playerPosition = remainingPlayers;
		for(int x = 0; x<numberofAI[loadLevel]; x++)
		{
			if(player.transform.position.z > AIPlayers[x].transform.position.z)
			playerPosition = playerPosition - 1;
		}//End for
		
		if(playerPosition == 1)
		position.text = "1st";
		else if (playerPosition == 2)
		position.text = "2nd";
		else if (playerPosition == 3)
		position.text = "3rd";
		else if (playerPosition == 4)
		position.text = "4th";
		else if (playerPosition == 5)
		position.text = "5th";
		else if (playerPosition == 6)
		position.text = "6th";
		else if (playerPosition == 7)
		position.text = "7th";
	}

	
	public virtual IEnumerator MoveRight() {
		
		
		myLane = myLane + 1; //Which lane index are they going to.
		// Lerp never fully reaches the target, so the loop exits once x is within 0.001 of the
		// lane; small lerpInfluence makes this slow.
		while(player.transform.position.x < lane[myLane] - 0.001f) //While their position is less than the position of the lane they want to be in.
		{
			
			player.transform.position = Vector3.Lerp(player.transform.position, new Vector3(lane[myLane], player.transform.position.y,player.transform.position.z), lerpInfluence*Time.deltaTime); //Lerp the distance
			
			yield return null;
		}//End while
	}//End Function
		
	public virtual IEnumerator MoveLeft() {
			
			myLane = myLane - 1; //Which lane index are they going to.
			while(player.transform.position.x > lane[myLane] + 0.001f) //While their position is greater than the position of the lane they want to be in.
			{
				
				player.transform.position = Vector3.Lerp(player.transform.position,new Vector3(lane[myLane], player.transform.position.y,player.transform.position.z), lerpInfluence*Time.deltaTime); //Lerp the distance
				
				yield return null;
			}//End while
	}//End Function
	
	public virtual void OnTriggerEnter2D(Collider2D other)
	{	
	

	
}//End OnTriggerEnter2D
	
	public virtual void OnCollisionEnter2D(Collision2D coll) {
	

	
}//End OnCollisionEnter2D
	
	/// <summary>
	/// Stacks still-active AI one unit apart on z in reverse order, stops them, then bursts the
	/// hidden player into random pieces before showing results.
	/// </summary>
	public virtual IEnumerator Win() {
		int distanceFromTop = 0;
		for(int x = numberofAI[loadLevel]; x> 0; x--)
		{
			if(AIPlayers[x-1].gameObject.active)
			{
				AIPlayers[x-1].transform.position = new Vector3(AIPlayers[x-1].transform.position.x,AIPlayers[x-1].transform.position.y, AIPlayers[x-1].transform.position.z+distanceFromTop);
				distanceFromTop+=1;
				AIPlayers[x-1].GetComponent<Player>().speed = 0;
			}
			
		}
		player.GetComponent<Renderer>().enabled = false;
		whiteFlash.SetActive(true);
		confetti.SetActive(true);
		float endPoint = player.transform.position.z + 100;
		
		while(player.transform.position.z < endPoint - 1)
		{
			player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, Mathf.Lerp(player.transform.position.z, endPoint, 2f*Time.deltaTime));
			// The lerp creeps toward endPoint and stalls a hair short of it, so the loop stops one
			// unit short; each of its many passes waits 0.1 to 0.5 seconds.
			yield return new WaitForSeconds(Random.Range(0.1f,Random.Range(0.25f,0.5f)));
			GameObject copy = Instantiate(playerPieces[Random.Range(0,playerPieces.Length)], player.gameObject.transform, false);
			Vector3 rescale;
			// Pieces are children of the player, so dividing by the player's scale keeps their
			// world size as in the prefab.
			rescale.x = copy.transform.localScale.x/player.transform.localScale.x;
			rescale.y = copy.transform.localScale.y/player.transform.localScale.y;
			rescale.z = copy.transform.localScale.z/player.transform.localScale.z;
			copy.transform.localScale = rescale;
			copy.transform.position = new Vector3(copy.transform.position.x+Random.Range(-2f,2f), copy.transform.position.y+Random.Range(0.5f,5f), copy.transform.position.z+Random.Range(-1f,1f));
			// Random non-normalized quaternion components give an arbitrary tumble.
			copy.transform.rotation = new Quaternion(Random.Range(0.25f,0.75f),Random.Range(0.25f,0.75f),Random.Range(0.25f,0.75f),Random.Range(0.25f,0.75f));
			
			
			
		}//End while
		
		for(int x = 1; x < 250; x++)
		{
			// The waits shrink as x grows, so the burst speeds up.
			yield return new WaitForSeconds(Random.Range(0.1f/x,0.25f/x));
			GameObject copy = Instantiate(playerPieces[Random.Range(0,playerPieces.Length)], player.gameObject.transform, false);
			Vector3 rescale;
			rescale.x = copy.transform.localScale.x/player.transform.localScale.x;
			rescale.y = copy.transform.localScale.y/player.transform.localScale.y;
			rescale.z = copy.transform.localScale.z/player.transform.localScale.z;
			copy.transform.localScale = rescale;
			copy.transform.position = new Vector3(copy.transform.position.x+Random.Range(-2f,2f), copy.transform.position.y+Random.Range(0.5f,5f), copy.transform.position.z+Random.Range(-1f,1f));
			copy.transform.rotation = new Quaternion(Random.Range(0.25f,0.75f),Random.Range(0.25f,0.75f),Random.Range(0.25f,0.75f),Random.Range(0.25f,0.75f));
		}//End for loop
	
		StartCoroutine(GameOver());
	}//End Function
	
	public virtual IEnumerator StartGame() {
		
		
		
		tutorial.SetActive(true);
		// An empty name plays as "Guest" without overwriting the saved name.
		if(InputField.textComponent.text == string.Empty)
		playerName = "Guest";
		else
		{
			playerName = InputField.textComponent.text;
			PlayerPrefs.SetString("playerName", playerName);
			PlayerPrefs.Save();
		}
		
		intro.SetActive(true); //Camera fly in intro, looks cool.
		logo.SetActive(false);
		bank.SetActive(false);
		// Waits for the intro to finish before AI countdowns begin.
		yield return new WaitForSeconds(2.2f); //Length of intro.
		for(int x = 0; x<numberofAI[loadLevel]; x++)
		{
			AIPlayers[x].GetComponent<Player>().SetCountdown();
			StartCoroutine(AIPlayers[x].GetComponent<Player>().CountDown()); //Countdown - 321 on their bodies before start.
		}//End for loop

		started = true; //They've started - all moving.
		// Resetting speed here keeps the first boost relative to startSpeed.
		speed = startSpeed; //Reset speed to normal for first boost to kick in.
		position.gameObject.SetActive(true);
		playerPosition = remainingPlayers;
		
		if(playerPosition == 1)
		position.text = "1st";
		else if (playerPosition == 2)
		position.text = "2nd";
		else if (playerPosition == 3)
		position.text = "3rd";
		else if (playerPosition == 4)
		position.text = "4th";
		else if (playerPosition == 5)
		position.text = "5th";
		else if (playerPosition == 6)
		position.text = "6th";
		else if (playerPosition == 7)
		position.text = "7th";
		tutorial.SetActive(false);
		
	}//End Function
	
	public virtual IEnumerator GameOver() {
		gameOver = true;
		started = false;
		speed = 0;
		yield return new WaitForSeconds(1);
		resultsUI.SetActive(true);
		
		// Same progress fraction as the bar, shown as a whole percentage.
		resultsProgress.text = ((levelDistance-endPosObject.transform.position.z)/levelDistance*100).ToString("F0")+"% PROGRESS";
		
	}//End Function
	
	// A slam that broke nothing ends the smash version's run.
	public virtual IEnumerator Lose() {
		playing = false;
		yield return StartCoroutine(GameOver());
	}//End Function
	
	public virtual void Restart() {
		Application.LoadLevel(Application.loadedLevel);
	}
	
}// End Class
