// Driving in a level, run through the start.
using System.Globalization;
using System.IO;
using Xunit;

namespace Tests
{
	public class LevelTests
	{
		const string Ready = "i\tfinishedTutorial\t1; i\tfirstStartup\t1; i\tselectedCar\t0";
		const string Enter = "wait 4; press MainMenu OnPress_Play; press MainMenu OnPress_PlayLevel; wait 8; ";
		// Drives off the 40 m tower.
		const string Tower = "goto TowerStart; wait 0.5; hold Vertical 1 2.4; ";

		static float Number (Session s, string key)
		{
			return float.Parse (s.Pref (key), CultureInfo.InvariantCulture);
		}

		[Fact]
		public void EnterALevelSpawnsTheCarAndGoesOfflineIntoItsOwnRoom ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			string[] screens = s.Run (Enter + "show; hold Vertical 1 2");
			Assert.Contains ("scene 3 Level1", screens [0]);
			Assert.Equal ("Car level: 1", Session.Label (screens [0], "Ingame/CarProgress"));
			// Set down at a spawn point, not dropped from the fallback height (that shows airtime).
			Assert.Null (Session.Label (screens [0], "Ingame/Stunt"));
			Assert.Contains ("Offline", Session.Label (screens [0], "Scoreboard/Players"));
			Assert.Contains ("GoLocal", s.Log);
			Assert.Contains ("created room", s.Log);
			Assert.True (Number (s, "totalDistance") > 10);
		}

