// Runs the start as a player does: a fresh profile, commands on standard input, the screen read back.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior (MaxParallelThreads = 2)]

namespace Tests
{
	public class Session
	{
		public readonly string Folder = Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ().ToString ("N"));
		public string Log = "";

		public Session ()
		{
			Directory.CreateDirectory (Folder);
		}

		public string Prefs { get { return Path.Combine (Folder, "prefs.txt"); } }

		// Runs the start with these commands ("; " between them) and returns what it printed, one
		// part for each "show" and the rest in a last part.
		public string[] Run (string commands, string platform = null)
		{
			ProcessStartInfo info = new ProcessStartInfo ("dotnet") {
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				WorkingDirectory = Folder,
			};
			info.ArgumentList.Add (typeof(Host.Program).Assembly.Location);
			info.ArgumentList.Add ("--prefs");
			info.ArgumentList.Add (Prefs);
			if (platform != null) {
				info.ArgumentList.Add ("--platform");
				info.ArgumentList.Add (platform);
			}
			using (Process process = Process.Start (info)) {
				var error = process.StandardError.ReadToEndAsync ();
				process.StandardInput.Write (commands.Replace ("; ", "\n") + "\nquit\n");
				process.StandardInput.Close ();
				string output = process.StandardOutput.ReadToEnd ();
				process.WaitForExit ();
				Log = error.Result;
				return output.Replace ("\r", "").Split ("\n\n");
			}
		}

		// The text of the label whose path ends with this, on a screen that "show" printed.
		public static string Label (string screen, string path)
		{
			string line = screen.Split ('\n').LastOrDefault (l => l.Contains (path + ": "));
			return line == null ? null : line.Substring (line.IndexOf (path + ": ") + path.Length + 2);
		}

		public void SetPrefs (string lines)
		{
			File.WriteAllText (Prefs, lines.Replace ("; ", "\n") + "\n");
		}

		public string Pref (string key)
		{
			string line = File.ReadAllLines (Prefs).FirstOrDefault (l => l.Split ('\t') [1] == key);
			return line == null ? null : line.Split ('\t') [2];
		}
	}
}
