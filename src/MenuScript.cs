/*
 * Drives the menu and in-run UI. It switches the panels in canvasPages, lets the player choose one
 * of two character pairs and cycle or buy skin textures for each member, upgrades two powers with
 * coins, toggles sound, music and a tutorial flag, and handles pause, quit and a paid revive.
 * Persistent state lives in PlayerPrefs keys such as "Coins", "players", "playersBuyed", per-skin
 * flags like "krish1", and the power levels "Glevel" and "Blevel". Start loads these into the UI
 * and the PlayerController, and the button handlers write them back. When the network is
 * reachable, Start also fetches three promo images, link ids and names.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class MenuScript : MonoBehaviour {
    public GameObject[] canvasPages;

	public GameObject MainGame;
	public PlayerController player;
	SmoothFollow cam;
	public Transform[] campos;
    public GameObject[] additionalPlayers;
    public Material nightsky;
	//power men
	public Image[] powerImages;
	public Text[] powerlevelText;
	public Text[] CoinReqText;
	public GameObject[] BuyBut;
	public Text coinText;

	//Settings
	public GameObject[] cancel;
	/// <summary>
	/// Toggle flags holding 0 or 1. In SoundSet, note 0 turns sound and rain on, but music 0 stops
	/// the background music.
	/// </summary>
	int note,music;
    public Animator animeSet;
    bool slideset;
    public AudioSource bgaudio;
    public AudioSource rain;

	public Text Highscore;
	public Text textonoff;
	public Transform TutPlayerPos;
	public Transform TutTrack;
	public Text[] nametxt;

	//save me
	public GameObject SavemePage;
	/// <summary>
	/// Revive multiplier: a revive costs count * 50 coins, so the first costs 50 and the second
	/// 100.
	/// </summary>
	public int count = 1;
	public Text saveCoinText;
	public Text totalCoinText;
	/// <summary>
	/// Set true for 0.2 seconds after a paid revive, through stopColl.
	/// </summary>
	public bool stopCollision;

	/// <summary>
	/// Static pair selector. 0 drives krishtex, baltex and krishbalmat; 1 drives ramtex, laxtex and
	/// ramlaxmat. It also indexes mainmenuplayers.
	/// </summary>
	public static int index;

	public IndividualScript[] individualPlayer;
	public GameObject[] mainmenuplayers;
	public GameObject playerChange;
	public Material[] ramlaxmat;
	public Material[] krishbalmat;
	public Texture[] ramtex;
	public Texture[] laxtex;
	public Texture[] baltex;
	public Texture[] krishtex;
	public GameObject[] buys;
	/// <summary>
	/// Browsing positions in each member's texture array. They may point at skins that are not
	/// owned yet.
	/// </summary>
	public int ramindex=0;
	public int laxmanindex=0;
	public int krishnaindex=0;
	public int balaramindex=0;

	/// <summary>
	/// Last owned skin position for each member. PlayerSelectionBack restores the browsing
	/// positions to these.
	/// </summary>
	public int tramindex=0;
	public int tlaxmanindex=0;
	public int tkrishnaindex=0;
	public int tbalaramindex=0;

	/// <summary>
	/// Shared loop counter for Update and the buy methods. The coroutines take their own i
	/// parameter, which shadows it.
	/// </summary>
	int i;

	public Text totalcoinsinPlayersel;
	void Start () {

		// Allocated before the link downloads write into it. Slots stay null until a download
		// finishes, and _1, _2 and _3 use that to choose a fallback.
		urltxt = new string[3];
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			StartCoroutine (downloadImage ("http://promo.example/one.jpg",0));
			StartCoroutine (downloadImage ("http://promo.example/two.jpg",1));
			StartCoroutine (downloadImage ("http://promo.example/three.jpg",2));

			StartCoroutine (downloadLink ("http://promo.example/link1.txt",0));
			StartCoroutine (downloadLink ("http://promo.example/link2.txt",1));
			StartCoroutine (downloadLink ("http://promo.example/link3.txt",2));

			StartCoroutine (downloadName ("http://promo.example/name1.txt",0));
			StartCoroutine (downloadName ("http://promo.example/name2.txt",1));
			StartCoroutine (downloadName ("http://promo.example/name3.txt",2));

		}

		// Marks the first skin of every member as owned on each start, so position 0 never shows a
		// buy button.
		PlayerPrefs.SetInt ("krish1", 1);
		PlayerPrefs.SetInt ("balaram1", 1);
		PlayerPrefs.SetInt ("ram1", 1);
		PlayerPrefs.SetInt ("lax1", 1);


		// Restores the saved pair. "players" is only written after the pair purchase, or while
		// browsing once it is bought.
		index = PlayerPrefs.GetInt ("players", 0);

		individualPlayer [0].animationUpdate ();
		individualPlayer [1].animationUpdate ();
		mainmenuplayers [index].SetActive (true);

		ONOFFCheck ();
		note = PlayerPrefs.GetInt("note",0);
		music = PlayerPrefs.GetInt ("music", 0);
		SoundSet ();
		powerlevelText [0].text = "Level " + PlayerPrefs.GetInt ("Glevel", 1).ToString();
		powerlevelText [1].text = "Level " + PlayerPrefs.GetInt ("Blevel", 1).ToString();
		// cam must be set here, before PlayGame or MainMenu assign its target.
		cam = Camera.main.GetComponent<SmoothFollow>();
		InitializeShop (0, "Glevel");
		InitializeShop (1, "Blevel");
		coinText.text = PlayerPrefs.GetInt ("Coins", 0).ToString();
		Highscore.text = "High Score: " + PlayerPrefs.GetInt ("score", 0).ToString ();
	}

	/// <summary>
	/// Waits for the request, then writes the fetched text into the label for slot i. Each
	/// coroutine keeps its own slot, so the three downloads can finish in any order.
	/// </summary>
	IEnumerator downloadName(string url, int i){
		WWW www = new WWW(url);
		yield return www;
		if (www.text != null) {
			nametxt [i].text = www.text;
		}
	}

	string[] urltxt;
	IEnumerator downloadLink(string url, int i){
		WWW www = new WWW(url);
		yield return www;
		if (www.text != null) {
			urltxt [i] = www.text;
		}
	}

	public Image[] temp;
	/// <summary>
	/// Builds a sprite covering the whole downloaded texture, pivoted at its bottom-left corner.
	/// </summary>
	IEnumerator downloadImage(string url, int i){
		WWW www = new WWW(url);
		yield return www;
		if (www.texture != null) {
			temp [i].sprite = Sprite.Create (www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
		}
	}

	void Update() {

		
		// Every frame, all three buy buttons are hidden and then re-shown as needed. buys[0]
		// offers pair 1 while it is unbought, buys[1] offers the left member's browsed skin and
		// buys[2] the right member's. Example: index 0, krishnaindex 2 and "krish3" at 0 turn
		// buys[1] on.
		totalcoinsinPlayersel.text = "Total Coins : " + PlayerPrefs.GetInt ("Coins", 0).ToString ();
		buys [0].SetActive (false);
		buys [1].SetActive (false);
		buys [2].SetActive (false);

		if (PlayerPrefs.GetInt("playersBuyed",0) == 0 && index == 1) {
			buys [0].SetActive (true);
			}
		for (i = 0; i < krishtex.Length; i++) {
			if (PlayerPrefs.GetInt ("krish" + (i + 1).ToString (), 0) == 0 && krishnaindex == i && index == 0) {
				buys [1].SetActive (true);
			}
		}
		for (i = 0; i < baltex.Length; i++) {
			if (PlayerPrefs.GetInt ("balaram" + (i + 1).ToString (), 0) == 0 && balaramindex == i && index == 0) {
				buys [2].SetActive (true);
			}
		}

		for (i = 0; i < ramtex.Length; i++) {
			if (PlayerPrefs.GetInt ("ram" + (i + 1).ToString (), 0) == 0 && ramindex == i && index == 1) {
				buys [1].SetActive (true);
			}
		}
		for (i = 0; i < laxtex.Length; i++) {
			if (PlayerPrefs.GetInt ("lax" + (i + 1).ToString (), 0) == 0 && laxmanindex == i && index == 1) {
				buys [2].SetActive (true);
			}
		}

		// Escape on the main page quits at once through Yes, without the confirm page.
		if (canvasPages [0].activeSelf) {

			if (Input.GetKey (KeyCode.Escape)) {
				Yes ();
			}
		}

		// While the player is dead, shows the revive price, green when affordable and red
		// otherwise. Example: count 2 with 80 coins shows a red 100.
		if (player.dead == true) {
			if (PlayerPrefs.GetInt ("Coins", 0) >= count * 50) {
				saveCoinText.color = Color.green;
			} else {
				saveCoinText.color = Color.red;
			}
			saveCoinText.text = (count * 50).ToString ();
			totalCoinText.text = PlayerPrefs.GetInt ("Coins", 0).ToString ();
		}

	}

	/// <summary>
	/// Costs 1000 coins, and having exactly 1000 is enough. It also saves pair 1 as the selected
	/// pair.
	/// </summary>
	public void PlayersBuy() {

		if (PlayerPrefs.GetInt ("Coins", 0) - 1000 >= 0) {
			PlayerPrefs.SetInt("playersBuyed",1);
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) - 1000);
			PlayerPrefs.SetInt ("players", 1);
		}
	}

	/// <summary>
	/// Buys the browsed skin of the left member of the active pair for 100 coins. Only the loop
	/// pass where i equals the browsing position can match, so at most one skin is bought per call.
	/// Recording the t position keeps the purchase selected after PlayerSelectionBack.
	/// </summary>
	public void leftBuyTex() {

		if (index == 0) {
			for (i = 0; i < krishtex.Length; i++) {
				if (PlayerPrefs.GetInt ("krish" + (i + 1).ToString (), 0) == 0 && krishnaindex == i && PlayerPrefs.GetInt ("Coins", 0) - 100 >= 0) {
					PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) - 100);
					PlayerPrefs.SetInt ("krish"+(i+1).ToString(), 1);
					tkrishnaindex = krishnaindex;
				}
			}
		}

		if (index == 1) {
			
			for (i = 0; i < ramtex.Length; i++) {
				if (PlayerPrefs.GetInt ("ram" + (i + 1).ToString (), 0) == 0 && ramindex == i && PlayerPrefs.GetInt ("Coins", 0) - 100 >= 0) {
					PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) - 100);
					PlayerPrefs.SetInt ("ram"+(i+1).ToString(), 1);
					tramindex = ramindex;
				}
			}
		}
	}

	/// <summary>
	/// Same as leftBuyTex, for the right member: baltex when index is 0, laxtex when it is 1.
	/// </summary>
	public void rightBuyTex() {

		if (index == 0) {
			for (i = 0; i < baltex.Length; i++) {
				if (PlayerPrefs.GetInt ("balaram" + (i + 1).ToString (), 0) == 0 && balaramindex == i && PlayerPrefs.GetInt ("Coins", 0) - 100 >= 0) {
					PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) - 100);
					PlayerPrefs.SetInt ("balaram"+(i+1).ToString(), 1);
					tbalaramindex = balaramindex;
				}
			}
		}

		if (index == 1) {
			for (i = 0; i < laxtex.Length; i++) {
				if (PlayerPrefs.GetInt ("lax" + (i + 1).ToString (), 0) == 0 && laxmanindex == i && PlayerPrefs.GetInt ("Coins", 0) - 100 >= 0) {
					PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) - 100);
					PlayerPrefs.SetInt ("lax"+(i+1).ToString(), 1);
					tlaxmanindex = laxmanindex;
				}
			}
		}
	}

	/// <summary>
	/// Steps the left member's skin forward, wrapping at the end; with three textures, position 2
	/// goes to 0. The material gets the texture at once as a preview, but the owned position moves
	/// only if that skin is owned.
	/// </summary>
	public void ramnext() {

		if (index == 0) {
			krishnaindex++;
			if (krishnaindex > krishtex.Length - 1) {
				krishnaindex = 0;
			}

			krishbalmat [0].mainTexture = krishtex [krishnaindex];

			if (PlayerPrefs.GetInt ("krish" + (krishnaindex + 1).ToString (), 0) == 1) {
				tkrishnaindex = krishnaindex;
			}

		} else if (index == 1) {
			ramindex++;
			if (ramindex > ramtex.Length - 1) {
				ramindex = 0;
			}

			ramlaxmat [0].mainTexture = ramtex [ramindex];

			if (PlayerPrefs.GetInt ("ram" + (ramindex + 1).ToString (), 0) == 1) {
				tramindex = ramindex;
			}
		}

	}

	/// <summary>
	/// Steps backward, wrapping from 0 to the last texture; otherwise it works like ramnext.
	/// </summary>
	public void ramprev() {

		if (index == 0) {
			krishnaindex--;
			if (krishnaindex < 0) {
				krishnaindex = krishtex.Length - 1;
			}

			krishbalmat [0].mainTexture = krishtex [krishnaindex];

			if (PlayerPrefs.GetInt ("krish" + (krishnaindex + 1).ToString (), 0) == 1) {
				tkrishnaindex = krishnaindex;
			}
		} else if (index == 1) {
			ramindex--;
			if (ramindex < 0) {
				ramindex = ramtex.Length - 1;
			}

			ramlaxmat [0].mainTexture = ramtex [ramindex];

			if (PlayerPrefs.GetInt ("ram" + (ramindex + 1).ToString (), 0) == 1) {
				tramindex = ramindex;
			}
		}

	}

	/// <summary>
	/// Right member's forward step, using material slot 1.
	/// </summary>
	public void laxnext() {

		if (index == 0) {
			balaramindex++;
			if (balaramindex > baltex.Length - 1) {
				balaramindex = 0;
			}

			krishbalmat [1].mainTexture = baltex [balaramindex];

			if (PlayerPrefs.GetInt ("balaram" + (balaramindex + 1).ToString (), 0) == 1) {
				tbalaramindex = balaramindex;
			}

		} else if (index == 1) {
			laxmanindex++;
			if (laxmanindex > laxtex.Length - 1) {
				laxmanindex = 0;
			}

			ramlaxmat [1].mainTexture = laxtex [laxmanindex];

			if (PlayerPrefs.GetInt ("lax" + (laxmanindex + 1).ToString (), 0) == 1) {
				tlaxmanindex = laxmanindex;
			}
		}

	}

	/// <summary>
	/// Right member's backward step, wrapping from 0 to the last texture.
	/// </summary>
	public void laxprev() {
		if (index == 0) {
			balaramindex--;
			if (balaramindex < 0) {
				balaramindex = baltex.Length - 1;
			}

			krishbalmat [1].mainTexture = baltex [balaramindex];

			if (PlayerPrefs.GetInt ("balaram" + (balaramindex + 1).ToString (), 0) == 1) {
				tbalaramindex = balaramindex;
			}
		} else if (index == 1) {
			laxmanindex--;
			if (laxmanindex < 0) {
				laxmanindex = laxtex.Length - 1;
			}

			ramlaxmat [1].mainTexture = laxtex [laxmanindex];

			if (PlayerPrefs.GetInt ("lax" + (laxmanindex + 1).ToString (), 0) == 1) {
				tlaxmanindex = laxmanindex;
			}
		}
	}

	/// <summary>
	/// Hides every page and shows the character selection panel.
	/// </summary>
	public void PlayerSelection() {
		foreach(GameObject ins in canvasPages) {
			ins.SetActive (false);
		}
		playerChange.SetActive (true);
	}

	/// <summary>
	/// Leaving selection reverts to the saved pair, so an unbought pair that was only browsed is
	/// dropped. Each member goes back to its last owned skin, and the four materials are reapplied.
	/// </summary>
	public void PlayerSelectionBack() {

		index = PlayerPrefs.GetInt ("players", 0);
		mainmenuplayers [0].SetActive (false);
		mainmenuplayers [1].SetActive (false);
		mainmenuplayers [index].SetActive (true);
		krishnaindex = tkrishnaindex;
		balaramindex = tbalaramindex;
		ramindex = tramindex;
		laxmanindex = tlaxmanindex;
		krishbalmat [0].mainTexture = krishtex [krishnaindex];
		krishbalmat [1].mainTexture = baltex [balaramindex];
		ramlaxmat [0].mainTexture = ramtex [ramindex];
		ramlaxmat [1].mainTexture = laxtex [laxmanindex];

		canvasPages [0].SetActive (true);
		playerChange.SetActive (false);


		}

	/// <summary>
	/// Wraps using individualPlayer[0].characters.Length, so mainmenuplayers needs at least that
	/// many entries. The choice is saved only once the pair purchase has been made.
	/// </summary>
	public void prevplayers() {
		foreach(GameObject r in mainmenuplayers) {
			r.SetActive (false);
		}
		index--;

		if (index < 0) {
			index = individualPlayer [0].characters.Length - 1;
		}

		individualPlayer [0].animationUpdate ();
		individualPlayer [1].animationUpdate ();
		mainmenuplayers [index].SetActive (true);
		if (PlayerPrefs.GetInt ("playersBuyed", 0) == 1) {
			PlayerPrefs.SetInt ("players", index);
		}
	}

	/// <summary>
	/// Forward version of prevplayers, wrapping past the last pair to 0.
	/// </summary>
	public void nextplayers() {
		foreach(GameObject r in mainmenuplayers) {
			r.SetActive (false);
		}
		index++;

		if (index > individualPlayer [0].characters.Length - 1) {
			index = 0;
		}

		individualPlayer [0].animationUpdate ();
		individualPlayer [1].animationUpdate ();
		mainmenuplayers [index].SetActive (true);
		if (PlayerPrefs.GetInt ("playersBuyed", 0) == 1) {
			PlayerPrefs.SetInt ("players", index);
		}
	}

	public void Yes() {
		Application.Quit ();
	}

	/// <summary>
	/// Closes the quit confirmation page opened by QuitGame and returns to the main page.
	/// </summary>
	public void No() {
		canvasPages [5].SetActive (false);
		canvasPages [0].SetActive (true);
	}

	public void RateIt() {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.krishna.balarama.run");
	}

	/// <summary>
	/// Opens the store page for the downloaded id. If that download has not finished, it opens a
	/// built-in id; the downloaded text is used as it stands.
	/// </summary>
	public void _1() {
		
		if (urltxt [0] != null) {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=" + urltxt [0]);
		} else {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.unicornrun3d");
		}
	}
	public void _2() {
		if (urltxt [1] != null) {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=" + urltxt [1]);
		} else {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.my.bike.stunts");
		}
	}
	public void _3() {
		if (urltxt [2] != null) {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=" + urltxt [2]);
		} else {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.ganeshaskating3d");
		}
	}
		


	/// <summary>
	/// Applies both toggles. Play is called only when the music is not already playing, so toggling
	/// does not restart the track. The cancel objects show which channel is off.
	/// </summary>
	void SoundSet() {
		if (note == 0) {
			player.sound = true;
			rain.enabled = true;
			cancel [0].SetActive (false);
		} else {
			player.sound = false;
			rain.enabled = false;
			cancel [0].SetActive (true);
		}

		if (music == 0) {
			bgaudio.Stop ();
			cancel [1].SetActive (true);
		} else {
			if (!bgaudio.isPlaying) {
				bgaudio.Play ();
			}
			cancel [1].SetActive (false);
		}
	}

	/// <summary>
	/// A missing "onoff" key reads as "on" here.
	/// </summary>
	void ONOFFCheck() {
		if (PlayerPrefs.GetString ("onoff", "on") == "on") {
			textonoff.text = "ON";
		} else {
			textonoff.text = "OFF";
		}
	}
	public void ONOFF() {
		if (PlayerPrefs.GetString ("onoff", "on") == "on") {
			PlayerPrefs.SetString ("onoff", "off");
		} else {
			PlayerPrefs.SetString ("onoff", "on");
		}

		ONOFFCheck ();
	}

    /// <summary>
    /// Flips the animator's "slide" bool to open or close the settings panel.
    /// </summary>
    public void Settings() {
        slideset = !slideset;
        animeSet.SetBool("slide", slideset);
    }

	/// <summary>
	/// Flips the flag, saves it and reapplies the audio state right away.
	/// </summary>
	public void NoteSet() 
	{
		if (note == 0) {
			note = 1;
		} else {
			note = 0;
		}
		PlayerPrefs.SetInt ("note", note);
		SoundSet ();
	}

	public void musicSet() 
	{
		if (music == 0) {
			music = 1;
		} else {
			music = 0;
		}
		PlayerPrefs.SetInt ("music", music);
		SoundSet ();
	}

	/// <summary>
	/// Maps a power level 1 to 5 onto fill 0.2 to 1.0, the next upgrade price and a rate equal to
	/// the level. Slot 0 is Ghost and 1 is Boost. Example: level 3 gives fill 0.6, price "1500" and
	/// rate 3. Level 5 hides the buy button. Other values change nothing but the coin text. The
	/// index parameter hides the static field.
	/// </summary>
	void InitializeShop(int index, string s) {
		if (PlayerPrefs.GetInt (s, 1) == 1) {
			powerImages [index].fillAmount = 0.2f;
			CoinReqText[index].text = "200";
			if (index == 0) {
				player.GhostpowerTimRate = 1;
			} else {
				player.BoostpowerTimRate = 1;
			}
		} else if (PlayerPrefs.GetInt (s, 1) == 2) {
			powerImages [index].fillAmount = 0.4f;
			CoinReqText[index].text = "500";
			if (index == 0) {
				player.GhostpowerTimRate = 2;
			} else {
				player.BoostpowerTimRate = 2;
			}
		} else if (PlayerPrefs.GetInt (s, 1) == 3) {
			powerImages [index].fillAmount = 0.6f;
			CoinReqText[index].text = "1500";
			if (index == 0) {
				player.GhostpowerTimRate = 3;
			} else {
				player.BoostpowerTimRate = 3;
			}
		} else if (PlayerPrefs.GetInt (s, 1) == 4) {
			powerImages [index].fillAmount = 0.8f;
			CoinReqText[index].text = "2500";
			if (index == 0) {
				player.GhostpowerTimRate = 4;
			} else {
				player.BoostpowerTimRate = 4;
			}
		} else if (PlayerPrefs.GetInt (s, 1) == 5) {
			powerImages [index].fillAmount = 1;
			BuyBut [index].SetActive (false);
			CoinReqText[index].text = "Full";
			if (index == 0) {
				player.GhostpowerTimRate = 5;
			} else {
				player.BoostpowerTimRate = 5;
			}
		}
		coinText.text = PlayerPrefs.GetInt ("Coins", 0).ToString();
	}

	public void BackFromShop() {
		foreach (GameObject ins in canvasPages) {
			ins.SetActive (false);
		}
		canvasPages [0].SetActive (true);
	}

	/// <summary>
	/// Starts a run: it shows the game and the HUD page, moves the camera to campos[1] and calls
	/// Retry before placing anything. If "onoff" is "off", the tutorial still runs once, and
	/// setting "onoff1" to "on" skips it later. If "on", it always runs. The tutorial track goes
	/// 513 units behind tracks[0] and tracks[1] 1030 ahead. move is set last, after placement.
	/// </summary>
	public void PlayGame() {
		additionalPlayers [0].SetActive (false);
		additionalPlayers [1].SetActive (false);
		MainGame.SetActive (true);
		foreach (GameObject ins in canvasPages) {
			ins.SetActive (false);
		}
		canvasPages [1].SetActive (true);
		cam.target = campos [1];
		player.Retry ();

		if (PlayerPrefs.GetString ("onoff", "off") == "off") {
			if (PlayerPrefs.GetString ("onoff1", "off") == "off") {
				TutTrack.position = new Vector3 (TutTrack.position.x, TutTrack.position.y, player.tracks [0].transform.position.z - 513);
				player.transform.position = TutPlayerPos.position;
				PlayerPrefs.SetString ("onoff", "off");
				PlayerPrefs.SetString ("onoff1", "on");
			}
		} else if (PlayerPrefs.GetString ("onoff", "on") == "on") {
			TutTrack.position = new Vector3 (TutTrack.position.x, TutTrack.position.y, player.tracks [0].transform.position.z - 513);
			player.transform.position = TutPlayerPos.position;
		}

		player.tracks [1].transform.position = new Vector3 (player.tracks [0].transform.position.x, player.tracks [0].transform.position.y, player.tracks [0].transform.position.z + 1030);
		player.move = true;
	}

	/// <summary>
	/// Opens the shop page and refreshes its coin count.
	/// </summary>
	public void Shop() {
		foreach (GameObject ins in canvasPages) {
			ins.SetActive (false);
		}

		canvasPages [4].SetActive (true);
		coinText.text = PlayerPrefs.GetInt ("Coins", 0).ToString();
	}

	/// <summary>
	/// Upgrades, then calls InitializeShop so the fill, price and rate match the new level.
	/// </summary>
	public void GBuy() {
		UpdateShop (0, "Glevel");
		InitializeShop (0, "Glevel");
	}



	/// <summary>
	/// Reads the current stage from the fill amount rather than from the pref. This needs the exact
	/// values InitializeShop writes, compared with exact equality. Coins must exceed the price.
	/// Example: fill 0.4 with 600 coins gives fill 0.6, level 3 and 100 coins left.
	/// </summary>
	void UpdateShop(int index, string s) {
		if (powerImages [index].fillAmount < 1) {
			if (powerImages [index].fillAmount == 0.2f) {
				if (PlayerPrefs.GetInt ("Coins", 0) > 200) {
					powerImages [index].fillAmount += 0.2f;
					PlayerPrefs.SetInt (s, 2);
					PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) - 200);
				}
			} else if (powerImages [index].fillAmount == 0.4f) {
				if (PlayerPrefs.GetInt ("Coins", 0) > 500) {
					powerImages [index].fillAmount += 0.2f;
					PlayerPrefs.SetInt (s, 3);
					PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) - 500);
				}
			} else if (powerImages [index].fillAmount == 0.6f) {
				if (PlayerPrefs.GetInt ("Coins", 0) > 1500) {
					powerImages [index].fillAmount += 0.2f;
					PlayerPrefs.SetInt (s, 4);
					PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) - 1500);
				}
			} else if (powerImages [index].fillAmount == 0.8f) {
				if (PlayerPrefs.GetInt ("Coins", 0) > 2500) {
					powerImages [index].fillAmount += 0.2f;
					PlayerPrefs.SetInt (s, 5);
					PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) - 2500);
				}
			}
		}

		powerlevelText [index].text = "Level " + PlayerPrefs.GetInt (s, 1).ToString();
	}

	public void BBuy() {
		UpdateShop (1, "Blevel");
		InitializeShop (1, "Blevel");
	}

	/// <summary>
	/// Returns to the menu. Turning on additionalPlayers[index + 1] means the array needs at least
	/// index + 2 entries. It resets the time scale to 1 and clears both help texts.
	/// </summary>
	public void MainMenu() {
        foreach(GameObject ad in additionalPlayers) {
            ad.SetActive(false);
        }
        additionalPlayers[0].SetActive(true);
        additionalPlayers[index+1].SetActive(true);
        foreach (GameObject ins in canvasPages) {
			ins.SetActive (false);
		}

		canvasPages [0].SetActive (true);
		MainGame.SetActive (false);
		cam.target = campos [0];
		player.Retry ();
        RenderSettings.skybox = nightsky;
		Highscore.text = "High Score: " + PlayerPrefs.GetInt ("score", 0).ToString ();

		Time.timeScale = 1;
		player.players[0].help.text = " ";
		player.players[1].help.text = " ";
	}

	/// <summary>
	/// Shows the pause page and stops the player's movement; the time scale is left unchanged.
	/// </summary>
	public void Pause() {
		canvasPages [2].SetActive (true);
		canvasPages [1].SetActive (false);
		player.move = false;
	}

	/// <summary>
	/// Undoes Pause: the player moves again and the HUD page returns.
	/// </summary>
	public void Resume() {
		player.move = true;
		canvasPages [1].SetActive (true);
		canvasPages [2].SetActive (false);
	}

	/// <summary>
	/// Shows the quit confirmation; Yes quits and No returns.
	/// </summary>
	public void QuitGame() {
		canvasPages [5].SetActive (true);
		canvasPages [0].SetActive (false);
	}

	/// <summary>
	/// Declines the revive. It sets the two target positions to plus and minus 0.6, then shows page
	/// 3.
	/// </summary>
	public void SkipSaveme() {
		player.btargetPos = 0.6f;
		player.ktargetPos = -0.6f;
		SavemePage.SetActive (false);
		foreach (GameObject ins in canvasPages) {
			ins.SetActive (false);
		}
		canvasPages [3].SetActive (true);
	}

	/// <summary>
	/// Charges count * 50 coins, revives the player and raises count, so each revive costs 50 more.
	/// It also blocks collisions briefly through stopColl.
	/// </summary>
	public void Saveme() {
		if (PlayerPrefs.GetInt ("Coins", 0) >= count * 50) {
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) - (count * 50));
			SavemePage.SetActive (false);
			player.dead = false;
			count++;
			stopCollision = true;
			StartCoroutine (stopColl ());
		}
	}

	/// <summary>
	/// Clears stopCollision after 0.2 seconds, giving the revived player a short grace window.
	/// </summary>
	IEnumerator stopColl() {
		yield return new WaitForSeconds (0.2f);
		stopCollision = false;
	}

}
