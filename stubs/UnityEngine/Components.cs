// Stand-in for the Unity engine: the built-in components, which keep the state that scripts set and the host shows.
using System.Linq;

namespace UnityEngine {

	/// <summary>Orthographic, over the whole screen.</summary>
	public class Camera : Component {
		public float orthographicSize = 5;

		/// <summary>The scene's camera.</summary>
		public static Camera main {
			get { return Engine.objects.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 screen) {
			Vector3 offset = new Vector3(screen.x - Screen.width / 2, screen.y - Screen.height / 2, 0) * UnitsPerPixel;
			return transform.position + offset + new Vector3(0, 0, screen.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 world) {
			Vector3 offset = (world - transform.position) * (1 / UnitsPerPixel);
			return new Vector3(offset.x + Screen.width / 2, offset.y + Screen.height / 2, world.z - transform.position.z);
		}
	}

	public class CanvasGroup : Component {
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public class Sprite : Object {
	}

	public class SpriteRenderer : Component {
		public bool enabled = true;
	}

	public class Animator : Component {
		public string lastTrigger;

		public void SetTrigger(string name) {
			lastTrigger = name;
		}
	}

	public class GUIText : Component {
		public string text = "";
	}

	public class AudioClip : Object {
	}

	public enum AudioRolloffMode { Linear }

	/// <summary>Plays nothing aloud: it keeps whether it was started and stopped.</summary>
	public class AudioSource : Component {
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		public bool loop;
		public bool mute;
		public AudioClip clip;

		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class Collider2D : Component {
	}

	/// <summary>A box at the object's position plus offset, size wide and high.</summary>
	public class BoxCollider2D : Collider2D {
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);
	}
}
