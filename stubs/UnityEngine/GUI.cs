// Stand-in for the Unity engine: the immediate-mode GUI and GUIText; nothing is drawn, the texts of
// the last OnGUI pass are kept for the start to print.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin;

		// What the behaviours' OnGUI drew in the last frame.
		public static readonly List<string> Drawn = new List<string> ();

		public static void Box (Rect position, string text)
		{
			Drawn.Add (text);
		}

		public static void Label (Rect position, string text)
		{
			Drawn.Add (text);
		}
	}

	public class GUISkin : Object
	{
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		Material mat;

		public Material material
		{
			get { return mat ?? (mat = new Material (Shader.Find ("GUI/Text Shader"))); }
			set { mat = value; }
		}
	}
}
