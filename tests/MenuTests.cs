// The main menu's jobs, run through the start.
using System;
using System.Linq;
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		/// <summary>
		/// Seeds only the finished tutorial; the first-start flag is not set.
		/// </summary>
		const string Ready = "i\tfinishedTutorial\t1";

		/// <summary>
		/// Counts whole days since a fixed UTC epoch, truncated by the int cast; the tests set
		/// lastDay relative to this count.
		/// </summary>
		static int Today ()
		{
			// 86400 is the number of seconds in a day.
			return (int)((DateTime.UtcNow - new DateTime (2013, 1, 1)).TotalSeconds / 86400);
		}

		[Fact]
		public void FirstStartShowsWelcomeThenMenuWithNewProfile ()
		{
			Session s = new Session ();
			// With no prefs seeded, the preloader shows its welcome panel, and the scene line
			// joins the first show's screen.
			string[] screens = s.Run ("scene; wait 4; show; click Continue; wait 1; show");
			Assert.Contains ("scene 0 Preloader", screens [0]);
			Assert.Equal ("Welcome!", Session.Label (screens [0], "WelcomePanel/Title"));
			// Continue gives the new profile its 15,000 starting cash and one of the first three
			// cars.
			Assert.Equal ("15,000", Session.Label (screens [1], "MainPanel/Cash"));
			Assert.InRange (int.Parse (s.Pref ("selectedCar")), 0, 2);
		}

		[Fact]
		public void WelcomeKeepsLongNameIgnoresShortOneAndStartsTutorial ()
		{
			Session s = new Session ();
			// A one-letter name is dropped: Continue still starts the tutorial, but options do not
			// show B.
			string[] screens = s.Run ("wait 4; type NameInput B; click Continue; wait 1; show; press MainMenu OnPress_OpenOptions; wait 1; show");
			Assert.Equal ("Tutorial 1/5", Session.Label (screens [0], "TutorialWindow/Title"));
			Assert.NotEqual ("B", Session.Label (screens [1], "OptionsPanel/PlayerName/Label"));
			// A fresh session with the three-letter name Bob keeps it.
			screens = new Session ().Run ("wait 4; type NameInput Bob; click Continue; press MainMenu OnPress_OpenOptions; wait 1; show");
			Assert.Equal ("Bob", Session.Label (screens [0], "OptionsPanel/PlayerName/Label"));
		}

		[Fact]
		public void TutorialLeadsFromMenuThroughGarageAndLevelSelectIntoTheGame ()
		{
			Session s = new Session ();
			string[] screens = s.Run ("wait 4; click Continue; press MainMenu OnPress_Garage; wait 2; show; click GarageGUI/Buy; wait 1; show; click GarageGUI/Select; wait 3; show; press MainMenu OnPress_Play; wait 1; click PlayLevel; wait 10; show; click TutorialOK; wait 1; show");
			// Each step advances the tutorial window: step 2 in the garage, 3 after buying and 4
			// after selecting.
			Assert.Equal ("Tutorial 2/5", Session.Label (screens [0], "TutorialWindow/Title"));
			Assert.Equal ("Tutorial 3/5", Session.Label (screens [1], "TutorialWindow/Title"));
			Assert.Equal ("Tutorial 4/5", Session.Label (screens [2], "TutorialWindow/Title"));
			Assert.Contains ("scene 3 Level1", screens [3]);
			Assert.Equal ("Tutorial 5/5", Session.Label (screens [3], "EndWindow/Title"));
			// After OK no tutorial text is left, and the finished flag is saved.
			Assert.DoesNotContain ("Tutorial", screens [4]);
			Assert.Equal ("1", s.Pref ("finishedTutorial"));
		}

		[Fact]
		public void DailyRewardOnceADayAndClockSetBackClearsCash ()
		{
			Session s = new Session ();
			// Sets lastDay to yesterday, so this start counts as a new day.
			s.SetPrefs (Ready + "; i\tlastDay\t" + (Today () - 1));
			string[] screens = s.Run ("wait 6; show");
			// The daily reward adds 500 to the starting 15,000 and shows a greeting popup.
			Assert.Equal ("15,500", Session.Label (screens [0], "MainPanel/Cash"));
			Assert.Equal ("Welcome back!", Session.Label (screens [0], "Popup/Title"));
			// A second run on the same session and day shows no popup and pays nothing.
			screens = s.Run ("wait 6; show");
			Assert.Null (Session.Label (screens [0], "Popup/Title"));
			Assert.Equal ("15,500", Session.Label (screens [0], "MainPanel/Cash"));
			// A lastDay five days ahead reads as a clock set back, so cash is cleared to 0 on
			// screen and in prefs.
			s.SetPrefs (Ready + "; i\tlastDay\t" + (Today () + 5));
			screens = s.Run ("wait 6; show");
			Assert.Equal ("0", Session.Label (screens [0], "MainPanel/Cash"));
			Assert.Equal ("0", s.Pref ("cash"));
		}

		[Fact]
		public void MainMenuFiguresFollowTheProfile ()
		{
			Session s = new Session ();
			string prefs = Ready + "; i\tfirstStartup\t1; i\tselectedCar\t0";
			// Marks cars 0 and 1 owned with every counter maxed.
			foreach (string car in new[] { "car0", "car1" })
				foreach (string counter in new[] { "topspeedcounter", "accelCounter", "handlingCounter", "boostCounter" })
					prefs += "; i\t" + car + "unlocked\t1; f\t" + car + counter + "\t100000";
			s.SetPrefs (prefs);
			string[] screens = s.Run ("wait 4; show");
			// The selected car shows level 10 with no next level.
			Assert.EndsWith ("Level 10", Session.Label (screens [0], "MainPanel/Car"));
			Assert.Equal ("MAX", Session.Label (screens [0], "CarLevelBar/NextLevel"));
			// Two maxed cars give player level 3 and 3% game progress, with two of 30 cars owned.
			Assert.Equal ("Your level: 3", Session.Label (screens [0], "MainPanel/PlayerLevel"));
			Assert.Equal ("3%", Session.Label (screens [0], "GameProgressBar/Percent"));
			Assert.Contains ("Cars: 2/30", screens [0]);
		}

		[Fact]
		public void LevelSelectBrowsesWithWrapAndLockedLevelFallsBack ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			// Shows level 1, then Next to level 2 with both previews checked. It then steps right
			// three times and left once, presses Back, takes four screens 10 s apart, and presses
			// Play again.
			string[] screens = s.Run ("wait 4; press MainMenu OnPress_Play; wait 1; show; click Next; wait 1; where LevelPreview1; where LevelPreview2; show; key RightArrow; wait 1; key RightArrow; wait 1; key RightArrow; wait 1; show; key LeftArrow; wait 1; show; click Back; wait 1; show; wait 10; show; wait 10; show; wait 10; show; press MainMenu OnPress_Play; wait 1; show");
			Assert.Equal ("Level 1", Session.Label (screens [0], "LevelSelectPanel/LevelName1"));
			Assert.Equal ("0/8", Session.Label (screens [0], "Completion/Gaps"));
			Assert.Equal ("Level 2", Session.Label (screens [1], "LevelSelectPanel/LevelName2"));
			// Level 2 is locked in a fresh profile.
			Assert.StartsWith ("Locked", Session.Label (screens [1], "LevelSelectPanel/Locked"));
			// The preview behind follows the selected level.
			Assert.Contains ("LevelPreview1: inactive", screens [1]);
			Assert.Contains ("LevelPreview2: active", screens [1]);
			// Three steps right from level 2 pass 3 and 4 and wrap to 1; one step left wraps to 4.
			Assert.Equal ("Level 1", Session.Label (screens [2], "LevelSelectPanel/LevelName1"));
			Assert.Equal ("Level 4", Session.Label (screens [3], "LevelSelectPanel/LevelName4"));
			// Back on the main panel both ticker labels fade in again: the second one shows while it
			// scrolls over the screen (about half of each 40 s round), whatever its random start.
			Assert.Contains (screens.Skip (4).Take (4), screen => Session.Label (screen, "UIRoot/Stats2") != null);
			// Back was pressed with locked level 4 selected, and Play still opens on level 1.
			Assert.Equal ("Level 1", Session.Label (screens [8], "LevelSelectPanel/LevelName1"));
		}

		[Fact]
		public void PlayLevelFadesAndLoadsTheLevel ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			// The level scene is loaded within 3 s of PlayLevel.
			string[] screens = s.Run ("wait 4; press MainMenu OnPress_Play; wait 1; click PlayLevel; wait 3; scene");
			Assert.Contains ("scene 3 Level1", screens [0]);
		}

		[Fact]
		public void AchievementsPopupCountsEarnedOnes ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready + "; i\tACH_HONK_100_TIMES\t1");
			string[] screens = s.Run ("wait 4; press MainMenu OnPress_OpenAchievements; wait 1; show");
			// The one seeded achievement counts out of 29.
			Assert.Equal ("Achievements 1/29", Session.Label (screens [0], "AchievementsPanel/Title"));
		}

		[Fact]
		public void LeaderboardTabsSwitch ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			// Each tab changes the panel's title.
			string[] screens = s.Run ("wait 4; click Leaderboards; wait 1; show; click FriendsTab; wait 1; show; click LocalTab; wait 1; show");
			Assert.Equal ("World", Session.Label (screens [0], "LeaderboardsPanel/Title"));
			Assert.Equal ("Friends", Session.Label (screens [1], "LeaderboardsPanel/Title"));
			Assert.Equal ("Local", Session.Label (screens [2], "LeaderboardsPanel/Title"));
		}

		[Fact]
		public void CreditsLinksAndQuit ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			// Site and More Games each log a link, then Quit ends the run.
			string[] screens = s.Run ("wait 4; click Credits; wait 1; click Site; click CloseCredits; wait 1; click MoreGames; click Quit; wait 1; show");
			Assert.Contains ("OpenURL http://www.studio.example", s.Log);
			// The more-games link carries the platform name, LinuxPlayer when Run is given none.
			Assert.Contains ("links.php?link=LinuxPlayer", s.Log);
			// The show after Quit yields the only screen.
			Assert.Single (screens);
		}

		[Fact]
		public void FriendJoinHiddenOfflineAndUnknownFriendNotFound ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			// The friend join entry is absent offline. Pressing it through the menu and joining an
			// unknown name reports that the friend is not online.
			string[] screens = s.Run ("wait 4; press MainMenu OnPress_Play; wait 1; show; press MainMenu OnPress_OpenFriendJoin; type FriendName Joe; click Join; wait 3; show");
			Assert.DoesNotContain ("FriendJoin", screens [0]);
			Assert.Equal ("Joe is not online.", Session.Label (screens [1], "Feedback/Text"));
		}
	}
}
