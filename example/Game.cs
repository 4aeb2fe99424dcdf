// The start of Krishna Balarama Run: it does Unity's part on the stand-in in stubs/. It builds the scene in code, fills the
// scripts' fields as the editor would, and runs the frame loop on the commands that the player types, one a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in code and drives it from typed commands. The constructor creates
/// objects through Make and wires the menu, the player controller, two runners, the camera, two
/// tracks of waypoints, 104 pooled obstacles and the ads. Fill then gives every still-null public
/// UnityEngine.Object field of the scripts a new object, and one frame runs before play begins.
/// Main reads one line at a time: Do turns it into a key, a power button, a trigger, extra frames
/// or a public method call, then runs a frame, and Screen prints a text summary of the state.
/// </summary>
public class Game {
	public readonly MenuScript menu;
	public readonly PlayerController player;
	public readonly Adload ads;
	public readonly Transform cam;

	//the sizes of the arrays that the scripts index further than [1]
	static readonly Dictionary<string, int> sizes = new Dictionary<string, int> {
		{ "canvasPages", 6 }, { "additionalPlayers", 3 }, { "nametxt", 3 }, { "temp", 3 }, { "buys", 3 }
	};

	static void Main () {
		Game game = new Game ();
		Console.WriteLine (game.Screen ());
		string line;
		// The loop ends when Application.Quit sets Engine.quit or when input runs out, since
		// ReadLine gives null at its end.
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			try {
				// The screen is printed again only for an accepted command; a rejected one has
				// already printed its own message.
				if (game.Do (line))
					Console.WriteLine (game.Screen ());
			} catch (Exception e) {
				// An exception from the command or from any script it reached is printed as its
				// type name and message, and the loop goes on with the next line.
				Console.WriteLine (e.GetType ().Name + ": " + e.Message);
			}
		}
		// Writes out what the session stored, such as the Coins total kept by IndividualScript.
		PlayerPrefs.Save ();
	}

	//the scene, as the editor would have set it, after its first frame
	public Game () {
		// Empties the world list and the coroutines, releases the keys and resets time, so a
		// second Game starts from nothing.
		Engine.Clear ();
		Transform main = Make<Transform> ("MainGame", null, new Vector3 ());
		menu = Make<MenuScript> ("menu", null, new Vector3 ());
		player = Make<PlayerController> ("player", main, new Vector3 ());
		// Setting the array here keeps Fill from replacing it, because Fill skips fields that are
		// already set.
		player.players = new IndividualScript [2];
		string[] runners = { "balaram", "krishna" };
		for (int i = 0; i < 2; i++) {
			// Runner 0, balaram, stands at x 0.6 and runner 1, krishna, at 0.6 - 1.2 = -0.6; both
			// are children of the player, so they move with it.
			player.players [i] = Make<IndividualScript> (runners [i], player.transform, new Vector3 (0.6f - 1.2f * i, 0, 0));
			player.players [i].menu = menu;
			player.players [i].help = Make<Text> (runners [i] + " help", null, new Vector3 ());
			// A single space keeps the text out of Screen, which skips blank texts, until a hint
			// sets it.
			player.players [i].help.text = " ";
		}
		menu.individualPlayer = player.players;
		player.balaram = player.players [0].transform;
		player.krishna = player.players [1].transform;
		menu.player = player;
		menu.MainGame = main.gameObject;
		// View 0 sits far off at z -2000 for the menu; view 1 is a child of the player one unit
		// up, so it follows the run.
		menu.campos = new Transform[] { Make<Transform> ("menu view", null, new Vector3 (0, 2, -2000)), Make<Transform> ("run view", player.transform, new Vector3 (0, 1, 0)) };

		GameObject camera = new GameObject ("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera> ();
		camera.AddComponent<SmoothFollow> ().target = menu.campos [0];
		cam = camera.transform;

		player.tracks = new GameObject [2];
		for (int t = 0; t < 2; t++) {
			// Track 1 starts at z 0 and track 2 at z 1030; every point below is offset by z, so
			// track 2 is track 1 shifted by 1030.
			float z = 1030 * t;
			string name = "Track" + (t + 1);
			Transform track = Make<Transform> ("track" + (t + 1), main, new Vector3 (0, 0, z));
			Make<Transform> (name, track, new Vector3 (0, 0, z + 5), name);
			Make<Transform> (name + "WayEnter", track, new Vector3 (0, 0, z + 390), name + "WayEnter");
			Make<Transform> (name + "WayExit", track, new Vector3 (0, 0, z + 650), name + "WayExit");
			// 30 points every 30 units from z+100 at heights alternating 0 and 6; for example, i =
			// 3 on track 1 gives (0, 6, 190).
			Transform[] spawn = Points (track, 30, i => new Vector3 (0, i % 2 * 6, z + 100 + 30 * i));
			Transform[] animal = Points (track, 4, i => new Vector3 (i % 2 * 10 - 5, 0, z + 150 + 200 * i));
			// kway runs forward from z+400 with x alternating -2 and -0.6; bway runs back from
			// z+630 with x alternating 0.6 and 2, so both stay between the WayEnter mark at 390
			// and the WayExit mark at 650.
			Transform[] kway = Points (track, 24, i => new Vector3 (i % 2 == 0 ? -2 : -0.6f, 0, z + 400 + 10 * i));
			Transform[] bway = Points (track, 24, i => new Vector3 (i % 2 == 1 ? 2 : 0.6f, 0, z + 630 - 10 * i));
			if (t == 0) {
				player.SpawnWayPoints = spawn;
				player.animalsWaypoints1 = animal;
				player.kway = kway;
				player.bway = bway;
			} else {
				player.SpawnWayPoints2 = spawn;
				player.animalsWaypoints2 = animal;
				player.kway2 = kway;
				player.bway2 = bway;
			}
			player.tracks [t] = track.gameObject;
		}
		// Empty slots sized to the 30 spawn points and the 4 animal points of each track.
		player.instance1 = new GameObject [30];
		player.instance2 = new GameObject [30];
		player.instance3 = new GameObject [4];
		player.instance4 = new GameObject [4];

		//obstacles, a row of three coins in every fourth; from 102 on with an animation
		string[] tags = { "Coin", "Troll", "sides", "Obstacle" };
		List<ChildEnable> rows = new List<ChildEnable> ();
		player.Obstacles = new GameObject [104];
		for (int i = 0; i < 104; i++) {
			// The tag cycles with i % 4, so obstacles 0, 4, …, 100 are the 26 coin rows, and 101
			// is a Troll; 102 and 103 both take Obstacle instead of the cycle's sides and
			// Obstacle.
			GameObject o = Make<Transform> ("obstacle" + i, main, new Vector3 (), i < 102 ? tags [i % 4] : "Obstacle").gameObject;
			if (i >= 102)
				o.AddComponent<Animation> ();
			if (o.CompareTag ("Coin")) {
				rows.Add (o.AddComponent<ChildEnable> ());
				for (int c = 0; c < 3; c++) {
					// Each coin gets the Coin tag and a collider of its own at local z 0, 2 and 4;
					// the row also carries the tag, but it has children, so Touchable picks a
					// coin.
					RotateScript coin = Make<RotateScript> ("coin", o.transform, new Vector3 (0, 0, 2 * c), "Coin");
					coin.axis = new Vector3 (0, 1, 0);
					coin.player = player.gameObject;
				}
			}
			o.SetActive (false);
			player.Obstacles [i] = o;
		}
		// The 26 rows, in obstacle order.
		player.coinsenabled = rows.ToArray ();
		// Ten untagged points, so they have no collider and nothing can touch them.
		player.animals = Points (main, 10, i => new Vector3 ()).Select (a => a.gameObject).ToArray ();
		foreach (GameObject a in player.animals)
			a.SetActive (false);

		menu.TutTrack = Make<Transform> ("tutorial track", main, new Vector3 (0, 0, -513));
		menu.TutPlayerPos = Make<Transform> ("tutorial start", menu.TutTrack, new Vector3 (0, 0, -500));
		// Touching one of these hints makes IndividualScript write Left or Right into the runner's
		// help text and stop time.
		Make<Transform> ("hint", menu.TutTrack, new Vector3 (0, 0, -480), "Left");
		Make<Transform> ("hint", menu.TutTrack, new Vector3 (0, 0, -460), "Right");

		ads = Make<Adload> ("ads", null, new Vector3 ());
		ads.ad = ads.gameObject.AddComponent<GoogleMobileAdsDemoScript> ();

		// Runs after the wiring above, so only fields that are still null get new objects; the ads
		// script is not filled.
		foreach (MonoBehaviour script in new MonoBehaviour[] { menu, player, player.players [0], player.players [1] })
			Fill (script);
		// canvasPages has the 6 elements named in sizes; only page 0 stays active.
		for (int i = 1; i < 6; i++)
			menu.canvasPages [i].SetActive (false);
		// Hiding MainGame leaves the player, the runners, the tracks and the obstacles inactive in
		// the hierarchy, so Engine.Frame neither starts nor updates their scripts until it is
		// activated.
		foreach (GameObject o in menu.mainmenuplayers.Concat (new[] { menu.SavemePage, menu.playerChange, player.blurEffect, main.gameObject }))
			o.SetActive (false);
		player.speed = player.realSpeed = 20;
		player.indexspeed = 5;
		player.ScoreTimeRate = 0.5f;
		// This frame calls Start only on scripts that are active now, such as the menu and the
		// ads, whose Start creates and loads the banner.
		Engine.Frame ();
	}

	static Transform[] Points (Transform parent, int count, Func<int, Vector3> at) {
		// The points are named point0, point1, … under parent, and point i is placed at at(i).
		return Enumerable.Range (0, count).Select (i => Make<Transform> ("point" + i, parent, at (i))).ToArray ();
	}

	//an object of the scene at its place, a trigger where it has a tag
	static T Make<T> (string name, Transform parent, Vector3 at, string tag = null) where T : Component {
		// Only tagged objects get a Collider, so GetComponent<Collider> on an untagged one gives
		// null.
		T c = (T)Make (typeof (T), name, parent);
		c.transform.position = at;
		if (tag != null) {
			c.gameObject.tag = tag;
			c.gameObject.AddComponent<Collider> ();
		}
		return c;
	}

	static UnityEngine.Object Make (Type type, string name, Transform parent) {
		if (type != typeof (GameObject) && !typeof (Component).IsAssignableFrom (type)) {
			// Types that are not components, such as a Material, are made bare with only a name
			// and belong to no GameObject.
			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance (type);
			asset.name = name;
			return asset;
		}
		GameObject o = new GameObject (name);
		o.transform.parent = parent;
		if (type == typeof (GameObject))
			return o;
		// Every GameObject already has its Transform, so that one is returned rather than a second
		// being added.
		return type == typeof (Transform) ? o.transform : o.AddComponent (type);
	}

	//gives each unset public field of the script an object, and each unset array its objects
	static void Fill (MonoBehaviour script) {
		foreach (FieldInfo f in script.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			Type type = f.FieldType.IsArray ? f.FieldType.GetElementType () : f.FieldType;
			// Skips fields that are already set and fields whose element type is not a
			// UnityEngine.Object, such as numbers and strings.
			if (f.GetValue (script) != null || !typeof (UnityEngine.Object).IsAssignableFrom (type))
				continue;
			if (!f.FieldType.IsArray) {
				f.SetValue (script, Make (type, f.Name, null));
				continue;
			}
			// The array length comes from sizes by field name, or is 2 for any other name;
			// canvasPages gets 6 objects named canvasPages0 to canvasPages5. All of them are made
			// without a parent, so they are active at the root.
			Array objects = Array.CreateInstance (type, sizes.GetValueOrDefault (f.Name, 2));
			for (int i = 0; i < objects.Length; i++)
				objects.SetValue (Make (type, f.Name + i, null), i);
			f.SetValue (script, objects);
		}
	}

	//one typed command, followed by a frame (frames N: N in all); false for one that it doesn't know
	public bool Do (string line) {
		// Dropping empty entries lets extra spaces pass; a blank line gives false with no frame
		// run.
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return false;
		switch (w [0]) {
		// The name must be a KeyCode member such as LeftArrow; the key is held down only for the
		// frame run at the end of Do.
		case "key" when w.Length == 2 && Enum.TryParse (w [1], out KeyCode key):
			Engine.Press (key);
			break;
		// An index outside powers fails this guard and falls through to default, where a two-word
		// line is unknown.
		case "press" when w.Length == 2 && int.TryParse (w [1], out int n) && n >= 0 && n < player.powers.Length:
			player.powers [n].OnPointerDown (new PointerEventData ());
			break;
		case "release" when w.Length == 2 && int.TryParse (w [1], out int n) && n >= 0 && n < player.powers.Length:
			player.powers [n].OnPointerUp (new PointerEventData ());
			break;
		// For example, "touch krishna Coin" passes the first active single coin to the
		// OnTriggerEnter of every script on krishna.
		case "touch" when w.Length == 3:
			GameObject runner = w [1] == "krishna" ? player.krishna.gameObject : w [1] == "balaram" ? player.balaram.gameObject : w [1] == "player" ? player.gameObject : null;
			GameObject other = Touchable (w [2]);
			if (runner == null || other == null) {
				Console.WriteLine ("Nothing to touch: " + line);
				return false;
			}
			Engine.Touch (runner, other.GetComponent<Collider> ());
			break;
		case "frames" when w.Length == 2 && int.TryParse (w [1], out int frames):
			// Runs N - 1 frames here and the final one after the switch, so 0 or a negative count
			// still runs one frame.
			for (int i = 1; i < frames; i++)
				Engine.Frame ();
			break;
		default:
			// A lone word is looked up on the menu, then the player, then the ads, and the first
			// script with a matching method wins; a line of two or more words gets no owner.
			MonoBehaviour owner = w.Length > 1 ? null : new MonoBehaviour[] { menu, player, ads }.FirstOrDefault (b => Button (b, w [0]) != null);
			if (owner == null) {
				Console.WriteLine ("Unknown command: " + line);
				return false;
			}
			// DoNotWrapExceptions lets a script's own exception reach Main with its real type
			// rather than wrapped in a TargetInvocationException.
			Button (owner, w [0]).Invoke (owner, BindingFlags.DoNotWrapExceptions, null, null, null);
			break;
		}
		Engine.Frame ();
		return true;
	}

	//what touch takes: an active object with that tag, a single one (a coin, not its row)
	public static GameObject Touchable (string tag) {
		// Takes the first match in creation order; childCount 0 rules out coin rows, which share
		// the Coin tag with their coins.
		return Engine.objects.FirstOrDefault (o => o.activeInHierarchy && o.CompareTag (tag) && o.transform.childCount == 0);
	}

	static MethodInfo Button (MonoBehaviour script, string name) {
		// DeclaredOnly and the empty parameter list keep inherited methods such as GetType or
		// ToString from passing as commands.
		return script.GetType ().GetMethod (name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
	}

	//what the screen shows
	public string Screen () {
		// Lists the indices of active pages, for example "pages: 0" on the first screen.
		StringBuilder s = new StringBuilder ("pages:");
		for (int i = 0; i < menu.canvasPages.Length; i++)
			if (menu.canvasPages [i].activeSelf)
				s.Append (" " + i);
		if (menu.SavemePage.activeSelf)
			s.Append (" | save me");
		if (menu.playerChange.activeSelf)
			s.Append (" | player selection");
		// The settings panel counts as open when its Animator holds slide true, rather than by any
		// object's active state.
		if (menu.animeSet.GetBool ("slide"))
			s.Append (" | settings");
		s.Append ("\ntexts:");
		foreach (GameObject o in Engine.objects) {
			Text t = o.GetComponent<Text> ();
			// A colour is named only when it equals pure green or pure red.
			if (t && o.activeInHierarchy && t.text.Trim () != "")
				s.Append (" " + o.name + " \"" + t.text + "\"" + (t.color.Equals (Color.green) ? " green" : t.color.Equals (Color.red) ? " red" : "") + ";");
		}
		s.AppendFormat ("\nbars: ghost {0:0.00}, boost {1:0.00}; shop: ghost {2:0.00}, boost {3:0.00}", player.powerImages [0].fillAmount, player.powerImages [1].fillAmount, menu.powerImages [0].fillAmount, menu.powerImages [1].fillAmount);
		s.Append ("\nshown:");
		// These count by activeSelf, so an object hidden only through a parent still appears.
		foreach (GameObject o in menu.BuyBut.Concat (menu.buys).Concat (menu.cancel).Concat (menu.mainmenuplayers).Append (player.blurEffect))
			if (o.activeSelf)
				s.Append (" " + o.name);
		foreach (Image promo in menu.temp.Where (t => t.sprite))
			s.Append (" " + promo.gameObject.name + " " + promo.sprite.texture.width + "x" + promo.sprite.texture.height);
		s.Append ("\nskins: " + string.Join (", ", menu.krishbalmat.Concat (menu.ramlaxmat).Select (m => m.name + " " + (m.mainTexture ? m.mainTexture.name : "-"))));
		// "time stopped" appears when timeScale is 0, as a hint sets it.
		s.AppendFormat ("\nrunners: krishna x {0:0.00}, balaram x {1:0.00}, z {2:0.0}{3}; tracks at z {4:0} and {5:0}; camera {6}", player.krishna.position.x, player.balaram.position.x, player.transform.position.z,
			Time.timeScale == 0 ? ", time stopped" : "", player.tracks [0].transform.position.z, player.tracks [1].transform.position.z, cam.position);
		return s.ToString ();
	}
}
