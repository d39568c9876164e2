// Scene 1, the main menu: the menu screens, the level select, the popups and a car on show.
using UnityEngine;
using B = Host.Build;

namespace Host
{
	public static class MainMenuScene
	{
		/// <summary>
		/// The MainMenu object that Btn uses as the default receiver, so Build must assign it
		/// before the first Btn call that gives no target.
		/// </summary>
		static GameObject menu;

		/// <summary>
		/// Going through PersistentsPrefab.Label gives each label PersistentsPrefab.Font as it
		/// stands at that moment, which is why Build sets that font before making any label.
		/// </summary>
		static UILabel L (Transform parent, string name, string text = "")
		{
			return PersistentsPrefab.Label (parent, name, text);
		}

		// A button sending function to target (the MainMenu object by default).
		static GameObject Btn (Transform parent, string name, string function, string caption, GameObject target = null)
		{
			// PersistentsPrefab.Button returns the caption label, whose parent is the object
			// carrying the UIButtonMessage, so this hands back the button itself, which callers
			// keep, scale or hide.
			return PersistentsPrefab.Button (parent, name, target ?? menu, function, caption).transform.parent.gameObject;
		}

		/// <summary>
		/// Panels start active unless told otherwise; every popup passes false so it stays hidden
		/// until opened.
		/// </summary>
		static UIPanel Panel (Transform parent, string name, bool active = true)
		{
			UIPanel panel = B.Child<UIPanel> (parent, name);
			panel.gameObject.SetActive (active);
			return panel;
		}

		static T Make<T> (Transform parent, string name) where T : Component
		{
			return B.Child<T> (parent, name);
		}

