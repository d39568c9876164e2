// Stand-in for the Unity engine: the application, its platform (set by the start) and scene loading.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback (string condition, string stackTrace, LogType type);

		static LogCallback logCallback;
		static RuntimePlatform currentPlatform = RuntimePlatform.LinuxPlayer;

		// The start may set any platform, so each platform's branches can run.
		public static RuntimePlatform platform
		{
			get { return currentPlatform; }
			set { currentPlatform = value; }
		}

		public static bool isEditor
		{
			get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor; }
		}

		public static bool isWebPlayer
		{
			get { return platform == RuntimePlatform.OSXWebPlayer || platform == RuntimePlatform.WindowsWebPlayer; }
		}

		public static int loadedLevel { get { return Engine.loadedLevel; } }

		public static string loadedLevelName { get { return Engine.SceneName (Engine.loadedLevel); } }

		public static int levelCount { get { return Engine.SceneCount; } }

		public static string absoluteURL { get { return ""; } }

		public static string srcValue { get { return ""; } }

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static void LoadLevel (int index)
		{
			Engine.LoadLevel (index);
		}

		public static void LoadLevel (string name)
		{
			Engine.LoadLevel (Engine.SceneIndex (name));
		}

		// Every registered scene is at hand at once; a level the build lacks never is.
		public static bool CanStreamedLevelBeLoaded (int index) { return Engine.HasScene (index); }

		public static float GetStreamProgressForLevel (int index) { return Engine.HasScene (index) ? 1 : 0; }

		public static void OpenURL (string url)
		{
			Debug.Log ("OpenURL " + url);
		}

		public static void ExternalEval (string script)
		{
			Debug.Log ("ExternalEval " + script);
		}

		public static void Quit ()
		{
			Engine.Quit ();
		}

		public static void CaptureScreenshot (string filename, int superSize = 0)
		{
			// No renderer: the file holds a blank picture of the screen's size.
			File.WriteAllText (filename, "screenshot " + Screen.width * Math.Max (1, superSize) + "x" + Screen.height * Math.Max (1, superSize) + "\n");
			Debug.Log ("CaptureScreenshot " + filename);
		}

		public static void RegisterLogCallback (LogCallback handler)
		{
			logCallback = handler;
		}

		internal static void Logged (string text, LogType type)
		{
			if (logCallback != null)
				logCallback (text, "", type);
		}
	}
}
