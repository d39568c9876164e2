// Stand-in for the Unity engine: the log, written to standard error.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write (string prefix, object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString ();
			Console.Error.WriteLine (prefix + " " + text);
			// Callbacks get an empty stack trace here, where Unity passes the logging call's
			// stack.
			Application.Logged (text, type);
		}

		public static void Log (object message) { Write ("log:", message, LogType.Log); }

		public static void LogWarning (object message) { Write ("warning:", message, LogType.Warning); }

		public static void LogError (object message) { Write ("error:", message, LogType.Error); }

		public static void LogException (Exception exception) { Write ("error:", exception, LogType.Exception); }

		public static void DrawLine (Vector3 start, Vector3 end, Color color = default(Color), float duration = 0) { }

		public static void DrawRay (Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0) { }
	}
}
