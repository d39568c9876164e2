// Stand-in for the Unity engine: Resources.Load serves the start's prefabs, and text files and blank
// materials (.mat) under a Resources folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static readonly string[] extensions = { ".txt", ".json", ".xml", ".bytes", ".csv" };

		public static Object Load (string path)
		{
			GameObject prefab = Engine.LoadPrefab (path);
			if (prefab != null)
				return prefab;
			foreach (string ext in extensions) {
				string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists (file))
					return new TextAsset { text = File.ReadAllText (file), name = Path.GetFileName (path) };
			}
			if (File.Exists (Path.Combine (AppContext.BaseDirectory, "Resources", path + ".mat")))
				return new Material ((Shader)null) { name = Path.GetFileName (path) };
			return null;
		}

		public static Object Load (string path, Type type)
		{
			Object found = Load (path);
			return found != null && type.IsInstanceOfType (found) ? found : null;
		}

		// Every object of the scenes and the kept ones, inactive too.
		public static Object[] FindObjectsOfTypeAll (Type type)
		{
			List<Object> found = new List<Object> ();
			foreach (GameObject go in Engine.LiveObjects ())
				if (type.IsInstanceOfType (go))
					found.Add (go);
			return found.ToArray ();
		}
	}
}
