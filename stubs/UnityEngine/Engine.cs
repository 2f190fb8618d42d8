// Stand-in for the Unity engine: the player loop, and the hooks through which a host builds scenes,
// runs frames and passes on the mouse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		/// <summary>Seconds of unscaled time in a frame.</summary>
		public const float step = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
		internal static bool building;
		internal static double clock;
		static int frameCount;
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static int levelToLoad = -1;
		static readonly List<Routine> routines = new List<Routine>();
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public double wakeAt;
			public int frame;
		}

		/// <summary>Adds a scene to the build, in build order; build makes its objects and sets their values.</summary>
		public static void AddScene(string name, Action build) {
			scenes.Add((name, build));
		}

		public static int SceneIndex(string name) {
			return scenes.FindIndex(s => s.name == name);
		}

		/// <summary>Destroys every scene object, builds scene index anew and wakes its scripts.</summary>
		public static void Load(int index) {
			foreach (GameObject go in objects.ToArray()) {
				Remove(go);
			}
			routines.Clear();
			destroyQueue.Clear();
			touching.Clear();
			levelToLoad = -1;
			Application.loadedLevel = index;
			building = true;
			scenes[index].build();
			building = false;
			Awake(Scripts());
		}

		internal static void LoadAtEndOfFrame(int index) {
			levelToLoad = index;
		}

		/// <summary>Takes a GameObject and its children out of the scene, to be copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject go) {
			foreach (Transform t in go.GetComponentsInChildren<Transform>()) {
				objects.Remove(t.gameObject);
			}
			return go;
		}

		/// <summary>The scene's objects that have no parent.</summary>
		public static GameObject[] Roots() {
			return objects.Where(go => go.transform.parent == null).ToArray();
		}

		public static void MouseDown(GameObject go) {
			Camera camera = Camera.main;
			if (camera != null) {
				Input.mousePosition = camera.WorldToScreenPoint(go.transform.position);
			}
			Input.fire1Down = true;
			Send(go, "OnMouseDown");
		}

		public static void MouseUp(GameObject go) {
			Send(go, "OnMouseUp");
		}

		/// <summary>One frame: Start, triggers, Update, coroutines, then destruction and loading.</summary>
		public static void Frame() {
			frameCount++;
			clock += Time.deltaTime;
			MonoBehaviour[] fresh;
			while ((fresh = Scripts().Where(s => !s.started).ToArray()).Length > 0) {
				foreach (MonoBehaviour script in fresh) {
					script.started = true;
					Call(script, "Start");
				}
			}
			Triggers();
			foreach (MonoBehaviour script in Scripts()) {
				if (Alive(script)) {
					Call(script, "Update");
				}
			}
			foreach (Routine routine in routines.ToArray()) {
				if (routines.Contains(routine) && routine.frame < frameCount && routine.wakeAt <= clock + 1e-6) {
					Resume(routine);
				}
			}
			Input.fire1Down = false;
			foreach (GameObject go in destroyQueue.ToArray()) {
				Remove(go);
			}
			destroyQueue.Clear();
			if (levelToLoad >= 0) {
				Load(levelToLoad);
			}
		}

		internal static void Awake(IEnumerable<MonoBehaviour> scripts) {
			foreach (MonoBehaviour script in scripts) {
				Call(script, "Awake");
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) {
			Routine routine = new Routine { owner = owner, steps = steps };
			routines.Add(routine);
			Resume(routine);
		}

		static void Resume(Routine routine) {
			if (!Alive(routine.owner) || !routine.steps.MoveNext()) {
				routines.Remove(routine);
				return;
			}
			routine.frame = frameCount;
			routine.wakeAt = clock + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
		}

		static bool Alive(Component c) {
			return c != null && !destroyQueue.Contains(c.gameObject);
		}

		static MonoBehaviour[] Scripts() {
			return objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
		}

		static void Remove(GameObject go) {
			foreach (Transform t in go.GetComponentsInChildren<Transform>()) {
				objects.Remove(t.gameObject);
				t.gameObject.destroyed = true;
				t.gameObject.components.ForEach(c => c.destroyed = true);
			}
			go.transform.parent = null;
		}

		/// <summary>OnTriggerEnter2D to the scripts of both objects when two boxes start to overlap.</summary>
		static void Triggers() {
			BoxCollider2D[] boxes = objects.SelectMany(go => go.components.OfType<BoxCollider2D>()).ToArray();
			Rect[] rects = boxes.Select(b => new Rect(b)).ToArray();
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < boxes.Length; i++) {
				for (int j = i + 1; j < boxes.Length; j++) {
					if (rects[i].Overlaps(rects[j])) {
						now.Add((boxes[i], boxes[j]));
						if (!touching.Contains((boxes[i], boxes[j]))) {
							Send(boxes[i].gameObject, "OnTriggerEnter2D", boxes[j]);
							Send(boxes[j].gameObject, "OnTriggerEnter2D", boxes[i]);
						}
					}
				}
			}
			touching = now;
		}

		struct Rect {
			readonly float x, y, halfWidth, halfHeight;

			public Rect(BoxCollider2D box) {
				Vector3 centre = box.transform.position + box.offset;
				x = centre.x;
				y = centre.y;
				halfWidth = box.size.x / 2;
				halfHeight = box.size.y / 2;
			}

			public bool Overlaps(Rect other) {
				return Math.Abs(x - other.x) < halfWidth + other.halfWidth && Math.Abs(y - other.y) < halfHeight + other.halfHeight;
			}
		}

		static void Send(GameObject go, string message, params object[] args) {
			foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray()) {
				Call(script, message, args);
			}
		}

		/// <summary>Calls the script's method of that name, private or public, if it has one.</summary>
		static void Call(MonoBehaviour script, string message, params object[] args) {
			Type type = script.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method)) {
				method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages[(type, message)] = method;
			}
			try {
				method?.Invoke(script, method.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				// As Unity's console does, the error is shown and the frame goes on.
				Debug.Log(e.InnerException);
			}
		}
	}
}
