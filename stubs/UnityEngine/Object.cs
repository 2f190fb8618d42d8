// Stand-in for the Unity engine: objects, components and the transform hierarchy of the loaded scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>Copies a GameObject with its children and components into the scene at position.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Copy(null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			if (!Engine.building) {
				Engine.Awake(copy.GetComponentsInChildren<MonoBehaviour>());
			}
			return copy;
		}

		/// <summary>The GameObject leaves the scene at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			// Only GameObjects can be destroyed here, since a component fails the cast; Unity's
			// Destroy removes just that component.
			Engine.destroyQueue.Add((GameObject)obj);
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object o && this == o;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; private set; }

		/// <summary>Joins the loaded scene. A Transform subclass among the types takes the Transform's place.</summary>
		public GameObject(string name, params Type[] types) {
			this.name = name;
			Type transformType = Array.Find(types, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			transform = (Transform)Attach((Component)Activator.CreateInstance(transformType));
			foreach (Type type in types) {
				if (type != transformType) {
					Attach((Component)Activator.CreateInstance(type));
				}
			}
			Engine.objects.Add(this);
		}

		/// <summary>The active scene object with this name, or null.</summary>
		public static GameObject Find(string name) {
			// Only whole names are matched and active state plays no part, while Unity's Find also
			// takes a hierarchy path such as a/b and skips inactive objects.
			return Engine.objects.Find(go => go.name == name);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = (T)Attach(new T());
			if (!Engine.building && component is MonoBehaviour script && Engine.objects.Contains(this)) {
				Engine.Awake(new[] { script });
			}
			return component;
		}

		public T GetComponent<T>() where T : class {
			return components.Find(c => c is T) as T;
		}

		public T[] GetComponents<T>() where T : class {
			return components.OfType<T>().ToArray();
		}

		/// <summary>Finds a component by the name of its class or of a base class.</summary>
		public Component GetComponent(string type) {
			return components.Find(c => {
				for (Type t = c.GetType(); t != null; t = t.BaseType) {
					if (t.Name == type) {
						return true;
					}
				}
				return false;
			});
		}

		/// <summary>This object, then its children depth first.</summary>
		public T[] GetComponentsInChildren<T>() where T : class {
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : class {
			foreach (Component c in components) {
				if (c is T t) {
					found.Add(t);
				}
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Collect(found);
			}
		}

		Component Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name, transform.GetType());
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			foreach (Component c in components) {
				if (c != transform) {
					// MemberwiseClone copies fields shallowly, so a copied component's references
					// still point where the original's did. Unity's Instantiate redirects
					// references within the copied hierarchy to the copies.
					copy.Attach(c.Clone());
				}
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : class {
			return gameObject.GetComponentsInChildren<T>();
		}

		public T GetComponentInChildren<T>() where T : class {
			T[] found = gameObject.GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		internal Component Clone() {
			return (Component)MemberwiseClone();
		}
	}

	/// <summary>Enumerates its children.</summary>
	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;

		/// <summary>Keeps localPosition: the host sets it after parenting.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position {
			// The getter adds local positions up the parent chain and ignores rotation and scale,
			// which Unity's Transform applies from each parent.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void Translate(Vector3 translation) {
			localPosition = localPosition + translation;
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}
	}
}
