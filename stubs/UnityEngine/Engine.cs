// A stand-in for Unity, the host that loads the game's scripts: time, input, the frame loop, saved settings and downloads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine {
	/// <summary>
	/// Time, keys, the frame loop, settings and downloads for the game's scripts. Engine.Frame
	/// starts new behaviours, runs FixedUpdate, Update and the waiting coroutines, then advances
	/// time and releases the keys, so a key from Press is seen during one frame only.
	/// </summary>
	public static class Time {
		public static float time, deltaTime, smoothDeltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
	}

	public enum KeyCode { A, D, LeftArrow, RightArrow, Escape }

	public static class Input {
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode> ();

		public static bool GetKey (KeyCode key) {
			return down.Contains (key);
		}

		public static bool GetKeyDown (KeyCode key) {
			return down.Contains (key);
		}
	}

	// The engine's own part, for the start and the tests to drive: the world's objects and the frame loop.
	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<IEnumerator> routines = new List<IEnumerator> ();
		public static bool quit;

		public static void Clear () {
			objects.Clear ();
			routines.Clear ();
			Input.down.Clear ();
			Time.time = 0;
			Time.timeScale = 1;
			quit = false;
		}

		// The key is down for the next frame.
		public static void Press (KeyCode key) {
			Input.down.Add (key);
		}

		public static void Frame () {
			// Every frame lasts fixedDeltaTime times timeScale, 0.02 at normal speed, unlike
			// Unity, where deltaTime is the measured frame time.
			Time.deltaTime = Time.smoothDeltaTime = Time.fixedDeltaTime * Time.timeScale;
			foreach (MonoBehaviour b in Live ()) {
				if (!b.started) {
					b.started = true;
					Call (b, "Start");
				}
			}
			// FixedUpdate runs exactly once a frame, unlike Unity, which runs it as many times as
			// fixed steps fit into the frame.
			if (Time.timeScale > 0)
				foreach (MonoBehaviour b in Live ())
					Call (b, "FixedUpdate");
			foreach (MonoBehaviour b in Live ())
				Call (b, "Update");
			for (int i = 0; i < routines.Count; i++)
				if (Ready (routines [i]) && !routines [i].MoveNext ())
					routines.RemoveAt (i--);
			Time.time += Time.deltaTime;
			Input.down.Clear ();
		}

		// The physics' part: other enters the trigger of target's behaviours.
		public static void Touch (GameObject target, Collider other) {
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour> ().ToArray ())
				Call (b, "OnTriggerEnter", other);
		}

		internal static void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ())
				routines.Add (routine);
		}

		static bool Ready (IEnumerator routine) {
			if (routine.Current is WWW www)
				return www.isDone;
			if (routine.Current is WaitForSeconds wait)
				return Time.time >= wait.end;
			return true;
		}

		static IEnumerable<MonoBehaviour> Live () {
			foreach (GameObject o in objects.ToArray ())
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour> ().ToArray ())
					if (b.enabled && o.activeInHierarchy)
						yield return b;
		}

		// As Unity does, by name, private methods too.
		static void Call (MonoBehaviour b, string method, params object[] args) {
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke (b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class WaitForSeconds {
		internal readonly float end;

		public WaitForSeconds (float seconds) {
			end = Time.time + seconds;
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static NetworkReachability internetReachability {
			get { return NetworkInterface.GetIsNetworkAvailable () ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static void OpenURL (string url) {
			// Only prints the url, unlike Unity, which opens it.
			Console.WriteLine ("Open URL: " + url);
		}

		public static void Quit () {
			Console.WriteLine ("Quit");
			Engine.quit = true;
		}
	}

	public static class RenderSettings {
		public static Material skybox;
	}

	// Kept in memory and, once Save is called, in a file outside the game, which the first use reads back.
	public static class PlayerPrefs {
		static readonly string file = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "KrishnaBalaramaRun", "prefs.txt");
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, string> ();
					if (File.Exists (file))
						foreach (string line in File.ReadAllLines (file))
							prefs [line.Substring (0, line.IndexOf ('\t'))] = line.Substring (line.IndexOf ('\t') + 1);
				}
				return prefs;
			}
		}

		public static int GetInt (string key, int defaultValue) {
			return Prefs.TryGetValue ("int " + key, out string value) ? int.Parse (value) : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Prefs ["int " + key] = value.ToString ();
		}

		public static string GetString (string key, string defaultValue) {
			return Prefs.TryGetValue ("string " + key, out string value) ? value : defaultValue;
		}

		public static void SetString (string key, string value) {
			Prefs ["string " + key] = value;
		}

		public static void DeleteAll () {
			Prefs.Clear ();
		}

		public static void Save () {
			Directory.CreateDirectory (Path.GetDirectoryName (file));
			File.WriteAllLines (file, Prefs.Select (p => p.Key + "\t" + p.Value));
		}
	}

	// Downloads the url in the background; text is null when the download failed, texture when the body is no image.
	public class WWW {
		readonly Task<byte[]> body;
		Texture2D image;

		public WWW (string url) {
			body = Task.Run (async () => {
				using (HttpClient client = new HttpClient ()) {
					try {
						return await client.GetByteArrayAsync (url);
					} catch (Exception) {
						return null;
					}
				}
			});
		}

		public bool isDone { get { return body.IsCompleted; } }
		public string text { get { return body.Result == null ? null : Encoding.UTF8.GetString (body.Result); } }

		public Texture2D texture {
			get {
				if (image == null && body.Result != null) {
					try {
						ImageResult decoded = ImageResult.FromMemory (body.Result);
						image = new Texture2D (decoded.Width, decoded.Height);
					} catch (Exception) {
					}
				}
				return image;
			}
		}
	}
}