		/// <summary>
		/// Order matters: menu is set before any button needs it as a receiver, the font before any
		/// label, and the main screen before the level select and popups, which write into the same
		/// MainMenuGUI; B.Fill runs last, once every field is assigned.
		/// </summary>
		public static void Build ()
		{
			B.Object ("SpawnPersistents").AddComponent<SpawnPersistents> ();
			GameObject cam = B.Object ("Main Camera", null, "MainCamera");
			// The camera sits 2 units up and 7 back, aimed at a point half a unit above the
			// origin.
			cam.transform.position = new Vector3 (0, 2, -7);
			cam.transform.LookAt (new Vector3 (0, 0.5f, 0));
			cam.AddComponent<Camera> ();
			cam.AddComponent<MainMenuCam> ();
			cam.AddComponent<PlatformQualitySettings> ();

			menu = B.Object ("MainMenu");
			MainMenu mm = menu.AddComponent<MainMenu> ();
			mm.carSpawnPoint = B.Object ("CarSpawnPoint").transform;
			mm.carSpawnPoint.rotation = Quaternion.Euler (0, 150, 0);
			// Four previews, one per level, matching the four level names and online labels that
			// BuildLevelSelect makes; each is placed at z = 20.
			mm.levels = new GameObject[4];
			for (int i = 0; i < 4; i++)
				mm.levels [i] = B.Object ("LevelPreview" + (i + 1), null, new Vector3 (0, 0, 20));

			GameObject root = B.Object ("UIRoot");
			Transform r = root.transform;
			// Replaces the font that the Persistents prefab set, so this scene's labels use the
			// scene's own font.
			PersistentsPrefab.Font = Make<UIFont> (r, "Font");
			MainMenuGUI gui = Make<MainMenuGUI> (r, "MainMenuGUI");
			Transform g = gui.transform;

			// The main screen.
			gui.mainPanel = Panel (g, "MainPanel");
			Transform m = gui.mainPanel.transform;
			gui.playButton = Btn (m, "Play", "OnPress_Play", "Play");
			gui.tutGarageButton = Btn (m, "Garage", "OnPress_Garage", "Garage");
			// Enlarges to 1.2 times on x and y once enabled; it stays disabled here so the button
			// keeps its size until then.
			gui.tutGarageButton.AddComponent<TweenScale> ().to = new Vector3 (1.2f, 1.2f, 1);
			gui.tutGarageButton.GetComponent<TweenScale> ().enabled = false;
			// The badge is a child of the garage button, so it moves and hides along with it.
			gui.garageBadge = L (B.Object ("NewCarsBadge", gui.tutGarageButton.transform).transform, "Count");
			gui.cashText = L (m, "Cash");
			gui.carText = L (m, "Car");
			gui.carProgressBar = Make<UISlider> (m, "CarLevelBar");
			gui.nextCarLevel = L (gui.carProgressBar.transform, "NextLevel");
			gui.playerLevel = L (m, "PlayerLevel");
			gui.playerProgressBar = Make<UISlider> (m, "PlayerLevelBar");
			gui.nextPlayerLevel = L (gui.playerProgressBar.transform, "NextLevel");
			gui.gameProgressBar = Make<UISlider> (m, "GameProgressBar");
			gui.gameProgressLabel = L (gui.gameProgressBar.transform, "Percent");
			gui.boostStatusLabel = L (m, "BoostStatus");
			gui.shopButton = Btn (m, "ShopButton", "OnPress_Shop", "Shop");
			// Stored as a Transform rather than a GameObject, hence the .gameObject in the
			// tutObjects array below.
			gui.freeCashButton = Btn (m, "FreeCredits", "OnPress_OpenFreeCredits", "Free credits").transform;
			gui.getVanButton = Btn (m, "GetNewsVan", "OnPress_NewsVan", "Get the news van");
			GameObject lb = Btn (m, "Leaderboards", "OnPress_OpenLeaderboards", "Leaderboards");
			// The image button swaps sprites on its target, the Background child made next.
			gui.leaderBoardsButton = lb.AddComponent<UIImageButton> ();
			gui.leaderBoardsButton.target = Make<UISprite> (lb.transform, "Background");
			gui.leaderBoardsIcon = Make<UISprite> (lb.transform, "Icon");
			// Six buttons kept together in tutObjects; the last three are stored nowhere else, so
			// this array is the only way the GUI reaches them.
			GameObject[] tut = {
				gui.shopButton, gui.freeCashButton.gameObject, lb,
				Btn (m, "AchievementsButton", "OnPress_OpenAchievements", "Achievements"),
				Btn (m, "Credits", "OnPress_OpenCredits", "Credits"),
				Btn (m, "MoreGames", "OnPress_OpenMoreGames", "More games")
			};
			gui.tutObjects = tut;
			Btn (m, "Options", "OnPress_OpenOptions", "Options");
			// One button, referenced by both the GUI and MainMenu.
			gui.quitButton = mm.quitButton = Btn (m, "Quit", "OnPress_QuitGame", "Quit");
			gui.logo = Make<UISprite> (m, "Logo").gameObject;
			// Two alternative logos under one parent: the normal one and the winter one.
			gui.cd2_logo = Make<UISprite> (gui.logo.transform, "NormalLogo");
			gui.cd2_christmas_logo = Make<UISprite> (gui.logo.transform, "WinterLogo");
			gui.christmasTransform = B.Object ("WinterDecoration", m);
			gui.addToSite = Btn (m, "AddToSite", "OnPress_AddToSite", "Add to your site");
			gui.addToSite.SetActive (false);
			gui.mobileBranding = Make<Branding> (m, "Branding").transform;
			// The link has no caption and sends to the Branding object itself rather than to the
			// menu.
			B.Button (gui.mobileBranding, "Link", gui.mobileBranding.gameObject, "On_Press_Branding");
			Transform badges = Make<MobileBadges> (m, "StoreBadges").transform;
			// The badges pass their own holder as target, so their presses reach MobileBadges and
			// not MainMenu.
			Btn (badges, "amazonBadge", "OnPress_Amazon", "Amazon", badges.gameObject);
			Btn (badges, "googleBadge", "OnPress_Google", "Google Play", badges.gameObject);
			Btn (badges, "iPhoneBadge", "OnPress_iPhone", "App Store", badges.gameObject);

			// The stats ticker: two labels scrolling one behind the other.
			gui.playerStats1 = Ticker (r, "Stats1");
			gui.playerStats2 = Ticker (r, "Stats2");
			// Bars stretched to the screen's width (the ticker's and the top one) and the backdrop
			// tinted white on the first start.
			Bar (r, "TickerBar", 40).AddComponent<SliderScaler> ();
			Bar (m, "TopBar", 100).AddComponent<WidgetStretch> ();
			UISprite backdrop = Make<UISprite> (r, "Backdrop");
			backdrop.color = new Color (0.3f, 0.3f, 0.4f);
			backdrop.gameObject.AddComponent<SetColorTintFadeIn> ();

			// Both need gui and menu already set, and they add their panels as siblings of the
			// main panel.
			BuildLevelSelect (gui, g);
			BuildPopups (gui, g);

			// The fades: play -> MainMenu.PlayLevel, garage -> MainMenu.GoGarage, and between levels.
			gui.playFader = B.Fader (g, "PlayFader", menu, "PlayLevel");
			gui.playLoadingLabel = L (gui.playFader.transform, "Loading", "Loading...");
			gui.garageFader = B.Fader (g, "GarageFader", menu, "GoGarage");
			gui.garageLoadingLabel = L (gui.garageFader.transform, "Loading", "Loading...");
			// Starts inactive, and both of its tweens start disabled.
			gui.levelFadeIn = Panel (g, "LevelFade", false);
			gui.levelFadeInAlpha = Make<TweenAlpha> (gui.levelFadeIn.transform, "FadeIn");
			gui.levelFadeOutAlpha = Make<TweenAlpha> (gui.levelFadeIn.transform, "FadeOut");
			gui.levelFadeInAlpha.gameObject.AddComponent<UISprite> ();
			gui.levelFadeOutAlpha.gameObject.AddComponent<UISprite> ();
			// From 0 and to 0 with 0.25 s each: the fade-in starts at alpha 0 and takes 0.25 s,
			// and the fade-out waits 0.25 s, then takes 0.25 s back to 0, so it ends 0.5 s after
			// it starts.
			gui.levelFadeInAlpha.from = gui.levelFadeOutAlpha.to = 0;
			gui.levelFadeInAlpha.duration = gui.levelFadeOutAlpha.duration = gui.levelFadeOutAlpha.delay = 0.25f;
			gui.levelFadeInAlpha.enabled = gui.levelFadeOutAlpha.enabled = false;
			// The finished fade-out reports back to the GUI object.
			gui.levelFadeOutAlpha.eventReceiver = gui.gameObject;
			gui.levelFadeOutAlpha.callWhenFinished = "NextLevelFadeOut";
			// Behind the black the preview switches to the level now selected.
			gui.levelFadeInAlpha.eventReceiver = menu;
			gui.levelFadeInAlpha.callWhenFinished = "SwitchLevel";

			B.Fill (gui, 0);
		}

