// The level's jobs, run through the start.
using System.Linq;
using Xunit;

namespace Tests
{
	public class EventTests
	{
		/// <summary>
		/// Marks the tutorial and the first start as done, so scripts go straight to the main menu.
		/// Each entry is a type letter, a key and a value split by tabs, and entries are joined by
		/// "; ".
		/// </summary>
		const string Ready = "i\tfinishedTutorial\t1; i\tfirstStartup\t1";
		/// <summary>
		/// Waits 4 s for the menu, opens level select, starts the level, then gives it 8 s to load
		/// before the next command.
		/// </summary>
		const string Play = "wait 4; press MainMenu OnPress_Play; press MainMenu OnPress_PlayLevel; wait 8";

		/// <summary>
		/// Each copy is prefixed with "; " so the result can follow a command directly: Repeat
		/// ("x", 2) gives "; x; x", and zero times gives an empty string.
		/// </summary>
		static string Repeat (string commands, int times)
		{
			return string.Concat (Enumerable.Repeat ("; " + commands, times));
		}

		// The events come in turn: Collect at 20 s, each next one 30 s after the last one's end.
		// Collect is lost (its goal is set out of reach), the other three are won.
		[Fact]
		public void EventsRunInTurnWithScoreboardRewardWinsAndGoals ()
		{
			Session s = new Session ();
			// The seeded Collect goal of 1000 keeps that event out of reach. The 97 lifetime wins
			// plus the three wins here make the 100 checked below.
			s.SetPrefs (Ready + "; i\teventSPEvent_Collect\t1000; i\tlifeTimeWins\t97");
			// Visits all eight gap triggers in order, L1_GAP1 to L1_GAP8, with a tenth of a second
			// at each.
			string gaps = string.Concat (Enumerable.Range (1, 8).Select (i => "; goto L1_GAP" + i + "; wait 0.1"));
			// Two laps, each through checkpoints 2, 3 and 4 and back to 1.
			string laps = Repeat ("goto Checkpoint2; wait 0.1; goto Checkpoint3; wait 0.1; goto Checkpoint4; wait 0.1; goto Checkpoint1; wait 0.1", 2);
			// The five shows give screens 0 to 4. They are the Collect result after ten coins, the
			// gap result, the race result, a look 9 s later, and the crown result after 120 s
			// holding it.
			string[] screens = s.Run (Play + "; wait 20" + Repeat ("goto Coin(Clone); wait 0.05", 10) + "; wait 114; show; wait 30" + gaps + "; wait 0.5; show; wait 34" + laps + "; wait 0.5; show; wait 9; show; wait 23; goto Crown(Clone); wait 120; show");
			// The collected amount is read back from the result text, so the checks below follow
			// whatever count the run produced.
			string collected = Session.Label (screens [0], "infoMessageText").Replace ("Final score: ", "");
			// Pays 1000 for each full 100, using integer division. For example, 950 collected
			// gives 9 * 1000 = 9000, and anything under 100 pays nothing.
			int collectReward = int.Parse (collected) / 100 * 1000;
			Assert.Equal ("[80FF80]" + collected + "\\n[-]", Session.Label (screens [0], "Scoreboard/Scores"));
			// Format N0 adds thousands separators to match the label, e.g. "+9,000".
			Assert.Equal ("+" + collectReward.ToString ("N0"), Session.Label (screens [0], "CashAddedText(Clone)"));
			Assert.Equal ("You won the event!", Session.Label (screens [1], "infoMessageText"));
			Assert.Equal ("[80FF80]Winner\\n[-]", Session.Label (screens [1], "Scoreboard/Scores"));
			// Only the start is fixed; the elapsed time after "0:0" is not pinned.
			Assert.StartsWith ("You won the event! 0:0", Session.Label (screens [2], "infoMessageText"));
			Assert.Equal ("[80FF80]2\\n[-]", Session.Label (screens [2], "Scoreboard/Scores"));
			// Nine seconds after the race result, the scoreboard has switched to a wins column,
			// which still shows 2.
			Assert.Equal ("Wins:", Session.Label (screens [3], "Scoreboard/ScoreTab"));
			Assert.Equal ("[80FF80]2\\n[-]", Session.Label (screens [3], "Scoreboard/Scores"));
			// Only the "1:5" prefix of the crown score is checked.
			Assert.StartsWith ("Final score: 1:5", Session.Label (screens [4], "infoMessageText"));
			Assert.Equal ("+5,000", Session.Label (screens [4], "CashAddedText(Clone)"));
			// Starts from 15,000 and adds the Collect payout, which is paid even though that event
			// is lost. The gap and race wins then add 8,000 between them, and the crown adds the
			// 5,000 shown above.
			Assert.Equal ((15000 + collectReward + 5000 + 3000 + 5000).ToString (), s.Pref ("cash"));
			// Only the three wins count toward the level's event total; the lost Collect does not.
			Assert.Equal ("3", s.Pref ("eventsWonInLevel0"));
			Assert.Equal ("100", s.Pref ("lifeTimeWins"));
			// Reaching 100 lifetime wins sets this achievement flag.
			Assert.Equal ("1", s.Pref ("ACH_WIN_100_EVENTS"));
			// Collect falls from its seeded 1000 to 925. The unseeded goals of the three won
			// events end at 115, 115 and 50.
			Assert.Equal ("925", s.Pref ("eventSPEvent_Collect"));
			Assert.Equal ("115", s.Pref ("eventSPEvent_FindTheGap"));
			Assert.Equal ("115", s.Pref ("eventSPEvent_Race"));
			Assert.Equal ("50", s.Pref ("eventSPEvent_KingOfTheCrown"));
		}

