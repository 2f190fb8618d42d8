/*
 * Reads one line of player input as a verb and an argument, and acts on the scene's objects by
 * name. It can click buttons, fill input fields, send mouse down and up, let time pass or print
 * the object tree. Objects are looked up through Find, which prints a message when no object has
 * that name. Whether the verb is known or not, each line ends with exactly one Engine.Frame, so a
 * command's effects settle before the next line is read.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's commands: click, type, down, up, wait and show. Each is followed by one frame.
/// </summary>
public static class Commands {

	/// <summary>
	/// Only the first space splits the line, so "type input_nombre Ana María" gives verb "type" and
	/// rest "input_nombre Ana María". A line with no space is all verb with an empty rest. The
	/// trailing '\r' is trimmed so lines with Windows line ends still match.
	/// </summary>
	public static void Run(string line) {
		line = line.TrimEnd('\r');
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1);
		switch (verb) {
			case "click":
				Click(rest);
				break;
			case "type":
				// The appended space gives a name with no text an end. For rest "input_nombre",
				// nameEnd is 12 and Math.Min keeps the text start at 12, so the field is set to
				// the empty string.
				int nameEnd = (rest + " ").IndexOf(' ');
				InputField field = Find(rest.Substring(0, nameEnd))?.GetComponent<InputField>();
				if (field != null) {
					field.text = rest.Substring(Math.Min(nameEnd + 1, rest.Length));
				}
				break;
			case "down":
				GameObject pressed = Find(rest);
				if (pressed != null) {
					Engine.MouseDown(pressed);
				}
				break;
			case "up":
				GameObject released = Find(rest);
				if (released != null) {
					Engine.MouseUp(released);
				}
				break;
			case "wait":
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
					Console.WriteLine("wait takes seconds, such as: wait 1.5");
					break;
				}
				// The last frame is the one that follows every command.
				for (int frame = 1; frame < Math.Round(seconds / Engine.step); frame++) {
					// For wait 1.5 with a step of 0.02, 1.5 / 0.02 rounds to 75. The loop runs 74
					// frames and the frame after the switch makes 75. A wait of 0 or less runs
					// only that final frame.
					Engine.Frame();
				}
				break;
			case "show":
				// With no name, every root is shown. A name that is not found becomes a null
				// entry, which the filter below drops after Find has printed its message.
				GameObject[] roots = rest.Length == 0 ? Engine.Roots() : new[] { Find(rest) };
				foreach (GameObject root in roots.Where(r => r != null)) {
					Show(root.transform, 0);
				}
				break;
			default:
				Console.WriteLine("no command " + verb + "; the commands: click NAME, type NAME TEXT, down NAME, up NAME, wait SECONDS, show [NAME]");
				break;
		}
		Engine.Frame();
	}

	static GameObject Find(string name) {
		GameObject found = GameObject.Find(name);
		if (found == null) {
			Console.WriteLine("no active object " + name);
		}
		return found;
	}

	/// <summary>Runs the button's onClick, unless it or a CanvasGroup above it takes no clicks.</summary>
	static void Click(string name) {
		Button button = Find(name)?.GetComponent<Button>();
		if (button == null) {
			Console.WriteLine("no button " + name);
			return;
		}
		// The walk starts at the button itself and goes up to the root. A group hidden anywhere
		// above, as Scenes.Hide leaves one, blocks the click.
		for (Transform t = button.transform; t != null; t = t.parent) {
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null && (!group.interactable || !group.blocksRaycasts)) {
				Console.WriteLine(name + " takes no clicks: " + t.name + " is not interactable");
				return;
			}
		}
		if (!button.interactable) {
			Console.WriteLine(name + " is not interactable");
			return;
		}
		button.onClick.Invoke();
	}

	static void Show(Transform t, int depth) {
		Console.WriteLine(new string(' ', 2 * depth) + t.name + ": " + string.Join("; ", t.gameObject.GetComponents<Component>().Select(Describe)));
		foreach (Transform child in t) {
			Show(child, depth + 1);
		}
	}

	/// <summary>
	/// The first matching case wins. A RectTransform falls under Transform and shows a position;
	/// types without a case show their class name.
	/// </summary>
	static string Describe(Component c) {
		CultureInfo invariant = CultureInfo.InvariantCulture;
		switch (c) {
			case Transform t:
				return string.Format(invariant, "({0:0.##}, {1:0.##})", t.position.x, t.position.y);
			case Text text:
				return string.Format(invariant, "text \"{0}\" alpha {1:0.##}", text.text, text.color.a);
			case GUIText text:
				return "text \"" + text.text + "\"";
			case InputField field:
				return "input \"" + field.text + "\"";
			case Image image:
				return string.Format(invariant, "image alpha {0:0.##}{1}", image.color.a, image.overrideSprite == null ? "" : " sprite " + image.overrideSprite.name);
			case Button button:
				return button.interactable ? "button" : "button not interactable";
			case CanvasGroup group:
				return string.Format(invariant, "alpha {0:0.##} interactable {1}", group.alpha, group.interactable);
			case SpriteRenderer sprite:
				return sprite.enabled ? "sprite shown" : "sprite hidden";
			case AudioSource audio:
				return "audio " + (audio.isPlaying ? "playing" : "stopped") + (audio.mute ? " muted" : "") + (audio.loop ? " loop" : "");
			case Animator animator:
				return "animator " + (animator.lastTrigger ?? "-");
			default:
				return c.GetType().Name;
		}
	}
}
