// Stand-in for the Unity engine: Material, Shader and Texture as plain data.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		internal Renderer owner;
		Dictionary<string, Color> colors = new Dictionary<string, Color> ();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();

		public Material (Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		public Material (Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color> (source.colors);
			offsets = new Dictionary<string, Vector2> (source.offsets);
		}

		public Color color
		{
			get { return GetColor ("_Color"); }
			set { SetColor ("_Color", value); }
		}

		public void SetColor (string propertyName, Color color)
		{
			colors [propertyName] = color;
		}

		public Color GetColor (string propertyName)
		{
			Color c;
			return colors.TryGetValue (propertyName, out c) ? c : Color.white;
		}

		public void SetTextureOffset (string propertyName, Vector2 offset)
		{
			offsets [propertyName] = offset;
		}
	}

	public class Shader : Object
	{
		static Dictionary<string, Shader> byName = new Dictionary<string, Shader> ();

		// The same Shader for the same name, as Unity gives.
		public static Shader Find (string name)
		{
			Shader s;
			// Any name yields a Shader here, made on first request; Unity's Shader.Find gives null
			// for a shader it cannot find.
			if (!byName.TryGetValue (name, out s))
				byName [name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object
	{
	}
}
