// Stand-in for the Unity engine: the immediate-mode GUI and GUIText; nothing is drawn.
namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin;

		public static void Box (Rect position, string text)
		{
		}

		public static void Label (Rect position, string text)
		{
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