		/// <summary>
		/// A sprite scaled to 1920 wide by the given height, with depth scale 1.
		/// </summary>
		static GameObject Bar (Transform parent, string name, float height)
		{
			GameObject bar = Make<UISprite> (parent, name).gameObject;
			bar.transform.localScale = new Vector3 (1920, height, 1);
			return bar;
		}

		/// <summary>
		/// A label at scale 30 with an alpha tween that fades to 0 in 0.5 s, left disabled so the
		/// label stays visible until the tween is started.
		/// </summary>
		static UILabel Ticker (Transform parent, string name)
		{
			UILabel label = L (parent, name);
			label.transform.localScale = new Vector3 (30, 30, 1);
			TweenAlpha fade = label.gameObject.AddComponent<TweenAlpha> ();
			fade.to = 0;
			fade.duration = 0.5f;
			fade.enabled = false;
			return label;
		}

		static void BuildLevelSelect (MainMenuGUI gui, Transform g)
		{
			gui.levelSelectPanel = Panel (g, "LevelSelectPanel");
			Transform p = gui.levelSelectPanel.transform;
			// Pushed right by 1.1 screen widths so it starts off screen; with a GUI width of 1000
			// it sits at x = 1100, beyond the 750 that Commands.Show treats as on screen, so its
			// labels are not listed until the panel slides in.
			p.localPosition = new Vector3 (GUIUtils.GetGUIWidth () * 1.1f, 0, 0);
			LevelSelectGUI ls = Make<LevelSelectGUI> (p, "LevelSelectGUI");
			// The level-select logic starts disabled.
			ls.enabled = false;
			Btn (p, "Back", "OnPress_BackToMain", "Back");
			Btn (p, "Next", "OnPress_NextLevel", ">");
			Btn (p, "Prev", "OnPress_PrevLevel", "<");
			// One button serves both as the level select's play button and as the tutorial's, and
			// it gets the same 1.2 times scale tween as the garage button.
			ls.playButton = gui.tutPlayButton = Btn (p, "PlayLevel", "OnPress_PlayLevel", "Play level");
			gui.tutPlayButton.AddComponent<TweenScale> ().to = new Vector3 (1.2f, 1.2f, 1);
			gui.tutPlayButton.GetComponent<TweenScale> ().enabled = false;
			gui.shopButtonLevelSelect = Btn (p, "ShopButton", "OnPress_Shop", "Shop");
			gui.cashIndicatorLevelSelect = B.Object ("CashIndicator", p).transform;
			gui.cashText2 = L (gui.cashIndicatorLevelSelect, "Cash");
			gui.mainmenuIndicatorLevelSelect = B.Object ("MenuIndicator", p).transform;
			// Index i holds level i + 1: "Level 1" to "Level 4", each with an "Online" label as
			// its child.
			gui.levelNames = new Transform[4];
			ls.onlinePlayerLabels = new UILabel[4];
			for (int i = 0; i < 4; i++) {
				gui.levelNames [i] = L (p, "LevelName" + (i + 1), "Level " + (i + 1)).transform;
				ls.onlinePlayerLabels [i] = L (gui.levelNames [i], "Online");
			}
			// One object, referenced by both the level select and the GUI, and hidden at start.
			ls.friendJoinGO = gui.friendButton = Btn (p, "FriendJoin", "OnPress_OpenFriendJoin", "Join a friend");
			gui.friendButton.SetActive (false);

			ls.lockedGrey = Make<UISprite> (p, "LockedGrey").gameObject;
			ls.GOlevelLocked = L (p, "Locked", "Locked: complete the level before it first").gameObject;
			ls.levelPlatformLocked = L (p, "PlatformLocked", "Not available on this platform").gameObject;
			ls.progressLabel = L (p, "ProgressLabel", "Level progress").gameObject;
			// The assignment inside the parentheses stores the slider while the same line keeps
			// its object; the next line does the same for the percent label.
			ls.progressBar = (ls.levelCompletionSlider = Make<UISlider> (p, "ProgressBar")).gameObject;
			ls.progressPercent = (ls.percentProgress = L (p, "ProgressPercent")).gameObject;

			// The completion group: each title label is paired with a value label that the level
			// select fills in.
			Transform c = (ls.GOlevelCompletion = B.Object ("Completion", p)).transform;
			L (c, "GapsTitle", "Gaps found");
			ls.completionRingsFound = L (c, "Gaps");
			L (c, "EventsTitle", "Events won");
			ls.completionEvents = L (c, "Events");
			L (c, "ScoreTitle", "Score");
			ls.completionScore = L (c, "Score");
			ls.completeThis = L (c, "CompleteThis");

			Transform s = (ls.GOlevelStats = B.Object ("Stats", p)).transform;
			// Each stats label holds three row titles split by newlines, with its data label
			// beside it.
			ls.stats1 = L (s, "Stats1", "Times started\nRacers met\nDistance driven");
			ls.stats1data = L (s, "Stats1Data");
			ls.stats2 = L (s, "Stats2", "Events done\nEvents won\nTotal score");
			ls.stats2data = L (s, "Stats2Data");
			ls.stats3 = L (s, "Stats3", "Cash earned\nHighest combo\nCrates");
			ls.stats3data = L (s, "Stats3Data");
		}