		// A gap event that runs out of time is lost: its time goal must not shrink as after a win,
		// and it pays nothing. The race after it is stopped by the shady dealer: its goal stays.
		// The editor's Return key ends the running event, or starts the next one, at once.
		[Fact]
		public void FindTheGapRunOutOfTimeIsALossAndAForcedStopKeepsTheGoal ()
		{
			Session s = new Session ();
			// Seeds a gap time goal of 30 so the change after the loss can be read directly.
			s.SetPrefs (Ready + "; i\teventSPEvent_FindTheGap\t30");
			// Runs as the editor. The first Return starts the gap event, the second ends it unwon
			// 14 s later, and the third starts the race. The dealer's Yes and the popup's No then
			// stop that race.
			string[] screens = s.Run (Play + "; hold Return 1 0.1; wait 14; hold Return 1 0.1; wait 1; show; wait 8; hold Return 1 0.1; wait 3; show; press GameGUI ShadyYesPressed; press GUIUtils PopupNoPressed; wait 1", "OSXEditor");
			Assert.Equal ("You lost the event.", Session.Label (screens [0], "infoMessageText"));
			// No payout label appears for a loss.
			Assert.Null (Session.Label (screens [0], "CashAddedText(Clone)"));
			// The goal grows by half, from 30 to 45, instead of shrinking.
			Assert.Equal ("45", s.Pref ("eventSPEvent_FindTheGap"));
			// Cash and the level's win count stay at their starting 15,000 and 0.
			Assert.Equal ("15000", s.Pref ("cash"));
			Assert.Equal ("0", s.Pref ("eventsWonInLevel0"));
			Assert.StartsWith ("Beat the clock!", Session.Label (screens [1], "eventText"));
			// The race goal was never written, so the forced stop left it unset.
			Assert.Null (s.Pref ("eventSPEvent_Race"));
		}