		[Fact]
		public void KeysAndOnScreenButtonsDriveAndRaiseTheCountersAndAStuckCarRespawns ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			// Hung up on the post, rocking forward and back: only a respawn lets it drive on.
			string rock = "hold Vertical 1 0.5; hold Vertical -1 0.5; ";
			s.Run (Enter + "goto PostTop; wait 0.5; " + rock + rock + rock + rock + rock + rock + "hold Vertical 1 4; hold LeftShift 1 1");
			Assert.True (Number (s, "totalDistance") > 100);
			Assert.True (Number (s, "car0topspeedcounter") > 0);
			Assert.True (Number (s, "car0accelCounter") > 20);
			Assert.True (Number (s, "car0boostCounter") > 0);
			s = new Session ();
			s.SetPrefs (Ready);
			string[] screens = s.Run (Enter + "hold Gas 1 3; hold Boost 1 2; hold Right 1 1.5; show", "IPhonePlayer");
			Assert.StartsWith ("Drift", Session.Label (screens [0], "Ingame/Stunt"));
			foreach (string counter in new[] { "topspeedcounter", "accelCounter", "handlingCounter", "boostCounter" })
				Assert.True (Number (s, "car0" + counter) > 0, counter);
		}

		[Fact]
		public void DriftAJumpWithItsLandingAFlipAndASpinAreShownAndScored ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			// Handbrake (Space) while the steering button is held.
			const string Drift = "press MobileControls OnPress_Gass; press MobileControls OnPress_Right; hold Space 1 1.5; press MobileControls OnRelease_Right; press MobileControls OnRelease_Gass; ";
			string[] screens = s.Run (Enter + Tower + "hold Vertical -1 1.3; wait 0.6; show; wait 1.7; " + Drift + "show; wait 4; show; goto SpawnPoint1; wait 1; "
				+ "hold Vertical 1 3; press MobileControls OnPress_Right; hold Space 1 1.5; press MobileControls OnRelease_Right; show; wait 4; "
				+ Tower + "wait 3; show; wait 6.5; " + Tower + "hold Horizontal 1 1.8; show; wait 6; "
				+ Tower + "wait 0.5; hold Vertical 1 1.3; wait 1.1; show; wait 4.4; show; wait 4; " + Tower + "wait 0.4; hold Vertical 1 0.8; show; wait 3; show");
			Assert.Equal ("Backflip", Session.Label (screens [0], "Ingame/Stunt"));
			// The backflip lands on the front wheels and the box's nose: the car settles upright and
			// drifts at once, the drift joins the flip's combo.
			Assert.StartsWith ("Drift", Session.Label (screens [1], "Ingame/Stunt"));
			Assert.EndsWith ("x 2", Session.Label (screens [2], "Ingame/StuntTricks"));
			Assert.StartsWith ("Drift", Session.Label (screens [3], "Ingame/Stunt"));
			Assert.Contains ("Airtime 2.8s", screens [4]);
			Assert.Contains ("Clean landing", screens [4]);
			Assert.Equal ("180 Spin", Session.Label (screens [5], "Ingame/Stunt"));
			// A front flip landing nose first: the front wheels stop together, the car stays down
			// and the sequence is banked.
			Assert.Equal ("Clean landing", Session.Label (screens [6], "Ingame/Stunt"));
			Assert.StartsWith ("Frontflip", Session.Label (screens [6], "Ingame/StuntTricks"));
			Assert.StartsWith ("+", Session.Label (screens [7], "Ingame/Stunt"));
			// Over-flipped onto the roof: the crash drops the combo and its text.
			Assert.StartsWith ("Airtime", Session.Label (screens [8], "Ingame/Stunt"));
			Assert.Null (Session.Label (screens [9], "Ingame/Stunt"));
			// The drift and the jump are banked: more than a clean landing and 2.8 s of airtime.
			Assert.True (int.Parse (s.Pref ("totalScoreInLevel0")) > 530);
			Assert.True (Number (s, "totalDriftDistance") > 10);
		}

		[Fact]
		public void AnAirbornePassScoresAndSavesTheGapAGroundedOneDoesNot ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			// Straight on from the spawn runs through gap 2 on the ground; off the deck's end flies through gap 1.
			string[] screens = s.Run (Enter + "hold Vertical 1 7; show; goto DeckStart; hold Vertical 1 6; wait 1; show; key Escape; wait 1; show");
			Assert.Null (Session.Label (screens [0], "Ingame/StuntTricks"));
			Assert.Contains ("Ramp Rocket", screens [1]);
			Assert.Equal ("1/8", Session.Label (screens [2], "LevelProgress/Gaps"));
			Assert.Equal ("1", s.Pref ("L1_GAP1"));
			Assert.Null (s.Pref ("L1_GAP2"));
			Assert.Equal ("1", s.Pref ("gapsHitInLevel0"));
		}

		[Fact]
		public void PickupCrateGivesFiveHundred ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			string[] screens = s.Run (Enter + "goto CrateSpot1; wait 3; show");
			Assert.Equal ("15,500", Session.Label (screens [0], "Ingame/Cash"));
			Assert.Equal ("You found $500!", Session.Label (screens [0], "EventGUI/feedbackText"));
			Assert.Equal ("15500", s.Pref ("cash"));
		}

		[Fact]
		public void DrivingRaisesAStatLevelAndTheCarLevelWithFeedback ()
		{
			Session s = new Session ();
			// Acceleration just short of level 2, the other stats at 2: car level 1 until it levels up.
			s.SetPrefs (Ready + "; i\tcar0unlocked\t1; f\tcar0topspeedcounter\t1000; f\tcar0handlingCounter\t1000; f\tcar0boostCounter\t1000; f\tcar0accelCounter\t490");
			string[] screens = s.Run (Enter + "show; hold Vertical 1 1; show; wait 2; show");
			Assert.Equal ("Car level: 1", Session.Label (screens [0], "Ingame/CarProgress"));
			Assert.Equal ("Acceleration level 2/10", Session.Label (screens [1], "EventGUI/feedbackText"));
			Assert.Equal ("Car level 2", Session.Label (screens [2], "EventGUI/feedbackText"));
			Assert.Equal ("Car level: 2", Session.Label (screens [2], "Ingame/CarProgress"));
			Assert.True (Number (s, "car0accelCounter") > 500);
		}

		[Fact]
		public void PlayerLevelUpAnnouncesTheNewCarOnTheGarageButton ()
		{
			Session s = new Session ();
			// Cars 0-2 owned, car 0 one acceleration level short of maxed: maxing it makes player
			// level 2, which unlocks car 3.
			s.SetPrefs (Ready + "; i\tcar0unlocked\t1; i\tcar1unlocked\t1; i\tcar2unlocked\t1; f\tcar0topspeedcounter\t100000; f\tcar0handlingCounter\t100000; f\tcar0boostCounter\t100000; f\tcar0accelCounter\t8030");
			string[] screens = s.Run (Enter + "show; hold Vertical 1 1; wait 2; show; wait 5.5; show; click GarageButton; wait 2; scene");
			Assert.Equal ("Player level: 1", Session.Label (screens [0], "Ingame/PlayerLevel"));
			Assert.Null (Session.Label (screens [0], "GarageButton/NewCars"));
			Assert.Equal ("Player level 2", Session.Label (screens [1], "EventGUI/feedbackText"));
			Assert.Equal ("Player level: 2", Session.Label (screens [1], "Ingame/PlayerLevel"));
			Assert.Equal ("New car unlocked: [39ea21]Sedan", Session.Label (screens [2], "EventGUI/feedbackText"));
			Assert.Equal ("1", Session.Label (screens [2], "GarageButton/NewCars"));
			Assert.Contains ("scene 2 Garage", screens [3]);
		}

		[Fact]
		public void DeathZoneRespawnsTheCarAndEarnsLeftLevel ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			string[] screens = s.Run (Enter + "goto DeathZone; wait 1; show; hold Vertical 1 2");
			Assert.Equal ("Off the Map", Session.Label (screens [0], "AchievementPopup/Title"));
			Assert.Equal ("1", s.Pref ("ACH_LEFT_LEVEL"));
			// Back on the ground: speeding up there counts.
			Assert.True (Number (s, "car0accelCounter") > 20);
		}

		[Fact]
		public void TheHundredthHonkEarnsTheAchievementAndTheTankShoots ()
		{
			// In the menu a click on the own car honks, which switches its lights on.
			Session s = new Session ();
			s.SetPrefs (Ready + "; i\tcar0unlocked\t1");
			string[] screens = s.Run ("wait 4; tap vehicle_hatchback(Clone); wait 0.2; where vehicle_hatchback(Clone)/lights");
			Assert.Contains ("lights: active", screens [0]);
			s = new Session ();
			s.SetPrefs (Ready + "; i\ttotalHorns\t99");
			screens = s.Run (Enter + "key H; wait 1; show");
			Assert.Equal ("Honk Honk", Session.Label (screens [0], "AchievementPopup/Title"));
			Assert.Equal ("100", s.Pref ("totalHorns"));
			Assert.Equal ("1", s.Pref ("ACH_HONK_100_TIMES"));
			// The tank's horn button fires its gun (which must not throw before the honk counts).
			s = new Session ();
			s.SetPrefs ("i\tfinishedTutorial\t1; i\tfirstStartup\t1; i\tselectedCar\t25; i\tcar25unlocked\t1");
			screens = s.Run (Enter + "goto path1; wait 3; click Horn; wait 0.1; where Explosion(Clone)", "IPhonePlayer");
			Assert.Equal ("1", s.Pref ("totalHorns"));
			// Fired from the dealer's path at the dealer 80 m ahead: it explodes on the front of his car.
			Assert.Contains ("Explosion(Clone): active, position 500.00 1.33 698.00", screens [0]);
			Assert.DoesNotContain ("error:", s.Log);
		}

		[Fact]
		public void F5WritesAScreenshotInTheWorkingFolder ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			s.Run (Enter + "key F5; wait 1");
			Assert.Single (Directory.GetFiles (s.Folder, "*Screenshot_*.png"));
		}
	}
}
