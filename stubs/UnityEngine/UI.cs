// A stand-in for Unity's UI, for the game's scripts: images, texts and the pointer's events.
namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Sprite sprite;
		float fill = 1;

		public float fillAmount {
			get { return fill; }
			set { fill = System.Math.Clamp (value, 0, 1); }
		}
	}

	public class Text : Behaviour {
		public string text = "";
		public Color color;
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {
	}

	public interface IPointerDownHandler {
		void OnPointerDown (PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp (PointerEventData eventData);
	}
}
