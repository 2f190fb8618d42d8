// Stand-in for the Unity engine: the UI components and the events that wire a button to its listeners.
using System.Collections.Generic;

namespace UnityEngine.Events {

	public delegate void UnityAction();

	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			listeners.Add(call);
		}

		public void Invoke() {
			foreach (UnityAction call in listeners.ToArray()) {
				call();
			}
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : Component {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite overrideSprite;
	}

	public class Selectable : Component {
		public bool interactable = true;
	}

	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent();
	}

	public class InputField : Selectable {
		public string text = "";
	}
}
