using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

//what a player does, each through the scene that the start builds, driven as its loop drives it
public class GameTests {
	/// <summary>
	/// xUnit makes a new instance of the class for every test, so this runs before each case.
	/// </summary>
	public GameTests () {
		PlayerPrefs.DeleteAll ();
		//nothing listens there: the promo downloads fail at once and reach no further than this machine
		HttpClient.DefaultProxy = new WebProxy ("http://127.0.0.1:1");
	}

	//the commands, as typed; what the stand-ins printed
	internal static string Run (Game g, params string[] commands) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		// a command that Do does not accept fails the case at once, with the command as the
		// message, and the commands after it are not run.
		try {
			foreach (string command in commands)
				Assert.True (g.Do (command), command);
		} finally {
			// the finally puts the real writer back even when an assertion fails, so later cases
			// still print to the console.
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	/// <summary>
	/// gives the indices of the active canvas pages in ascending order; as these cases expect, 0 is
	/// the main menu, 1 the running game, 2 pause, 3 after giving up, 4 the shop and 5 the quit
	/// question, and selecting runners leaves none active.
	/// </summary>
	static int[] Pages (Game g) {
		return Enumerable.Range (0, g.menu.canvasPages.Length).Where (i => g.menu.canvasPages [i].activeSelf).ToArray ();
	}

	[Fact]
	public void MenuAtStartShowsWhatWasSaved () {
		// nothing is saved yet, so both prices read 200, the price of the first level.
		Game g = new Game ();
		Assert.Equal (new[] { 0 }, Pages (g));
		Assert.Equal ("ON", g.menu.textonoff.text);
		Assert.Equal (new[] { "200", "200" }, g.menu.CoinReqText.Select (t => t.text));
		Assert.True (g.menu.cancel [1].activeSelf);

		// a saved level 3 prices the next level at 1500, and a saved level 5 reads "Full" and
		// hides that buy button, so 5 is the top level.
		PlayerPrefs.SetInt ("Coins", 70);
		PlayerPrefs.SetInt ("score", 123);
		PlayerPrefs.SetInt ("Glevel", 3);
		PlayerPrefs.SetInt ("Blevel", 5);
		PlayerPrefs.SetString ("onoff", "off");
		PlayerPrefs.SetInt ("note", 1);
		PlayerPrefs.SetInt ("music", 1);
		// a new Game reads the saved values again, as a fresh start would.
		g = new Game ();
		Assert.Equal ("70", g.menu.coinText.text);
		Assert.Equal ("High Score: 123", g.menu.Highscore.text);
		Assert.Equal (new[] { "Level 3", "Level 5" }, g.menu.powerlevelText.Select (t => t.text));
		Assert.Equal (new[] { "1500", "Full" }, g.menu.CoinReqText.Select (t => t.text));
		Assert.False (g.menu.BuyBut [1].activeSelf);
		Assert.Equal ("OFF", g.menu.textonoff.text);
		Assert.True (g.menu.cancel [0].activeSelf);
		Assert.False (g.menu.cancel [1].activeSelf);
		Assert.True (g.menu.bgaudio.isPlaying);
		Assert.True (g.menu.mainmenuplayers [0].activeSelf);
		Assert.True (g.player.players [1].characters [0].activeSelf);
		Assert.False (g.player.players [1].characters [1].activeSelf);
	}

	[Fact]
	public void RunMovesCountsAndKeepsTheBestScore () {
		PlayerPrefs.SetInt ("Coins", 7);
		Game g = new Game ();
		Run (g, "PlayGame");
		Assert.Equal (new[] { 1 }, Pages (g));
		Assert.True (g.menu.MainGame.activeSelf);
		float z = g.player.transform.position.z;
		Run (g, "frames 60");
		Assert.True (g.player.transform.position.z > z + 20);
		// the score text has the form "Score :N"; 60 frames must give more than 40 and carry the
		// runner over 20 units forward.
		Assert.True (int.Parse (g.player.scoretext.text.Substring ("Score :".Length)) > 40);
		Assert.Equal ("Total Coins : 7", g.player.totalcoins.text);
		// going back to the menu stores the best score under "score" and shows it.
		Run (g, "MainMenu");
		int best = PlayerPrefs.GetInt ("score", 0);
		Assert.True (best > 40);
		Assert.Equal ("High Score: " + best, g.menu.Highscore.text);
		// a 5-frame run does not beat that best, so the menu keeps showing it.
		Run (g, "PlayGame", "frames 5", "MainMenu");
		Assert.Equal ("High Score: " + best, g.menu.Highscore.text);
	}

	[Fact]
	public void KeysSteerTheRunners () {
		Game g = new Game ();
		// A and D set krishna's lane and the arrow keys set balaram's; after 30 frames they stand
		// at -2 and 2 outward, and at -0.6 and 0.6 back in the middle, checked to two decimal
		// places.
		Run (g, "PlayGame", "key A", "key RightArrow", "frames 30");
		Assert.Equal (-2, g.player.krishna.position.x, 2);
		Assert.Equal (2, g.player.balaram.position.x, 2);
		Run (g, "key D", "key LeftArrow", "frames 30");
		Assert.Equal (-0.6, g.player.krishna.position.x, 2);
		Assert.Equal (0.6, g.player.balaram.position.x, 2);
	}

	[Fact]
	public void EnteringATrackPutsTheOtherAheadAnew () {
		Game g = new Game ();
		Run (g, "PlayGame");
		// the coin is taken first so that entering the track can be seen showing it again.
		GameObject coin = Game.Touchable ("Coin");
		Run (g, "touch krishna Coin", "touch player Track2");
		Assert.True (coin.activeSelf);
		Transform[] tracks = g.player.tracks.Select (t => t.transform).ToArray ();
		// entering Track2 puts tracks[0] 1030 units ahead of tracks[1]; each obstacle of instance1
		// still shown must sit at the z of the SpawnWayPoints entry with its index, which
		// LastIndexOf finds from the object.
		Assert.Equal (tracks [1].position.z + 1030, tracks [0].position.z);
		foreach (GameObject o in g.player.instance1.Where (o => o.activeSelf))
			Assert.Equal (g.player.SpawnWayPoints [Array.LastIndexOf (g.player.instance1, o)].position.z, o.transform.position.z);
		// entering Track1 does the same the other way round, with instance2 and SpawnWayPoints2.
		Run (g, "touch player Track1");
		Assert.Equal (tracks [0].position.z + 1030, tracks [1].position.z);
		foreach (GameObject o in g.player.instance2.Where (o => o.activeSelf))
			Assert.Equal (g.player.SpawnWayPoints2 [Array.LastIndexOf (g.player.instance2, o)].position.z, o.transform.position.z);
	}

	[Fact]
	public void OnASplitWayTheRunnersFollowTheirWaypoints () {
		Game g = new Game ();
		Run (g, "PlayGame");
		// both tracks run in the same game, so the second pass also checks that leaving the first
		// split way left the runners ready for the next.
		foreach (string track in new[] { "Track1", "Track2" }) {
			Run (g, "touch player " + track + "WayEnter", "frames 60");
			// after 60 frames krishna stands at the x of kway[0] and balaram at that of bway[23];
			// leaving the split way brings them back to -0.6 and 0.6.
			Assert.Equal (g.player.kway [0].position.x, g.player.krishna.position.x, 2);
			Assert.Equal (g.player.bway [23].position.x, g.player.balaram.position.x, 2);
			Run (g, "touch player " + track + "WayExit", "frames 60");
			Assert.Equal (-0.6, g.player.krishna.position.x, 2);
			Assert.Equal (0.6, g.player.balaram.position.x, 2);
		}
	}

	[Fact]
	public void RunnersTakeCoins () {
		PlayerPrefs.SetInt ("Coins", 5);
		Game g = new Game ();
		Run (g, "PlayGame");
		GameObject coin = Game.Touchable ("Coin");
		// both runners touch the same coin and both touches count: "Coin :2" on screen, and the
		// saved 5 becomes 7.
		Run (g, "touch krishna Coin", "touch balaram Coin");
		Assert.False (coin.activeSelf);
		Assert.Equal ("Coin :2", g.player.CoinText.text);
		Assert.Equal (7, PlayerPrefs.GetInt ("Coins", 0));
	}

	[Fact]
	public void AnObstacleStopsTheRunUntilSavedOrGivenUp () {
		PlayerPrefs.SetInt ("Coins", 60);
		Game g = new Game ();
		// with 60 coins the save price of 50 is affordable and shown green; while dead, 10 frames
		// move nothing.
		Run (g, "PlayGame", "touch balaram Troll");
		Assert.True (g.player.dead);
		Assert.True (g.menu.SavemePage.activeSelf);
		Assert.Equal ("50", g.menu.saveCoinText.text);
		Assert.Equal (Color.green, g.menu.saveCoinText.color);
		float z = g.player.transform.position.z;
		Run (g, "frames 10");
		Assert.Equal (z, g.player.transform.position.z);
		// saving pays 50, leaving 10, and an obstacle touched right after the save does not kill.
		Run (g, "Saveme");
		Assert.False (g.player.dead);
		Assert.False (g.menu.SavemePage.activeSelf);
		Assert.Equal (10, PlayerPrefs.GetInt ("Coins", 0));
		Run (g, "touch krishna Obstacle");
		Assert.False (g.player.dead);

		// 10 frames later an obstacle kills again; the price has doubled to 100 and is red because
		// 10 coins do not cover it, so Saveme changes nothing and only SkipSaveme leaves, to page
		// 3.
		Run (g, "frames 10", "touch krishna Obstacle");
		Assert.True (g.player.dead);
		Assert.Equal ("100", g.menu.saveCoinText.text);
		Assert.Equal (Color.red, g.menu.saveCoinText.color);
		Run (g, "Saveme");
		Assert.True (g.player.dead);
		Assert.Equal (10, PlayerPrefs.GetInt ("Coins", 0));
		Run (g, "SkipSaveme");
		Assert.Equal (new[] { 3 }, Pages (g));
		Assert.False (g.menu.SavemePage.activeSelf);
	}

	[Fact]
	public void PowersDrainWhileHeld () {
		Game g = new Game ();
		// holding power 1 doubles the speed and shows the blur; its fill reads 0.8 after 9 frames
		// and is empty 50 frames later, when speed and blur are back to normal though it is still
		// held.
		Run (g, "PlayGame", "press 1", "frames 9");
		Assert.Equal (2 * g.player.realSpeed, g.player.speed);
		Assert.True (g.player.blurEffect.activeSelf);
		Assert.Equal (0.8, g.player.powerImages [1].fillAmount, 3);
		Run (g, "frames 50");
		Assert.Equal (0, g.player.powerImages [1].fillAmount);
		Assert.Equal (g.player.realSpeed, g.player.speed);
		Assert.False (g.player.blurEffect.activeSelf);

		// while power 0 is held, balaram passes a Troll untouched; once it is released, the same
		// touch kills.
		Run (g, "release 1", "press 0", "frames 9");
		Assert.Equal (0.8, g.player.powerImages [0].fillAmount, 3);
		Run (g, "touch balaram Troll");
		Assert.False (g.player.dead);
		Run (g, "release 0", "touch balaram Troll");
		Assert.True (g.player.dead);
	}

	[Fact]
	public void PauseResumeMenuAndRetry () {
		PlayerPrefs.SetInt ("Coins", 100);
		Game g = new Game ();
		// the 100 saved coins pay for the one save in this case.
		Run (g, "PlayGame", "Pause");
		Assert.Equal (new[] { 2 }, Pages (g));
		float z = g.player.transform.position.z;
		Run (g, "frames 10");
		Assert.Equal (z, g.player.transform.position.z);
		Run (g, "Resume");
		Assert.Equal (new[] { 1 }, Pages (g));
		Assert.True (g.player.transform.position.z > z);

		// the 20 frames after Saveme let the next Troll kill, since one touched right after a save
		// does not; by then the run has scored over 50.
		Run (g, "frames 50", "touch krishna Coin", "touch balaram Troll", "Saveme", "frames 20", "touch balaram Troll", "SkipSaveme");
		Assert.True (int.Parse (g.player.scoretext.text.Substring ("Score :".Length)) > 50);
		// after Retry the run starts over: alive, no coins, menu.count at 1, and at most 30 points
		// after 29 frames, so the old score is not carried on.
		Run (g, "Retry", "frames 29");
		Assert.False (g.player.dead);
		Assert.Equal (0, g.player.coin);
		Assert.Equal ("Coin :0", g.player.CoinText.text);
		Assert.Equal (1, g.menu.count);
		Assert.True (int.Parse (g.player.scoretext.text.Substring ("Score :".Length)) <= 30);
		Run (g, "MainMenu");
		Assert.Equal (new[] { 0 }, Pages (g));
		Assert.False (g.menu.MainGame.activeSelf);
	}

	[Fact]
	public void TutorialPlacesTheRunnerAndItsHintsStopTime () {
		PlayerPrefs.SetString ("onoff1", "on");
		Game g = new Game ();
		// each ONOFF flips the text; with OFF the run starts at PlayerPos, with ON at
		// TutPlayerPos, both checked to whole units.
		Run (g, "ONOFF", "PlayGame");
		Assert.Equal ("OFF", g.menu.textonoff.text);
		Assert.Equal (g.player.PlayerPos.position.z, g.player.transform.position.z, 0);
		Run (g, "MainMenu", "ONOFF", "PlayGame");
		Assert.Equal ("ON", g.menu.textonoff.text);
		Assert.Equal (g.menu.TutPlayerPos.position.z, g.player.transform.position.z, 0);

		// touching the Left hint puts "Left" on the help text and stops time; while it waits, D
		// and the right arrow change no target and the runner stays where it is.
		Run (g, "touch krishna Left");
		Assert.Equal ("Left", g.player.players [1].help.text);
		float z = g.player.transform.position.z;
		Run (g, "frames 5", "key D", "key RightArrow");
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (z, g.player.transform.position.z);
		Assert.Equal (-0.6, g.player.ktargetPos, 3);
		Assert.Equal (0.6, g.player.btargetPos, 3);
		// A, the left key the hint asks for, clears the text to a space, sets the time scale back
		// to 1 and sends krishna to -2.
		Run (g, "key A");
		Assert.Equal (" ", g.player.players [1].help.text);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (-2, g.player.ktargetPos);
	}

	[Fact]
	public void ShopRaisesLevelsWhileTheCoinsExceedThePrice () {
		PlayerPrefs.SetInt ("Coins", 5000);
		Game g = new Game ();
		Run (g, "Shop");
		Assert.Equal (new[] { 4 }, Pages (g));
		Assert.Equal ("5000", g.menu.coinText.text);
		// the prices run 200, 500, 1500 and 2500 from level 1 up: 5000 - 200 = 4800 here, then
		// 4800 - 500 - 1500 - 2500 = 300 after three more buys, and level 2 fills the bar to 0.4.
		Run (g, "GBuy");
		Assert.Equal ("Level 2", g.menu.powerlevelText [0].text);
		Assert.Equal ("500", g.menu.CoinReqText [0].text);
		Assert.Equal (0.4, g.menu.powerImages [0].fillAmount, 3);
		Assert.Equal ("4800", g.menu.coinText.text);
		Run (g, "GBuy", "GBuy", "GBuy");
		Assert.Equal ("Level 5", g.menu.powerlevelText [0].text);
		Assert.Equal ("Full", g.menu.CoinReqText [0].text);
		Assert.False (g.menu.BuyBut [0].activeSelf);
		Assert.Equal (5, g.player.GhostpowerTimRate);
		Assert.Equal (300, PlayerPrefs.GetInt ("Coins", 0));

		// with exactly 200 coins the 200 price is not paid: the coins must exceed the price.
		PlayerPrefs.SetInt ("Coins", 200);
		Run (g, "BBuy");
		Assert.Equal ("Level 1", g.menu.powerlevelText [1].text);
		Assert.Equal (200, PlayerPrefs.GetInt ("Coins", 0));
		Run (g, "BackFromShop");
		Assert.Equal (new[] { 0 }, Pages (g));
	}

	[Fact]
	public void SelectionBuysRunnersAndSkins () {
		PlayerPrefs.SetInt ("Coins", 1150);
		Game g = new Game ();
		MenuScript m = g.menu;
		// selecting runners shows no canvas page, only playerChange.
		Run (g, "PlayerSelection");
		Assert.Empty (Pages (g));
		Assert.True (m.playerChange.activeSelf);
		Run (g, "nextplayers");
		Assert.True (m.mainmenuplayers [1].activeSelf);
		Assert.False (m.mainmenuplayers [0].activeSelf);
		Assert.True (g.player.players [0].characters [1].activeSelf);
		Assert.True (m.buys [0].activeSelf);
		// the second pair costs 1000 (1150 down to 150); once bought, its buy button hides.
		Run (g, "PlayersBuy");
		Assert.Equal (150, PlayerPrefs.GetInt ("Coins", 0));
		Assert.False (m.buys [0].activeSelf);

		Run (g, "ramnext");
		Assert.Same (m.ramtex [1], m.ramlaxmat [0].mainTexture);
		Assert.True (m.buys [1].activeSelf);
		// the left skin costs 100 (150 down to 50).
		Run (g, "leftBuyTex");
		Assert.False (m.buys [1].activeSelf);
		Assert.Equal (50, PlayerPrefs.GetInt ("Coins", 0));
		// with 50 coins the right skin is shown but stays unbought, its buy button still up.
		Run (g, "laxnext", "rightBuyTex");
		Assert.Same (m.laxtex [1], m.ramlaxmat [1].mainTexture);
		Assert.True (m.buys [2].activeSelf);
		Assert.Equal (50, PlayerPrefs.GetInt ("Coins", 0));

		// leaving selection keeps the bought left skin and puts back the unbought right one,
		// laxtex[0].
		Run (g, "PlayerSelectionBack");
		Assert.Equal (new[] { 0 }, Pages (g));
		Assert.False (m.playerChange.activeSelf);
		Assert.True (m.mainmenuplayers [1].activeSelf);
		Assert.Same (m.ramtex [1], m.ramlaxmat [0].mainTexture);
		Assert.Same (m.laxtex [0], m.ramlaxmat [1].mainTexture);

		//the pair chosen is the pair of the next start
		g = new Game ();
		Assert.True (g.menu.mainmenuplayers [1].activeSelf);
		Assert.True (g.player.players [1].characters [1].activeSelf);
		Run (g, "PlayerSelection", "prevplayers", "ramnext");
		Assert.Same (g.menu.krishtex [1], g.menu.krishbalmat [0].mainTexture);
		// "players" reads 0 though its default here is 1, so prevplayers saved the choice at once.
		Assert.Equal (0, PlayerPrefs.GetInt ("players", 1));
	}

	[Fact]
	public void SettingsSwitchSoundAndMusicForTheNextStart () {
		Game g = new Game ();
		Run (g, "Settings");
		// each Settings flips the animator's "slide" bool.
		Assert.True (g.menu.animeSet.GetBool ("slide"));
		Run (g, "Settings", "NoteSet", "musicSet");
		Assert.False (g.menu.animeSet.GetBool ("slide"));
		// the new Game reads both switches: cancel[0] shown, cancel[1] hidden, rain off and the
		// player's sound off, as in a start with note and music saved as 1.
		g = new Game ();
		Assert.True (g.menu.cancel [0].activeSelf);
		Assert.False (g.menu.rain.enabled);
		Assert.False (g.player.sound);
		Assert.False (g.menu.cancel [1].activeSelf);
		Assert.True (g.menu.bgaudio.isPlaying);
	}

	[Fact]
	public void QuitAsksFirstAndEscapeQuitsFromTheMenu () {
		Game g = new Game ();
		Run (g, "QuitGame");
		Assert.Equal (new[] { 5 }, Pages (g));
		// Escape in the running game does not quit; from the main menu it prints a line containing
		// "Quit" and sets Engine.quit.
		Run (g, "No", "PlayGame", "key Escape");
		Assert.False (Engine.quit);
		Run (g, "MainMenu");
		Assert.Contains ("Quit", Run (g, "key Escape"));
		Assert.True (Engine.quit);
	}

	[Fact]
	public void CameraFollowsTheMenuThenTheRunner () {
		Game g = new Game ();
		Run (g, "frames 200");
		// after 200 frames the camera rests 10 behind and 5 above campos[0], checked to one
		// decimal place; in the run it follows campos[1] the same way.
		Assert.Equal (g.menu.campos [0].position.z - 10, g.cam.position.z, 1);
		Assert.Equal (g.menu.campos [0].position.y + 5, g.cam.position.y, 1);
		Run (g, "PlayGame", "frames 200");
		Assert.Equal (g.menu.campos [1].position.z - 10, g.cam.position.z, 1);
		Assert.Equal (g.menu.campos [1].position.y + 5, g.cam.position.y, 1);
	}

	[Fact]
	public void CoinsSpinOnlyNearTheRunner () {
		Game g = new Game ();
		Run (g, "PlayGame");
		// the first active object with a RotateScript; 50 units ahead of the runner it turns
		// within one frame, 150 ahead it stays still.
		Transform coin = Engine.objects.First (o => o.activeInHierarchy && o.GetComponent<RotateScript> ()).transform;
		coin.position = g.player.transform.position + new Vector3 (0, 0, 50);
		float y = coin.eulerAngles.y;
		Run (g, "frames 1");
		Assert.NotEqual (y, coin.eulerAngles.y);
		coin.position = g.player.transform.position + new Vector3 (0, 0, 150);
		y = coin.eulerAngles.y;
		Run (g, "frames 1");
		Assert.Equal (y, coin.eulerAngles.y);
	}

	[Fact]
	public void AdButtonsShowTheInterstitialAndTheBanner () {
		Game g = new Game ();
		string shown = Run (g, "mouse", "mouse", "request", "hide");
		// splitting on the message gives one piece more than the number of times it appears.
		Assert.Equal (2, shown.Split ("Ad: interstitial shown").Length - 1);
		Assert.Contains ("Ad: banner shown at Bottom", shown);
		Assert.EndsWith ("Ad: banner hidden" + Environment.NewLine, shown);
	}
}
