// The garage, shop, free credits and options jobs, run through the start.
using System.IO;
using Xunit;

namespace Tests
{
	public class GarageTests
	{
		/// <summary>
		/// Selects car 1, which is listed as "2. Compact" and not yet owned.
		/// </summary>
		const string Ready = "i\tfinishedTutorial\t1; i\tfirstStartup\t1; i\tselectedCar\t1";

		[Fact]
		public void GarageBrowsesWithWrapStatsAndLockTexts ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			// Browsing wraps. From 2, two steps back go to 1 and then 30, two RightArrow presses
			// return to 2, and three more steps back land on 29.
			string[] screens = s.Run ("wait 4; press MainMenu OnPress_Garage; wait 2; show; click GarageGUI/PrevCar; click GarageGUI/PrevCar; wait 1; show; key RightArrow; key RightArrow; wait 1; show; click GarageGUI/PrevCar; click GarageGUI/PrevCar; click GarageGUI/PrevCar; wait 1; show");
			Assert.Equal ("2. Compact", Session.Label (screens [0], "GarageGUI/CarName"));
			// A car not yet bought is flagged NEW and its stats start at level 1.
			Assert.Equal ("NEW!", Session.Label (screens [0], "GarageGUI/New/Label"));
			Assert.Equal ("Lvl 1", Session.Label (screens [0], "TopSpeed/Level"));
			Assert.Equal ("30. News Van", Session.Label (screens [1], "GarageGUI/CarName"));
			// Car 30 unlocks by sharing and car 29 by the dealer race, each with its own lock
			// text.
			Assert.Equal ("Share the game to unlock this car.", Session.Label (screens [1], "SocialMedia/Text"));
			Assert.Equal ("2. Compact", Session.Label (screens [2], "GarageGUI/CarName"));
			Assert.Equal ("29. Snow Plow", Session.Label (screens [3], "GarageGUI/CarName"));
			Assert.Equal ("Win this car by racing the shady dealer.", Session.Label (screens [3], "GarageGUI/Status"));
		}