		[Fact]
		public void InGameMenuShowsProgressAndLeadsToOptionsGarageAndMenu ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready + "; i\tgapsHitInLevel0\t3");
			// Seven shows are taken: the pause menu, options open, options closed, the game
			// resumed, the garage, the level again after Back, and the main menu after Quit.
			string[] screens = s.Run (Play + "; key Escape; show; click Options; wait 1; show; click Close; wait 1; show; click Resume; wait 1; show; key Escape; click Garage; wait 3; show; click GarageGUI/Back; wait 4; show; key Escape; click Quit; wait 3; show");
			Assert.Equal ("Offline", Session.Label (screens [0], "Menu/Connection"));
			// Shows the three seeded gaps of eight and no events won of two. The next-level button
			// stays hidden while the level is incomplete.
			Assert.Equal ("3/8", Session.Label (screens [0], "LevelProgress/Gaps"));
			Assert.Equal ("0/2", Session.Label (screens [0], "LevelProgress/Events"));
			Assert.Null (Session.Label (screens [0], "NextLevelButton/Label"));
			Assert.Equal ("Options", Session.Label (screens [1], "OptionsPanel/Title"));
			Assert.Null (Session.Label (screens [2], "OptionsPanel/Title"));
			Assert.Equal ("Resume", Session.Label (screens [2], "Menu/Resume/Label"));
			Assert.Null (Session.Label (screens [3], "Menu/Resume/Label"));
			// With no cash seeded, the profile shows the default 15,000.
			Assert.Equal ("15,000", Session.Label (screens [3], "Ingame/Cash"));
			// Scene indices are 2 for the garage, 3 for the first level and 1 for the main menu.
			Assert.Contains ("scene 2 Garage", screens [4]);
			Assert.Contains ("scene 3 Level1", screens [5]);
			Assert.Contains ("scene 1 MainMenu", screens [6]);
		}

		// Five gaps found, both events won and the score reached: the sixth gap crosses 90%, the
		// seventh no new 10% step, the eighth completes the level.
		[Fact]
		public void ProgressFeedbackCompletionAndNextLevelOpens ()
		{
			Session s = new Session ();
			// Five gaps are saved as found one by one, both events are won and the score is met,
			// so only gaps 6 to 8 remain.
			s.SetPrefs (Ready + "; i\tgapsHitInLevel0\t5; i\teventsWonInLevel0\t2; i\ttotalScoreInLevel0\t50000; i\tL1_GAP1\t1; i\tL1_GAP2\t1; i\tL1_GAP3\t1; i\tL1_GAP4\t1; i\tL1_GAP5\t1");
			// Reads the three progress messages 3.5 s apart, then takes Next Level, then goes back
			// through the menu to level select's second entry.
			string[] screens = s.Run (Play + "; goto L1_GAP6; wait 0.1; goto L1_GAP7; wait 0.1; goto L1_GAP8; wait 1; show; wait 3.5; show; wait 3.5; show; key Escape; click NextLevelButton; wait 4; show; key Escape; click Quit; wait 4; press MainMenu OnPress_Play; wait 1; click Next; wait 1; show");
			// Feedback shows one message at a time: 90%, then 100%, then the completion note.
			Assert.Equal ("Level progress 90%", Session.Label (screens [0], "feedbackText"));
			Assert.Equal ("Level progress 100%", Session.Label (screens [1], "feedbackText"));
			Assert.Equal ("Level completed!", Session.Label (screens [2], "feedbackText"));
			// Next Level loads scene 4, the second level.
			Assert.Contains ("scene 4 Level2", screens [3]);
			Assert.Equal ("Level 2", Session.Label (screens [4], "LevelSelectPanel/LevelName2"));
			// Level 2 is open now that level 1 is complete.
			Assert.Null (Session.Label (screens [4], "LevelSelectPanel/Locked"));
		}

		// A lost race costs $1,000 and the dealer comes back; the race after it is won.
		[Fact]
		public void ShadyDealerOfferCountdownLossCostsWinUnlocksTheCar ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			// Reused for the second race: go to the dealer, accept, and decline the follow-up
			// popup.
			const string race = "goto ShadyDealerStart; wait 0.1; press GameGUI ShadyYesPressed; press GUIUtils PopupNoPressed";
			// The screens are the offer, the popup after Yes, the countdown 1.5 s in, the loss
			// after 15 s, and the win after driving to the end point.
			string[] screens = s.Run (Play + "; goto ShadyDealerStart; wait 0.1; show; press GameGUI ShadyYesPressed; wait 0.1; show; press GUIUtils PopupNoPressed; wait 1.5; show; wait 15; show; press GUIUtils PopupOKPressed; goto SpawnPoint1; wait 1; " + race + "; wait 3.5; goto ShadyDealerEnd; wait 0.5; show", "IPhonePlayer");
			Assert.Equal ("Race the shady dealer!", Session.Label (screens [0], "ShadyDealerPanel/Title"));
			Assert.StartsWith ("Beat the dealer", Session.Label (screens [1], "Popup/Text"));
			// The countdown stands at 2 after 1.5 s.
			Assert.Equal ("2", Session.Label (screens [2], "infoMessageText"));
			Assert.Equal ("You lost!", Session.Label (screens [3], "Popup/Title"));
			// The loss takes 1,000 from the starting 15,000.
			Assert.Equal ("14,000", Session.Label (screens [3], "Ingame/Cash"));
			Assert.Equal ("You won!", Session.Label (screens [4], "Popup/Title"));
			Assert.Equal ("New car unlocked: [39ea21]Tank", Session.Label (screens [4], "feedbackText"));
			// The win makes the tank purchasable but pays no cash, so 14,000 stays.
			Assert.Equal ("1", s.Pref ("car25purchasepossible"));
			Assert.Equal ("14000", s.Pref ("cash"));
		}

		// Offline (the stand-in has no server) the level runs in a local room of one: the player's
		// own car, name, wins and level on the scoreboard, and an "Offline" row.
		[Fact]
		public void OfflineRoomShowsTheOwnPlayerOnTheScoreboard ()
		{
			Session s = new Session ();
			string prefs = Ready + "; s\tplayerName\tAlice; i\tselectedCar\t0";
			// Marks cars 0 and 1 owned and maxes all four stat counters of each.
			foreach (string car in new[] { "car0", "car1" })
				foreach (string counter in new[] { "topspeedcounter", "accelCounter", "handlingCounter", "boostCounter" })
					prefs += "; i\t" + car + "unlocked\t1; f\t" + car + counter + "\t100000";
			s.SetPrefs (prefs);
			string[] screens = s.Run (Play + "; show");
			// Two rows appear: the player's name in green and a grey Offline row.
			Assert.Equal ("[80FF80]Alice[-]\\n[BDBDBD]Offline[-]\\n", Session.Label (screens [0], "Scoreboard/Players"));
			Assert.Equal ("[80FF80]0\\n[-]", Session.Label (screens [0], "Scoreboard/Scores"));
			// Two maxed cars give player level 3.
			Assert.Equal ("3\\n", Session.Label (screens [0], "Scoreboard/Levels"));
			Assert.Equal ("Car level: 10", Session.Label (screens [0], "Ingame/CarProgress"));
			// The log shows a room being made even without a server.
			Assert.Contains ("created room", s.Log);
		}

		// Q is held while R, C, L, K or A goes down.
		[Fact]
		public void CreditsDebugKeysResetAndEditorCheats ()
		{
			Session s = new Session ();
			// Seeds 5,000 cash so a cheat's change shows against it.
			s.SetPrefs (Ready + "; i\tcash\t5000");
			// Not in the editor, the panel still shows 5,000 after Q+C and Q+R, while cash and
			// finishedTutorial are gone from the saved prefs.
			string[] screens = s.Run ("wait 4; click Credits; wait 1; key Q+C; key Q+R; click CloseCredits; wait 1; show");
			Assert.Equal ("5,000", Session.Label (screens [0], "MainPanel/Cash"));
			Assert.Null (s.Pref ("cash"));
			Assert.Null (s.Pref ("finishedTutorial"));
			// Seeds the same profile again for the editor run.
			s.SetPrefs (Ready + "; i\tcash\t5000");
			// In the editor, the C, L and K cheats together bring cash to 105,000 and the car to
			// level 7. A then adds 10,000 and opens level 2 in level select.
			screens = s.Run ("wait 4; click Credits; wait 1; key Q+C; key Q+L; key Q+K; click CloseCredits; wait 1; show; click Credits; wait 1; key Q+A; click CloseCredits; wait 1; show; press MainMenu OnPress_Play; wait 1; click Next; wait 1; show", "OSXEditor");
			Assert.Equal ("105,000", Session.Label (screens [0], "MainPanel/Cash"));
			Assert.EndsWith ("Level 7", Session.Label (screens [0], "MainPanel/Car"));
			Assert.Equal ("115,000", Session.Label (screens [1], "MainPanel/Cash"));
			Assert.Null (Session.Label (screens [2], "LevelSelectPanel/Locked"));
		}
	}
}
