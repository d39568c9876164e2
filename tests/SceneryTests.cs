// The level's scenery and the debug tools, run through the start.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	public class SceneryTests
	{
		const string Ready = "i\tfinishedTutorial\t1; i\tfirstStartup\t1; i\tselectedCar\t0";
		const string Enter = "wait 4; press MainMenu OnPress_Play; press MainMenu OnPress_PlayLevel; wait 8; ";

		// The numbers of each line "where" printed for the object at this path: position x y z,
		// rotation x y z.
		static float[][] Where (string[] output, string path)
		{
			return string.Join ("\n", output).Split ('\n').Where (l => l.StartsWith (path + ": "))
				.Select (l => Regex.Matches (l, @"-?\d+\.\d+").Select (m => float.Parse (m.Value, CultureInfo.InvariantCulture)).ToArray ()).ToArray ();
		}

		[Fact]
		public void TrainStuntTriggerSignsSoundWinterHintAndLevelJump ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			string[] screens = s.Run (Enter + "where Train; wait 5; where Train; wait 1; where Train; where Billboard; where Sign; where Arrow; where Main Camera; "
				+ "where WinterDecorations; where UIRoot/KeyboardHint; where AmbientSound; goto StuntTrigger; wait 0.5; where AmbientSound; hold Vertical -1 1; hold Space 1 1.5; wait 12; "
				+ "hold Vertical 1 0.7; show; hold Vertical 1 0.8; show; goto StuntTrigger; wait 0.5; hold Vertical 1 2; wait 5; "
				+ "goto SpawnPoint1; wait 1; key Escape; click Options; check Sound false; click Close; wait 1; show; where AmbientSound; goto LevelJump; wait 1");
			string all = string.Join ("\n", screens);
			// On towards the kill point, back to the spawn point, and on again.
			float[][] train = Where (screens, "Train");
			Assert.True (train [1] [2] < train [0] [2] && train [1] [2] > 300 && train [2] [2] > train [1] [2]);
			float[] cam = Where (screens, "Main Camera") [0];
			foreach (string sign in new[] { "Billboard", "Sign", "Arrow" }) {
				float[] p = Where (screens, sign) [0];
				double yaw = Math.Atan2 (cam [0] - p [0], cam [2] - p [2]) * 180 / Math.PI;
				Assert.True (Math.Abs ((p [4] - yaw + 540) % 360 - 180) < 1, sign);
			}
			Assert.Contains ("WinterDecorations: inactive", all);
			Assert.Contains ("UIRoot/KeyboardHint: active", all);
			// Put into the trigger, then 15 s later driven through it on the ground: the gap is
			// shown and, right after the pass, done and its combo closed.
			Assert.Contains ("[00C3FF]Street Sweeper[-]", Session.Label (screens [0], "Ingame/Stunt"));
			Assert.Null (Session.Label (screens [1], "Ingame/Stunt"));
			Assert.Equal ("250", Session.Label (screens [1], "Ingame/SequenceScore"));
			// The third pass, within 15 s of the second, scored nothing.
			Assert.Equal ("500/50,000", Session.Label (screens [2], "LevelProgress/Score"));
			// Playing near the camera, muted far from it, and muted near it with the sound off.
			string[] sound = screens [0].Split ('\n').Where (l => l.StartsWith ("AmbientSound")).ToArray ();
			Assert.EndsWith ("sound playing", sound [0]);
			Assert.EndsWith ("sound muted", sound [1]);
			Assert.EndsWith ("sound muted", screens [3].Split ('\n').First (l => l.StartsWith ("AmbientSound")));
			Assert.Contains ("scene 1 MainMenu", screens [3]);
			s = new Session ();
			s.SetPrefs (Ready);
			screens = s.Run (Enter + "where UIRoot/KeyboardHint; goto SpawnPoint4; wait 0.5; hold Vertical -1 5.5; where Cactus; wait 4; where Cactus", "IPhonePlayer");
			Assert.Contains ("UIRoot/KeyboardHint: inactive", screens [0]);
			// Reversing into the cactus behind the spawn point knocks it away; 4 s later it is gone.
			Assert.True (Where (screens, "Cactus") [0] [2] < 630);
			Assert.Contains ("! no object Cactus", screens [0]);
		}

		[Fact]
		public void EditorFpsCounterHidesWithF7OnScreenLogAndMouseLookCamera ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			string[] screens = s.Run (Enter + "show; key F7; show; where FreeCamera; hold Mouse X 1 0.1; where FreeCamera", "OSXEditor");
			Assert.Contains ("GUI: FPS : 61.00", screens [0]);
			Assert.Contains ("GUI: \\nOnLevelLoaded 3\\n", screens [0]);
			Assert.DoesNotContain ("GUI: FPS", screens [1]);
			float[][] look = Where (screens, "FreeCamera");
			Assert.Equal (0, look [0] [4], 1);
			Assert.Equal (90, look [1] [4], 1);
		}
	}
}
