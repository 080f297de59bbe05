// The start: does the engine's part for the game's scripts. It builds the four scenes, loads Menu,
// then reads commands from standard input, one a line, until the input ends.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	public static void Main () {
		Start ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Command (line);
		}
	}

	public static void Start () {
		// The builders must be registered first: LoadLevel only records the scene name, and the
		// frame that Step runs looks that name up among the registered builders to build Menu.
		Scenes.Register ();
		Application.LoadLevel ("Menu");
		Step ();
	}

	// A frame, and one more when it loaded a scene, so that the new scene has started.
	static void Step () {
		// Only one extra frame is run, so a scene loaded during that extra frame gets its Start
		// calls at the next command instead.
		if (Engine.Frame ()) {
			Engine.Frame ();
		}
	}

	static float Number (string word) {
		// InvariantCulture makes "0.5" parse the same on any machine locale; text that is not a
		// number throws FormatException, which Command catches.
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	public static void Command (string line) {
		// With repeated spaces removed, "click  PlayBut" still splits into two words. A blank line
		// gives no words, which the switch treats as the empty command.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words.Length == 0 ? "" : words[0]) {
			case "":
				return;
			case "click":
				// A missing name makes words[1] throw IndexOutOfRangeException, which is reported
				// below as not understood.
				Button button = Find<Button> (words[1]);
				// A null button needs no message here, because Find has already printed one.
				if (button != null && !button.interactable) {
					Console.WriteLine (words[1] + " can't be pressed");
				}
				else if (button != null) {
					button.onClick.Invoke ();
				}
				break;
			case "toggle":
				Toggle toggle = Find<Toggle> (words[1]);
				if (toggle != null) {
					toggle.isOn = !toggle.isOn;
				}
				break;
			case "pick":
				HSVPicker picker = Find<HSVPicker> (words[1]);
				if (picker != null) {
					picker.AssignColor (new Color (Number (words[2]), Number (words[3]), Number (words[4])));
				}
				break;
			case "tap":
				Engine.Tap (Number (words[1]), Number (words[2]));
				break;
			case "point":
				Engine.Point (Number (words[1]), Number (words[2]));
				break;
			case "wait":
				// Seconds become 60 frames each, rounded: "wait 0.5" runs 30 frames. Zero, a
				// negative number or anything under 1/120 s runs no frame at all.
				for (int frame = (int)Math.Round (Number (words[1]) * 60); frame > 0; frame--) {
					Engine.Frame ();
				}
				return;
			case "look":
				Console.WriteLine ("Scene " + Engine.scene + ", time scale " + Time.timeScale);
				foreach (GameObject o in Engine.Roots) {
					Look (o, "  ");
				}
				return;
			default:
				Console.WriteLine ("Commands: click NAME, toggle NAME, pick NAME R G B, tap X Y, point X Y, wait S, look");
				return;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
			Console.WriteLine ("Not understood: " + line);
			return;
		}
		// Every command that acts on the game ends with a frame, so its effects show at once; a
		// tap is turned into a touch only in that frame.
		Step ();
	}

	static T Find<T> (string name) {
		GameObject o = GameObject.Find (name);
		// GameObject.Find sees active objects only, so a button under a hidden menu gives the "No
		// … here" message.
		T found = o == null ? default (T) : o.GetComponent<T> ();
		if (found == null) {
			Console.WriteLine ("No " + typeof (T).Name + " " + name + " here");
		}
		return found;
	}

	// Active objects as a tree, trail pieces left out.
	static void Look (GameObject o, string indent) {
		// Returning here also skips the whole subtree, so the children of a hidden menu are never
		// listed.
		if (!o.activeSelf || o.name == "Trail(Clone)") {
			return;
		}
		string line = indent + o.name;
		Text text = o.GetComponent<Text> ();
		Toggle toggle = o.GetComponent<Toggle> ();
		Button button = o.GetComponent<Button> ();
		RawImage image = o.GetComponent<RawImage> ();
		PlayerControl player = o.GetComponent<PlayerControl> ();
		EnemyControl enemy = o.GetComponent<EnemyControl> ();
		if (text != null) {
			line += " \"" + text.text.Replace ("\n", " | ") + "\"";
		}
		if (toggle != null) {
			line += toggle.isOn ? " [on]" : " [off]";
		}
		if (button != null && !button.interactable) {
			line += " (can't be pressed)";
		}
		if (image != null && image.enabled) {
			line += " (shown)";
		}
		if (player != null || enemy != null) {
			// If both components are present, the PlayerControl's direction is the one printed.
			line += " at " + o.transform.position + " direction " + (player != null ? player.direction : enemy.direction);
		}
		Console.WriteLine (line);
		foreach (Transform child in o.transform) {
			Look (child.gameObject, indent + "  ");
		}
	}
}
