// A stand-in for Unity, the host that loads the game's scripts: the objects of a scene, written from what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// The scene's objects. Each GameObject enters Engine.objects with a Transform of its own,
	/// components reach their object through gameObject, and a moved Transform carries its children
	/// along.
	/// </summary>
	public class Object {
		public string name;

		// As in Unity, an object tests true where it is set: if (!target) ...
		public static implicit operator bool (Object o) {
			return (object)o != null;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name) {
			this.name = name;
			transform = (Transform)AddComponent (typeof (Transform));
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) {
			active = value;
		}

		public bool CompareTag (string value) {
			return tag == value;
		}

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components)
				if (c is T found)
					return found;
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public bool CompareTag (string value) {
			return gameObject.CompareTag (value);
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine (IEnumerator routine) {
			Engine.StartCoroutine (routine);
		}
	}

	public enum Space { World, Self }

	// Positions are world positions; moving a parent moves its children with it. Rotations are kept as Euler angles.
	public class Transform : Component, IEnumerable {
		Vector3 place;
		Transform up;
		readonly List<Transform> children = new List<Transform> ();
		public Vector3 eulerAngles;

		public Vector3 position {
			get { return place; }
			set {
				Vector3 moved = value - place;
				place = value;
				foreach (Transform child in children)
					child.position += moved;
			}
		}

		public Transform parent {
			get { return up; }
			set {
				if (up != null)
					up.children.Remove (this);
				up = value;
				if (up != null)
					up.children.Add (this);
			}
		}

		public int childCount { get { return children.Count; } }
		public Vector3 forward { get { return Quaternion.Euler (eulerAngles) * Vector3.forward; } }

		public IEnumerator GetEnumerator () {
			return children.GetEnumerator ();
		}

		public void Translate (Vector3 translation) {
			position += Quaternion.Euler (eulerAngles) * translation;
		}

		/// <summary>
		/// Adds the angles to eulerAngles whatever relativeTo says, unlike Unity, which turns about
		/// local or world axes as the Space given asks.
		/// </summary>
		public void Rotate (float x, float y, float z, Space relativeTo) {
			eulerAngles += new Vector3 (x, y, z);
		}

		public void LookAt (Transform target) {
			Vector3 d = target.position - position;
			eulerAngles = new Vector3 ((float)(-Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2 (d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	public class Collider : Component {
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				return Engine.objects.Where (o => o.activeInHierarchy && o.CompareTag ("MainCamera")).Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c);
			}
		}
	}

	public class HideInInspector : Attribute {
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) {
		}
	}
}
