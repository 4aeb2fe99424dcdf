// A stand-in for Unity, the host that loads the game's scripts: materials, textures, sound and animation, with no renderer.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D (int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object {
		public Texture mainTexture;
	}

	public class Sprite : Object {
		public Texture2D texture;

		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) {
			return new Sprite { texture = texture };
		}
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
			Console.WriteLine ("Sound: " + gameObject.name + " plays");
		}

		public void Stop () {
			isPlaying = false;
			Console.WriteLine ("Sound: " + gameObject.name + " stops");
		}
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, bool> values = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value) {
			values [name] = value;
		}

		public bool GetBool (string name) {
			return values.GetValueOrDefault (name);
		}
	}

	// Plays nothing: there is no renderer.
	public class Animation : Behaviour {
		public void Play (string animation) {
		}
	}
}
