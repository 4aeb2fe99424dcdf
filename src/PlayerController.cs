/*
 * Drives an endless runner in which two character transforms, krishna and balaram, have their x
 * positions steered separately while this object moves forward. Two track pieces leapfrog each
 * other on trigger entry, and each time one is moved ahead its obstacles, coins and animals are
 * drawn at random from shared pools and placed at its spawn waypoints. Update reads keys and power
 * buttons, sets speed and the ghost flag, then PlayerMovements eases each character toward a lane
 * or, inside a way section, along a waypoint chain. Score grows per frame and the best is kept in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {
	public GameObject[] tracks;

	public GameObject[] Obstacles;
	public GameObject[] animals;
	/// <summary>
	/// instance1 to instance4 hold the pool objects currently placed on track 1, track 2 and their
	/// animal waypoints; each must be at least as long as its matching waypoint array, and a slot's
	/// old object is deactivated before the slot is refilled.
	/// </summary>
	public GameObject[] instance1;
	public GameObject[] instance2;
	public GameObject[] instance3;
	public GameObject[] instance4;
	public Transform[] kway;
	public Transform[] bway;
	public Transform[] kway2;
	public Transform[] bway2;
	public Transform[] SpawnWayPoints;
	public Transform[] SpawnWayPoints2;
	public Transform[] animalsWaypoints1;
	public Transform[] animalsWaypoints2;

	public IndividualScript[] players;
	public Image[] powerImages;
	public PoitionScript[] powers;
	public int speed;
	/// <summary>
	/// kindex walks kway or kway2 upward from 0 while bindex walks bway or bway2 downward from 23;
	/// both are reset on entering a way section and on Retry.
	/// </summary>
	public int kindex;
	public int bindex;
	public int indexspeed;
	public int realSpeed;
	public Transform PlayerPos,krishna,balaram;
	public bool dead;

	int i;
	int rand;
	
	[HideInInspector]
	public float btargetPos;
	[HideInInspector]
	public float ktargetPos;
	
	/// <summary>
	/// True between a way section's enter and exit triggers; while either is set, lane targets have
	/// no effect and boost does not apply.
	/// </summary>
	private bool WayEnterTrack1;
	private bool WayEnterTrack2;
	
	public int coin;
	public float ScoreTimeRate;
    public Text CoinText;
	public Text scoretext;
	/// <summary>
	/// Time.time after which the score label is next refreshed.
	/// </summary>
	private float ScoreNextTime;
	private float score;
	public float GhostpowerTimRate;
	public float BoostpowerTimRate;
	public GameObject blurEffect;
	
	/// <summary>
	/// Recomputed each frame in Update; true only while the ghost button is held and its bar still
	/// has fill.
	/// </summary>
	public bool ghost;
	public bool sound;
	public Text totalcoins;
	public bool move = true;
	
	public ChildEnable[] coinsenabled;
	
	// Use this for initialization
	void  Start () 
	{
		// Balaram's lanes are x 0.6 and 2, krishna's are -0.6 and -2; both start on the values
		// nearer zero.
		btargetPos = 0.6f;
		ktargetPos = -0.6f;
		Track1Initialize ();
	}
	
	void FixedUpdate (){
		// Motion stops while dead or move is false; per physics step the distance is speed times
		// fixedDeltaTime, so speed 10 at 0.02 s gives 0.2 units.
		if (!dead && move)
		transform.Translate (transform.forward * Time.fixedDeltaTime * speed);
	}

	// Update is called once per frame
	void  Update ()
	{

				// Read from PlayerPrefs every frame, so a coin total saved elsewhere shows up
				// without any notification.
				totalcoins.text = "Total Coins : "+PlayerPrefs.GetInt ("Coins",0);
				// A and D steer krishna through KL and KR; the left and right arrows call BR and
				// BL for balaram.
				if(Input.GetKeyDown(KeyCode.A)){
					KL();
				}
				if(Input.GetKeyDown(KeyCode.D)){
					KR();
				}
				if(Input.GetKeyDown(KeyCode.LeftArrow)){
					BR();
				}
				if(Input.GetKeyDown(KeyCode.RightArrow)){
					BL();
				}
			
		
		// Cleared every frame, so ghost lasts only while the code below sets it again.
		ghost = false;
		
		if (!dead && move)
		{
		 	// Speed is reset each frame, so doubled speed ends as soon as the button is released
		 	// or the bar empties.
		 	speed = realSpeed;
			if (powers [1].Pressed && !WayEnterTrack1 && !WayEnterTrack2)
			{
				// The bar loses 1/BoostpowerTimRate per second: with BoostpowerTimRate 5, a full
				// bar (fillAmount 1) lasts 5 seconds of holding, and nothing here refills it.
				powerImages [1].fillAmount -= 1 / BoostpowerTimRate * Time.deltaTime;
				if (powerImages [1].fillAmount > 0)
				{
					speed = 2 * realSpeed;
					blurEffect.SetActive (true);
				}
				else {
					blurEffect.SetActive (false);
					
				}
			}
			if (powers [0].Pressed)
			{
				// Fill is tested before it is drained, so the frame that empties the bar still
				// counts as ghost.
				if (powerImages [0].fillAmount > 0)
					ghost = true;
				powerImages [0].fillAmount -= 1 / GhostpowerTimRate * Time.deltaTime;
			}

			PlayerMovements ();
		}
		
			// Checked every frame, even while dead; the float score is truncated to an int when
			// stored.
			if(score > PlayerPrefs.GetInt("score",0)){
				PlayerPrefs.SetInt("score",(int)score);
			}
		
	}

	//Controlling Player Movements..
	void  PlayerMovements (){
		
		// Score counts frames, not distance; only the label is throttled to ScoreTimeRate.
		score ++;
		if (ScoreNextTime < Time.time) {
				scoretext.text = "Score :" + ((int)score).ToString ();
				ScoreNextTime = Time.time + ScoreTimeRate;
				
		}
	  
	//handling way1and2 movements.....
			
		if (WayEnterTrack1) {
			if (kindex<kway.Length-1) {
				// Only x is eased toward the waypoint; z is not changed here, and the waypoint
				// counts as reached once the character is within 1 unit of it in z.
				krishna.position = new Vector3 (Mathf.Lerp (krishna.position.x,kway[kindex].position.x,Time.smoothDeltaTime*indexspeed), krishna.position.y, krishna.position.z);
				if (Mathf.Abs (krishna.position.z - kway[kindex].position.z) < 1.0f) {
					kindex ++;
				}
			}
			// Balaram's chain is walked in reverse from bindex 23 and stops once bindex drops
			// below 0.
			if (bindex >= 0) {
				balaram.position = new Vector3 (Mathf.Lerp (balaram.position.x,bway[bindex].position.x,Time.smoothDeltaTime*indexspeed), balaram.position.y, balaram.position.z);
				if (Mathf.Abs (balaram.position.z - bway[bindex].position.z) < 1.0f) {
					bindex --;
				}
			}
			
		} else if (WayEnterTrack2) {
			if (kindex<kway2.Length-1) {
				krishna.position = new Vector3 (Mathf.Lerp (krishna.position.x,kway2[kindex].position.x,Time.smoothDeltaTime*indexspeed), krishna.position.y, krishna.position.z);
				if (Mathf.Abs (krishna.position.z - kway2[kindex].position.z) < 1.0f) {
					kindex ++;
				}
			}
			if (bindex >= 0) {
				balaram.position = new Vector3 (Mathf.Lerp (balaram.position.x,bway2[bindex].position.x,Time.smoothDeltaTime*indexspeed), balaram.position.y, balaram.position.z);
				if (Mathf.Abs (balaram.position.z - bway2[bindex].position.z) < 1.0f) {
					bindex --;
				}
			}
			
		} else {
			// Each frame x closes a fraction Time.deltaTime*speed of the gap: with speed 10 and
			// deltaTime 0.02, balaram at 0.6 heading for 2 moves 0.28, to 0.88.
			balaram.position = new Vector3 (Mathf.Lerp (balaram.transform.position.x, btargetPos, Time.deltaTime * speed), balaram.transform.position.y, balaram.transform.position.z);
			krishna.position = new Vector3 (Mathf.Lerp (krishna.transform.position.x, ktargetPos, Time.deltaTime * speed), krishna.transform.position.y, krishna.transform.position.z);

		}
	}
	
	//retry function for retry btn
	public void Retry ()
	{
		foreach(ChildEnable child in coinsenabled){
			child.CoinSet();
		}
		// Only obstacles from index 102 on get their Idle clip replayed; each must carry an
		// Animation component.
		for(i=102;i<Obstacles.Length;i++){
			Obstacles[i].GetComponent<Animation>().Play("Idle");
		}
		// The player returns to PlayerPos only when the stored "onoff" value is anything other
		// than "on".
		if(PlayerPrefs.GetString("onoff","on") != "on")
			transform.position = PlayerPos.position;
		
				dead = false;
				WayEnterTrack1 = false;
				WayEnterTrack2 = false;

				bindex = 23;
				kindex = 0;
				btargetPos = 0.6f;
				ktargetPos = -0.6f;
				
		// Track 1 is refilled first, so objects it frees can then be drawn for track 2.
		Track1Initialize ();
		Track2Initialize ();
				
		coin = 0;
		score = 0;
		CoinText.text = "Coin :" + coin.ToString ();
		players [0].menu.count = 1;
	}
	
	
	//btn input methods
	//cam1 functions..
	public void BL(){
		// Both help texts being a single space means no prompt is shown and the move is free;
		// otherwise only the prompted direction is accepted, which also restores Time.timeScale to
		// 1 and clears the prompt.
		if (players [0].help.text == " " && players [1].help.text == " ") {
			btargetPos =  2f;
		} else if (players [0].help.text == "Right") {
			btargetPos =  2f;
			Time.timeScale = 1;
			players [0].help.text = " ";
		}
	}
	
	public void BR(){
		if (players [0].help.text == " " && players [1].help.text == " ") {
			btargetPos =  0.6f;
		} else if (players [0].help.text == "Left") {
			btargetPos =  0.6f;
			Time.timeScale = 1;
			players [0].help.text = " ";
		}
	}
	
	//cam2 functions
	public void KL(){
		// Same prompt rule as BL, checked against players[1]'s help text.
		if (players [0].help.text == " " && players [1].help.text == " ") {
			ktargetPos =  -2f;
		} else if (players [1].help.text == "Left") {
			ktargetPos =  -2f;
			Time.timeScale = 1;
			players [1].help.text = " ";
		}
	}
	
	public void KR(){
		if (players [0].help.text == " " && players [1].help.text == " ") {
			ktargetPos =  -0.6f;
		} else if (players [1].help.text == "Right") {
			ktargetPos =  -0.6f;
			Time.timeScale = 1;
			players [1].help.text = " ";
		}
	}
	
//------------------------------------------------------------------------------------------

// WAy Track Initialization methods..
	public void Track1Initialize(){
		// Each spawn waypoint gets one pool object; its x is kept from wherever the object was,
		// while z comes from the waypoint.
		for (i=0; i<SpawnWayPoints.Length; i++) {
			if (instance1 [i] != null)
				instance1 [i].SetActive (false);
			// pickInactiveObstacle may reroll and leaves its final choice in the rand field, so
			// rand must be read after the call.
			rand = Random.Range (0, Obstacles.Length);
			pickInactiveObstacle (rand);
			instance1 [i] = Obstacles [rand];
			
			// Coins sit at y 0.5 and Trolls at y 0; other obstacles take the waypoint's own y.
			if (instance1 [i].CompareTag ("Coin")) {
				instance1 [i].transform.position = new Vector3 (instance1 [i].transform.position.x, 0.5f, SpawnWayPoints [i].position.z);
			} else if (instance1[i].CompareTag ("Troll")) {
				instance1 [i].transform.position = new Vector3 (instance1 [i].transform.position.x, 0.0f, SpawnWayPoints [i].position.z);
			} else {
				instance1 [i].transform.position = new Vector3 (instance1 [i].transform.position.x, SpawnWayPoints [i].transform.position.y, SpawnWayPoints [i].position.z);
			}
		
		
			// A "sides" obstacle is activated only on waypoints below y 5; on higher ones it is
			// moved but stays inactive and free for later picks.
			if (Obstacles[rand].CompareTag("sides")) {
				if(SpawnWayPoints[i].position.y < 5.0f){
					instance1 [i].SetActive (true);
				}
			}
			else{
				instance1 [i].SetActive (true);
			}
			// Waypoints above y 5 lift coins to 4.5 and Trolls to 3.8.
			if (SpawnWayPoints [i].position.y > 5) {
				if(instance1 [i].CompareTag("Coin")){
					instance1 [i].transform.position = new Vector3 (instance1 [i].transform.position.x, 4.5f, SpawnWayPoints [i].position.z);
				}
				if(instance1 [i].CompareTag("Troll")){
					instance1 [i].transform.position = new Vector3 (instance1 [i].transform.position.x, 3.8f, SpawnWayPoints [i].position.z);
				}
			}
		}
		
		// Animals take the whole waypoint position, including x, unlike obstacles.
		for (i=0; i<animalsWaypoints1.Length; i++) {
			if (instance3 [i] != null)
				instance3 [i].SetActive (false);
			rand = Random.Range (0, animals.Length);
			pickInactiveAnimal (rand);
			instance3 [i] = animals [rand];
			
			instance3 [i].transform.position = animalsWaypoints1[i].transform.position;
			instance3 [i].SetActive (true);
			}	
	}
	
	/// <summary>
	/// Mirrors Track1Initialize for track 2's waypoints, filling instance2 and instance4.
	/// </summary>
	public void Track2Initialize ()
	{
		for (i=0; i<SpawnWayPoints2.Length; i++) {
			if (instance2 [i] != null)
				instance2 [i].SetActive (false);
			rand = Random.Range (0, Obstacles.Length);
			pickInactiveObstacle (rand);
			instance2 [i] = Obstacles [rand];
			
			if (instance2 [i].CompareTag ("Coin")) {
				instance2 [i].transform.position = new Vector3 (instance2 [i].transform.position.x, 0.5f, SpawnWayPoints2 [i].position.z);
			} else if (instance2 [i].CompareTag ("Troll")) {
				instance2 [i].transform.position = new Vector3 (instance2 [i].transform.position.x, 0.0f, SpawnWayPoints2 [i].position.z);
			} else {
				instance2 [i].transform.position = new Vector3 (instance2 [i].transform.position.x, SpawnWayPoints2 [i].transform.position.y, SpawnWayPoints2 [i].position.z);
			}

			if (Obstacles[rand].CompareTag("sides")) {
				if(SpawnWayPoints2[i].position.y < 5.0f){
					instance2 [i].SetActive (true);
				}
			}
			else{
				instance2 [i].SetActive (true);
			}

			if (SpawnWayPoints2 [i].position.y > 5) {
				if(instance2 [i].CompareTag("Coin")){
					instance2 [i].transform.position = new Vector3 (instance2 [i].transform.position.x, 4.5f, SpawnWayPoints2 [i].position.z);
				}
				if(instance2[i].CompareTag("Troll")){
					instance2 [i].transform.position = new Vector3 (instance2 [i].transform.position.x, 3.8f, SpawnWayPoints2 [i].position.z);
				}
			}
		}
		for (i=0; i<animalsWaypoints2.Length; i++) {
			if (instance4 [i] != null)
				instance4 [i].SetActive (false);
			rand = Random.Range (0, animals.Length);
			pickInactiveAnimal (rand);
			instance4 [i] = animals [rand];
			
			instance4 [i].transform.position = animalsWaypoints2[i].transform.position;
			instance4 [i].SetActive (true);
		}
	}

	/// <summary>
	/// Rerolls until an object with its own active flag off turns up, recursing once per reroll;
	/// the result is left in rand, not returned.
	/// </summary>
	void pickInactiveObstacle(int  random)
	{
		if (Obstacles [random].activeSelf == true) {
			rand = Random.Range (0, Obstacles.Length);
			pickInactiveObstacle (rand);
		}
	}
	
	/// <summary>
	/// Same reroll as pickInactiveObstacle, over the animals pool.
	/// </summary>
	void pickInactiveAnimal(int random)
	{
		if (animals[random].activeSelf == true) {
			rand = Random.Range(0,animals.Length);
			pickInactiveAnimal(rand);
		}
	}
	
	//Collider triggers for tracks
	void OnTriggerEnter (Collider other)
	{
		//first track connection 
		if (other.CompareTag ("Track1")) {
			// Track 1's trigger moves track 2 to 1030 units beyond track 1 in z and refills it;
			// the Track2 trigger does the reverse, so the pieces leapfrog.
			tracks [1].transform.position = new Vector3 (tracks [0].transform.position.x, tracks [0].transform.position.y, tracks [0].transform.position.z + 1030);
			Track2Initialize ();
			foreach(ChildEnable child in coinsenabled){
				child.CoinSet();
			}
		}
		//second track connection
		if (other.CompareTag ("Track2")) {
			tracks [0].transform.position = new Vector3 (tracks [1].transform.position.x, tracks [1].transform.position.y, tracks [1].transform.position.z + 1030);
			Track1Initialize ();
			foreach(ChildEnable child in coinsenabled){
				child.CoinSet();
			}
		}
		
		//track1 way connections
		if (other.CompareTag ("Track1WayEnter")) {
			// Entering restarts both waypoint chains; entry and exit both set lane targets back to
			// 0.6 and -0.6, the lanes the characters return to afterwards.
			WayEnterTrack1 = true;
			bindex = 23;
			kindex = 0;
			btargetPos = 0.6f;
			ktargetPos = -0.6f;
		}
		if (other.CompareTag ("Track1WayExit")) {
			WayEnterTrack1 = false;
			btargetPos = 0.6f;
			ktargetPos = -0.6f;
		}
		
		//tracks2 way connections
		if (other.CompareTag ("Track2WayEnter")) {
			WayEnterTrack2 = true;
			bindex = 23;
			kindex = 0;
			btargetPos = 0.6f;
			ktargetPos = -0.6f;
		}
		if (other.CompareTag ("Track2WayExit")) {
			WayEnterTrack2 = false;
			btargetPos = 0.6f;
			ktargetPos = -0.6f;
		}
	}
}