		static void BuildPopups (MainMenuGUI gui, Transform g)
		{
			// Welcome: a name, then Continue starts the tutorial.
			gui.welcomePanel = Panel (g, "WelcomePanel", false);
			Transform w = gui.welcomePanel.transform;
			L (w, "Title", "Welcome!");
			L (w, "Text", "Choose your name");
			// One input, stored under two GUI fields.
			gui.welcomeNameInput = gui.welcomeScreenInputName = PersistentsPrefab.Input (w, "NameInput");
			Btn (w, "Continue", "OnPress_WelcomeContinue", "Continue");

			// Options.
			OptionsGUI opt = Make<OptionsGUI> (g, "OptionsGUI");
			gui.optionsPanel = Panel (opt.transform, "OptionsPanel", false);
			opt.optionsPanel = gui.optionsPanel.gameObject;
			Transform o = opt.optionsPanel.transform;
			L (o, "Title", "Options");
			opt.sfxCheckbox = Make<UICheckbox> (o, "SoundCheckbox");
			L (opt.sfxCheckbox.transform, "Label", "Sound");
			opt.musicCheckbox = Make<UICheckbox> (o, "MusicCheckbox");
			L (opt.musicCheckbox.transform, "Label", "Music");
			opt.playerNameInput = PersistentsPrefab.Input (o, "PlayerName");
			opt.restoreIAPbutton = B.Object ("RestorePurchases", o);
			// Close sends to OptionsGUI, not to the menu.
			Btn (o, "CloseOptions", "OnPress_CloseOptions", "Close", opt.gameObject);
			gui.languageSelector = Panel (opt.transform, "LanguageSelector", false);
			gui.serverSelector = Panel (opt.transform, "ServerSelector", false);
			opt.languageSelector = gui.languageSelector.gameObject;
			opt.serverSelector = gui.serverSelector.gameObject;
			opt.languageList = Popup (opt.languageSelector, "LanguageList", "OnLanguageChange", "Language");
			opt.serverList = Popup (opt.serverSelector, "ServerList", "OnServerChange", "Server");
			// Only the server list gets items here; the language list starts empty.
			opt.serverList.items.AddRange (new[] { "EU", "US", "Asia" });

			// Leaderboards: three lists and their tabs.
			gui.leaderboardsPanel = Panel (g, "LeaderboardsPanel", false);
			Transform lp = gui.leaderboardsPanel.transform;
			gui.leaderBoardsTitle = L (lp, "Title");
			// One anchor per tab, where rows copied from leaderboardsEntry are placed.
			gui.leaderboardsWorldAnchor = B.Object ("World", lp).transform;
			gui.leaderboardsFriendsAnchor = B.Object ("Friends", lp).transform;
			gui.leaderboardsLocalAnchor = B.Object ("Local", lp).transform;
			Btn (lp, "WorldTab", "OnPress_SetWorldLeaderboard", "World");
			Btn (lp, "FriendsTab", "OnPress_SetFriendsLeaderboard", "Friends");
			Btn (lp, "LocalTab", "OnPress_SetLocalLeaderboard", "Local");
			Btn (lp, "CloseLeaderboards", "OnPress_CloseLeaderboards", "Close");

			// Achievements: one entry per achievement under the anchor.
			gui.achievementsPanel = Panel (g, "AchievementsPanel", false);
			Transform ap = gui.achievementsPanel.transform;
			gui.achievementsTitle = L (ap, "Title");
			// Rows copied from achievementEntry go under this anchor.
			gui.achievementsAnchor = B.Object ("List", ap).transform;
			Btn (ap, "CloseAchievements", "OnPress_CloseAchievements", "Close");

			// Credits and links.
			gui.creditsPanel = Panel (g, "CreditsPanel", false);
			Transform cp = gui.creditsPanel.transform;
			L (cp, "Title", "Credits");
			L (cp, "Text", "Design, code and art: the studio\nPublished by the publisher");
			Btn (cp, "Site", "OnPress_MINEVELSite", "Visit our site");
			Btn (cp, "CloseCredits", "OnPress_CloseCredits", "Close");

			// Friend join: a name to find.
			gui.friendJoinPanel = Panel (g, "FriendJoinPanel", false);
			Transform fp = gui.friendJoinPanel.transform;
			L (fp, "Title", "Join a friend");
			gui.friendNameInput = PersistentsPrefab.Input (fp, "FriendName");
			Btn (fp, "Join", "OnPress_FriendJoin", "Join");
			Btn (fp, "CloseFriendJoin", "OnPress_CloseFriendJoin", "Close");
			gui.friendFeedback = B.Object ("Feedback", fp);
			gui.friendFeedBackText = L (gui.friendFeedback.transform, "Text");

			// The entries the popups copy, kept under an inactive holder.
			Transform t = B.Object ("Templates", g).transform;
			t.gameObject.SetActive (false);
			gui.achievementEntry = B.Object ("AchievementEntry", t);
			L (gui.achievementEntry.transform, "title");
			L (gui.achievementEntry.transform, "desc");
			Make<UISprite> (gui.achievementEntry.transform, "SilverCup");
			// Each entry starts with the silver cup shown and the gold cup hidden.
			Make<UISprite> (gui.achievementEntry.transform, "GoldCup").gameObject.SetActive (false);
			LeaderboardsGUIItem row = Make<LeaderboardsGUIItem> (t, "LeaderboardsEntry");
			row.nameLabel = L (row.transform, "Name");
			row.scoreLabel = L (row.transform, "Score");
			gui.leaderboardsEntry = row.gameObject;
		}

		/// <summary>
		/// Adds a caption label to the selector panel and a popup list whose receiver is the
		/// panel's parent, which for both callers is the OptionsGUI object; the given function is
		/// called there when the selection changes.
		/// </summary>
		static UIPopupList Popup (GameObject panel, string name, string function, string caption)
		{
			L (panel.transform, "Label", caption);
			UIPopupList list = Make<UIPopupList> (panel.transform, name);
			list.eventReceiver = panel.transform.parent.gameObject;
			list.functionName = function;
			return list;
		}
	}
}
