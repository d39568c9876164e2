// Stand-in for the Unity engine: saved preferences, kept in one file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string path = System.IO.Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".game-playerprefs");
		static Dictionary<string, object> values;

		// The start and tests choose the file; it is read on first use.
		public static string Path
		{
			get { return path; }
			set { path = value; values = null; }
		}

		/// <summary>
		/// Unlike Unity, which keeps preferences in a platform store such as the registry or a
		/// plist, this stub loads them lazily from one text file, each line holding a type tag, key
		/// and value separated by tabs; a line without exactly three fields is skipped.
		/// </summary>
		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null) {
					values = new Dictionary<string, object> ();
					if (File.Exists (path))
						foreach (string line in File.ReadAllLines (path)) {
							string[] parts = line.Split ('\t');
							if (parts.Length != 3)
								continue;
							string key = Unescape (parts [1]), value = Unescape (parts [2]);
							if (parts [0] == "i")
								values [key] = int.Parse (value, CultureInfo.InvariantCulture);
							else if (parts [0] == "f")
								values [key] = float.Parse (value, CultureInfo.InvariantCulture);
							else
								values [key] = value;
						}
				}
				return values;
			}
		}

		static string Escape (string s)
		{
			return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n").Replace ("\r", "\\r");
		}

		static string Unescape (string s)
		{
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				if (s [i] == '\\' && i + 1 < s.Length) {
					char c = s [++i];
					sb.Append (c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				} else
					sb.Append (s [i]);
			}
			return sb.ToString ();
		}

		public static void Save ()
		{
			if (values == null)
				return;
			StringBuilder sb = new StringBuilder ();
			foreach (KeyValuePair<string, object> pair in values) {
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float ? ((float)pair.Value).ToString ("R", CultureInfo.InvariantCulture) : pair.Value.ToString ();
				sb.Append (type).Append ('\t').Append (Escape (pair.Key)).Append ('\t').Append (Escape (value)).Append ('\n');
			}
			string dir = System.IO.Path.GetDirectoryName (System.IO.Path.GetFullPath (path));
			Directory.CreateDirectory (dir);
			File.WriteAllText (path, sb.ToString ());
		}

		public static void DeleteAll () { Values.Clear (); }

		public static void SetInt (string key, int value) { Values [key] = value; }

		public static void SetFloat (string key, float value) { Values [key] = value; }

		public static void SetString (string key, string value) { Values [key] = value; }

		public static int GetInt (string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue (key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat (string key, float defaultValue = 0)
		{
			object v;
			return Values.TryGetValue (key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue (key, out v) && v is string ? (string)v : defaultValue;
		}
	}
}
