// The start: plays the engine's part. It registers the scenes and prefabs, loads scene 0,
// runs the loop and reads commands, one a line, from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main (string[] args)
		{
			Boot (args);
			string line;
			while ((line = Console.ReadLine ()) != null) {
				line = line.Trim ();
				if (line.Length == 0 || line.StartsWith ("#"))
					continue;
				try {
					Commands.Run (line, Console.Out);
				} catch (Exception e) {
					Console.WriteLine ("! " + e.Message);
				}
				Console.Out.Flush ();
				if (Engine.QuitRequested)
					return 0;
			}
			Application.Quit ();
			return 0;
		}

		// Sets the platform and saved-data file, registers the scenes and prefabs and loads scene 0.
		public static void Boot (params string[] args)
		{
			for (int i = 0; i + 1 < args.Length; i++) {
				if (args [i] == "--platform")
					Application.platform = (RuntimePlatform)Enum.Parse (typeof(RuntimePlatform), args [i + 1]);
				else if (args [i] == "--prefs")
					PlayerPrefs.Path = args [i + 1];
			}
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Engine.LevelLoading += (index, name) => Console.WriteLine ("scene " + index + " " + name);
			Scenes.Register ();
			Prefabs.Register ();
			Engine.Start (0);
		}
	}

	// The commands of the start; each acts as the player would.
	public static class Commands
	{
		static float Seconds (string s)
		{
			return float.Parse (s, CultureInfo.InvariantCulture);
		}

		public static void Run (string line, TextWriter output)
		{
			string[] words = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string rest = words.Length > 2 ? string.Join (" ", words.Skip (2)) : "";
			switch (words [0]) {
			case "wait":
				Engine.Run (Seconds (words [1]));
				break;
			case "show":
				Show (output);
				break;
			case "scene":
				output.WriteLine ("scene " + Application.loadedLevel + " " + Application.loadedLevelName);
				break;
			case "press":
				Find (words [1]).SendMessage (words [2], SendMessageOptions.DontRequireReceiver);
				Engine.Step ();
				break;
			case "click":
				Find (words [1]).GetComponent<UIButtonMessage> ().OnClick ();
				Engine.Step ();
				break;
			case "key":
				KeyCode[] keys = words [1].Split ('+').Select (Key).ToArray ();
				foreach (KeyCode key in keys)
					Input.SetKey (key, true);
				Engine.Step ();
				foreach (KeyCode key in keys)
					Input.SetKey (key, false);
				Engine.Step ();
				break;
			case "hold":
				Hold (string.Join (" ", words, 1, words.Length - 3), Seconds (words [words.Length - 2]), Seconds (words [words.Length - 1]));
				break;
			case "type":
				Find (words [1]).GetComponent<UIInput> ().text = rest;
				Engine.Step ();
				break;
			case "select":
				Find (words [1]).GetComponent<UIPopupList> ().selection = rest;
				Engine.Step ();
				break;
			case "check":
				Find (words [1]).GetComponent<UICheckbox> ().isChecked = bool.Parse (words [2]);
				Engine.Step ();
				break;
			case "goto":
				Transform target = Find (words [1]).transform;
				GameObject car = GameManager.SP.GetPlayer ();
				car.transform.position = target.position;
				car.transform.rotation = target.rotation;
				Engine.Step ();
				break;
			case "where":
				Where (string.Join (" ", words.Skip (1)), output);
				break;
			case "tap":
				Tap (Camera.main.WorldToScreenPoint (Find (words [1]).transform.position));
				break;
			case "quit":
				Application.Quit ();
				break;
			default:
				output.WriteLine ("! unknown command " + words [0]);
				break;
			}
		}

		static KeyCode Key (string name)
		{
			return (KeyCode)Enum.Parse (typeof(KeyCode), name, true);
		}

		// Holds an axis, a key, or an on-screen button: pressed as the UI presses it or, on touch
		// platforms, a finger held where the UI's camera shows the button's box.
		static void Hold (string input, float value, float seconds)
		{
			bool axis = new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y" }.Contains (input);
			KeyCode key;
			bool isKey = Enum.TryParse (input, true, out key);
			GameObject button = axis || isKey ? null : Find (input);
			bool touch = button != null && GameUtils.IsMobile () && button.collider != null;
			if (axis)
				Input.SetAxis (input, value);
			else if (isKey)
				Input.SetKey (key, value != 0);
			else if (touch)
				Input.SetTouches (button.transform.root.GetComponentInChildren<Camera> ().WorldToScreenPoint (button.collider.bounds.center));
			else
				button.SendMessage ("OnPress", value != 0, SendMessageOptions.DontRequireReceiver);
			Engine.Run (seconds);
			if (axis)
				Input.SetAxis (input, 0);
			else if (isKey)
				Input.SetKey (key, false);
			else if (touch)
				Input.SetTouches ();
			else
				button.SendMessage ("OnPress", false, SendMessageOptions.DontRequireReceiver);
		}

		// A click, or a touch on touch platforms, at a point of the screen.
		static void Tap (Vector3 point)
		{
			if (GameUtils.IsMobile ())
				Input.SetTouches (point);
			else {
				Input.SetMousePosition (point);
				Input.SetKey (KeyCode.Mouse0, true);
			}
			Engine.Step ();
			Input.SetTouches ();
			Input.SetKey (KeyCode.Mouse0, false);
			Engine.Step ();
		}

		// An active object by name or by path.
		static GameObject Find (string name)
		{
			GameObject found = GameObject.Find (name);
			if (found == null)
				throw new ArgumentException ("no active object " + name);
			return found;
		}

		// Each object of that name or path, active or not: its path, whether it is active, its
		// position and rotation, and whether its sound plays.
		static void Where (string name, TextWriter output)
		{
			GameObject[] found = Resources.FindObjectsOfTypeAll (typeof(GameObject)).Cast<GameObject> ()
				.Where (go => go.name == name || ("/" + PathOf (go.transform)).EndsWith ("/" + name)).ToArray ();
			if (found.Length == 0)
				throw new ArgumentException ("no object " + name);
			foreach (GameObject go in found) {
				Vector3 p = go.transform.position, r = go.transform.eulerAngles;
				AudioSource sound = go.GetComponent<AudioSource> ();
				// The rotation's + 0f turns -0 into 0, which prints without a sign.
				output.WriteLine (string.Format (CultureInfo.InvariantCulture, "{0}: {1}, position {2:0.00} {3:0.00} {4:0.00}, rotation {5:0.00} {6:0.00} {7:0.00}{8}",
					PathOf (go.transform), go.activeInHierarchy ? "active" : "inactive", p.x, p.y, p.z, r.x + 0f, r.y + 0f, r.z + 0f,
					sound == null ? "" : sound.isPlaying ? (sound.mute ? ", sound muted" : ", sound playing") : ", sound stopped"));
			}
		}

		public static string PathOf (Transform t)
		{
			return t.parent == null ? t.name : PathOf (t.parent) + "/" + t.name;
		}

		// Each visible, non-empty label on the screen as "path: text", then what OnGUI drew as
		// "GUI: text", then an empty line; panels slid off the screen are not on it.
		static void Show (TextWriter output)
		{
			foreach (UILabel label in UnityEngine.Object.FindObjectsOfType (typeof(UILabel))) {
				Vector3 p = label.transform.root.InverseTransformPoint (label.transform.position);
				bool onScreen = Mathf.Abs (p.x) < GUIUtils.GetGUIWidth () * 0.75f && Mathf.Abs (p.y) < GUIUtils.GUIHeight * 0.75f;
				if (label.isVisible && onScreen && !string.IsNullOrEmpty (label.text))
					output.WriteLine (PathOf (label.transform) + ": " + label.text.Replace ("\n", "\\n"));
			}
			foreach (string text in GUI.Drawn)
				output.WriteLine ("GUI: " + text.Replace ("\n", "\\n"));
			output.WriteLine ();
		}
	}
}