		// The Mac player sells cash too: its shop has the cash tab only.
		[Fact]
		public void BuyPaysAndSavesMaxOutRaisesStatsTooLittleCashRefuses ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			string[] screens = s.Run ("wait 4; press MainMenu OnPress_Garage; wait 2; click GarageGUI/Buy; wait 1; show; click GarageGUI/MaxOut; wait 1; show; click GarageGUI/PrevCar; click GarageGUI/Buy; wait 1; show", "OSXPlayer");
			// Buying takes cash from 15,000 to 10,000, so Compact costs 5,000.
			Assert.Equal ("10,000", Session.Label (screens [0], "Cash/Amount"));
			// Maxing out costs 9,000 and raises handling to level 10.
			Assert.Equal ("1,000", Session.Label (screens [1], "Cash/Amount"));
			Assert.Equal ("Lvl 10", Session.Label (screens [1], "Handling/Level"));
			// The second buy is refused: cash stays 1,000 and the shop opens instead, with no
			// booster tab on this platform.
			Assert.Equal ("1,000", Session.Label (screens [2], "Cash/Amount"));
			Assert.Equal ("Shop", Session.Label (screens [2], "ShopWindow/Title"));
			Assert.Null (Session.Label (screens [2], "BoosterTab/Label"));
			// Only the bought car is saved as owned, and the saved cash matches the screen.
			Assert.Equal ("1", s.Pref ("car1unlocked"));
			Assert.Equal ("1000", s.Pref ("cash"));
		}

		[Fact]
		public void SelectReturnsWithTheCarAndBackRestoresTheEntryCar ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			// Back after browsing keeps the entry car. The second visit buys car 0 and selects it.
			string[] screens = s.Run ("wait 4; press MainMenu OnPress_Garage; wait 2; click GarageGUI/NextCar; click GarageGUI/Back; wait 2; show; press MainMenu OnPress_Garage; wait 2; click GarageGUI/PrevCar; click GarageGUI/Buy; click GarageGUI/Select; wait 2; show");
			Assert.StartsWith ("Compact", Session.Label (screens [0], "MainPanel/Car"));
			Assert.StartsWith ("Hatchback", Session.Label (screens [1], "MainPanel/Car"));
			Assert.Equal ("0", s.Pref ("selectedCar"));
			// An owned car made purchasable is shown selectable above the player's level: Select takes it.
			s = new Session ();
			// Car 5 is owned and also marked purchasable, which still puts a Select button on it.
			s.SetPrefs (Ready + "; i\tselectedCar\t5; i\tcar5unlocked\t1; i\tcar5purchasepossible\t1");
			screens = s.Run ("wait 4; press MainMenu OnPress_Garage; wait 2; click GarageGUI/Select; wait 2; show");
			Assert.StartsWith ("Coupe", Session.Label (screens [0], "MainPanel/Car"));
		}
	
		[Fact]
		public void FreeCreditTaskOpensLinkPaysOnceAfterFiveSecondsAndShowsDone ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			// The first entry's button in the free credits list.
			const string row = "click PersistentsPreloader/FreeCreditsGUI/FreeCreditsPanel/List/FreeCreditsEntry(Clone)/button";
			// The button is clicked twice. Shows are taken 3 s and 6 s after the first click, then
			// 6 s after the second.
			string[] screens = s.Run ("wait 4; press MainMenu OnPress_OpenFreeCredits; wait 1; " + row + "; wait 3; show; wait 3; show; " + row + "; wait 6; show");
			Assert.Contains ("OpenURL https://friends.example/studio", s.Log);
			// Nothing is paid 3 s in. By 6 s the 1,000 reward is in and the entry reads Done.
			Assert.Equal ("15,000", Session.Label (screens [0], "MainPanel/Cash"));
			Assert.Equal ("16,000", Session.Label (screens [1], "MainPanel/Cash"));
			Assert.Contains ("FreeCreditsEntry(Clone)/cashreward: \\nDone", screens [1]);
			// The second click pays nothing more.
			Assert.Equal ("16,000", Session.Label (screens [2], "MainPanel/Cash"));
			Assert.Equal ("16000", s.Pref ("cash"));
			// The shop outside the menu opens the same tasks.
			s = new Session ();
			s.SetPrefs (Ready);
			// On the phone player, the garage's buy cash button leads to the earn free credits
			// list.
			screens = s.Run ("wait 4; press MainMenu OnPress_Garage; wait 2; click BuyCash; click EarnFreeCredits; wait 1; show; click CloseFreeCredits; wait 1; show", "IPhonePlayer");
			Assert.Contains ("FreeCreditsEntry(Clone)/title: Like us on Facebook", screens [0]);
			Assert.Null (Session.Label (screens [1], "FreeCreditsPanel/Title"));
		}

		[Fact]
		public void OptionsSaveTogglesNameRegionAndLanguageReloadsMenu ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			// Unticks sound and music, types a name, picks the EU region and closes options. It
			// then reopens options, picks Dutch, and waits 3 s for the menu to reload.
			string[] screens = s.Run ("wait 4; press MainMenu OnPress_OpenOptions; wait 1; check SoundCheckbox false; check MusicCheckbox false; type PlayerName Alice; select ServerList EU; click UIRoot/MainMenuGUI/OptionsGUI/OptionsPanel/CloseOptions; wait 1; press MainMenu OnPress_OpenOptions; wait 1; select LanguageList Nederlands; wait 3; show");
			// An unticked box is saved as 0.
			Assert.Equal ("0", s.Pref ("sfx"));
			Assert.Equal ("0", s.Pref ("music"));
			Assert.Equal ("Alice", s.Pref ("playerName"));
			// The region is saved under its own key, and the language as the short code NL.
			Assert.Equal ("EU", s.Pref ("PUNCloudBestRegion"));
			Assert.Equal ("NL", s.Pref ("Language"));
			Assert.Equal ("Jouw niveau: 1", Session.Label (screens [0], "MainPanel/PlayerLevel"));
		}

		// The only test that runs the game inside the test process: it alone may grant a purchase.
		[Fact]
		public void ShopTabsBuyStaysUnpaidOnlyAGrantedPurchasePays ()
		{
			Session s = new Session ();
			s.SetPrefs (Ready);
			// Boots the host in this process with the session's prefs and the phone platform, so
			// the game's static state below can be read and changed directly.
			Host.Program.Boot ("--prefs", s.Prefs, "--platform", "IPhonePlayer");
			// All command output collects in this one writer, which Label reads at the end.
			StringWriter screen = new StringWriter ();
			foreach (string command in new[] { "wait 6", "click ShopButton", "wait 1", "click BoosterTab", "wait 1", "show", "click XPBoostDay", "wait 1", "click CloseShop", "wait 1" })
				Host.Commands.Run (command, screen);
			Assert.Equal ("15,000", Session.Label (screen.ToString (), "ShopWindow/Cash"));
			Assert.NotNull (Session.Label (screen.ToString (), "BoosterPanel/XPBoostDay/Label"));
			// Tapping the boost buys nothing by itself: no boost is active and cash is still
			// 15,000.
			Assert.False (M2HIAP.IsXPBoostActive ());
			Assert.Equal (15000, PlayerManager.SP.cash);
			// Granting the product at index 11 adds 200,000 cash and turns on both the cash and XP
			// boosts.
			M2HIAP.BoughtProduct (M2HIAP.IAPNames [11]);
			Assert.Equal (215000, PlayerManager.SP.cash);
			Assert.True (M2HIAP.IsCashBoostActive () && M2HIAP.IsXPBoostActive ());
		}
	}
}
