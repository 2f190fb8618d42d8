// Stand-in for the Unity engine: values, time, input, scenes, saved preferences and resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Any index other than 0 gives y here, while Unity's Vector2 indexer throws
		/// IndexOutOfRangeException for indices other than 0 and 1.
		/// </summary>
		public float this[int index] { get { return index == 0 ? x : y; } }

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 v, float f) {
			return new Vector3(v.x * f, v.y * f, v.z * f);
		}
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Random {
		static readonly System.Random generator = new System.Random();

		/// <summary>From min up to, but not including, max.</summary>
		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}

		/// <summary>From min to max, both included.</summary>
		public static float Range(float min, float max) {
			return min + generator.Next(0, (1 << 24) + 1) / (float)(1 << 24) * (max - min);
		}
	}

	public static class Time {
		public static float timeScale = 1;

		public static float deltaTime { get { return Engine.step * timeScale; } }
	}

	public static class Screen {
		/// <summary>
		/// The screen is fixed at 800 by 600 pixels, whereas Unity reports the real size of the
		/// window or display.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		/// <summary>At the end of the frame the scene is destroyed and built again.</summary>
		public static void LoadLevel(int index) {
			Engine.LoadAtEndOfFrame(index);
		}

		public static void LoadLevel(string name) {
			LoadLevel(Engine.SceneIndex(name));
		}

		/// <summary>This platform opens an address by printing it.</summary>
		public static void OpenURL(string url) {
			// This only prints the address, while Unity asks the system to open it, such as in a
			// browser.
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	/// <summary>Kept in PlayerPrefs.txt in the current folder, one "key=value" a line.</summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values() {
			if (values == null) {
				values = new Dictionary<string, string>();
				if (File.Exists(file)) {
					foreach (string line in File.ReadAllLines(file)) {
						int equals = line.IndexOf('=');
						if (equals > 0) {
							values[line.Substring(0, equals)] = line.Substring(equals + 1);
						}
					}
				}
			}
			return values;
		}

		public static string GetString(string key, string defaultValue = "") {
			return Values().TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) {
			Values()[key] = value;
			Save();
		}

		public static void SetInt(string key, int value) {
			SetString(key, value.ToString());
		}

		public static void DeleteAll() {
			Values().Clear();
			Save();
		}

		static void Save() {
			File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public enum TouchPhase { Began }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>A mouse only: the host's mouse down is Fire1; there are no touches.</summary>
	public static class Input {
		internal static bool fire1Down;

		public static Vector3 mousePosition { get; internal set; }

		public static int touchCount { get { return 0; } }

		public static Touch[] touches { get { return new Touch[0]; } }

		public static bool GetButtonDown(string buttonName) {
			return buttonName == "Fire1" && fire1Down;
		}
	}

	/// <summary>Waits that many seconds of scaled time.</summary>
	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute {
		/// <summary>
		/// min and max are ignored here, while in Unity the attribute shows the field in the
		/// inspector as a slider clamped to that range.
		/// </summary>
		public RangeAttribute(float min, float max) {
		}
	}

	public static class Resources {
		/// <summary>A sprite named by the path, when Resources/path.png ships with the program; else null.</summary>
		public static T Load<T>(string path) where T : Object {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			return File.Exists(file) && typeof(T) == typeof(Sprite) ? (T)(Object)new Sprite { name = Path.GetFileName(path) } : null;
		}
	}
}
