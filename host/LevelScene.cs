// Scenes 3 to 6, the four game levels: a flat ground with spawn points, gaps, a raised deck to jump
// from, a checkpoint loop, crate spots, a death zone and the shady dealer set; the camera, the
// game's managers and the in-game GUI.
using UnityEngine;

namespace Host
{
	public static class LevelScene
	{
		static Transform gui;

		public static void Build (int level)
		{
			Host.Build.Object ("SpawnPersistents").AddComponent<SpawnPersistents> ();
			World (level);
			MakeCamera ();
			gui = Host.Build.Object ("UI Root", null, new Vector3 (0, 10000, 0)).transform;
			Camera guiCam = Host.Build.Child<Camera> (gui, "Camera");
			guiCam.transform.localPosition = new Vector3 (0, 0, -1330);
			GameObject manager = Host.Build.Object ("GameManager");
			manager.AddComponent<PhotonView> ().viewID = 1;
			manager.AddComponent<GameManager> ();
			manager.AddComponent<EventManager> ().enabled = false;
			GameGUI game = MakeGameGUI (manager);
			Options (manager, game);
			MakeEventGUI ();
			MakeTutorial ();
			Mobile (game, guiCam, manager);
			UIFont font = Host.Build.Child<UIFont> (gui, "Font");
			foreach (UILabel label in gui.GetComponentsInChildren<UILabel> (true))
				label.font = font;
		}

		// A box of the given centre and size; a trigger if asked, with a mesh child if coloured.
		static GameObject Box (string name, Transform parent, Vector3 position, Vector3 size, bool trigger, Color? color = null)
		{
			GameObject go = Host.Build.Object (name, parent, position);
			Host.Build.Box (go, size, trigger);
			if (color != null)
				LevelPrefabs.Shape ("mesh", go.transform, color.Value, size);
			return go;
		}

		static void World (int level)
		{
			Box ("Ground", null, new Vector3 (750, -5, 750), new Vector3 (2000, 10, 2000), false, new Color (0.4f, 0.6f, 0.3f));
			Box ("DeathZone", null, new Vector3 (750, -60, 750), new Vector3 (8000, 20, 8000), true).AddComponent<DeathZone> ();
			Transform spawns = Host.Build.Object ("SpawnPoints").transform;
			for (int i = 0; i < 4; i++)
				Host.Build.Object ("SpawnPoint" + (i + 1), spawns, new Vector3 (735 + 10 * i, 1.5f, 700)).AddComponent<SpawnPoint> ();
			// A raised deck along the road north of the spawn: driving off its end gives airtime
			// through the first gap. DeckStart is the place to start the run from.
			Box ("Deck", null, new Vector3 (750, 5, 1100), new Vector3 (40, 10, 200), false, Color.gray);
			Host.Build.Object ("DeckStart", null, new Vector3 (750, 11.5f, 1005));
			// A tower to drive off for the long airtime that flips and spins need.
			Box ("Tower", null, new Vector3 (1000, 20, 750), new Vector3 (40, 40, 40), false, Color.gray);
			Host.Build.Object ("TowerStart", null, new Vector3 (1000, 41.5f, 735));
			// A post a car can get hung up on, wheels off the ground (PostTop is on it).
			Box ("Post", null, new Vector3 (650, 1.25f, 700), new Vector3 (1, 2.5f, 1), false, Color.gray);
			Host.Build.Object ("PostTop", null, new Vector3 (650, 3.5f, 700));

			// Gap 1 is past the deck's end, gap 2 lies flat across the road (only a grounded pass
			// fits there), the others stand in a ring round the spawn.
			Transform gaps = Host.Build.Object ("Gaps").transform;
			int count = PersistentsPrefab.GapsPerLevel [level - 1];
			for (int i = 1; i <= count; i++) {
				float a = i * 2 * Mathf.PI / count;
				Vector3 pos = i == 1 ? new Vector3 (750, 7, 1230) : i == 2 ? new Vector3 (750, 2, 850) : new Vector3 (750 + 300 * Mathf.Cos (a), 12, 750 + 300 * Mathf.Sin (a));
				Vector3 size = i == 1 ? new Vector3 (40, 10, 40) : i == 2 ? new Vector3 (40, 4, 10) : new Vector3 (30, 16, 30);
				GapTrigger gap = Box ("L" + level + "_GAP" + i, gaps, pos, size, true, Color.green).AddComponent<GapTrigger> ();
				gap.gapName = gap.name;
				gap.gapPoints = 500 + 250 * i;
			}

			// The race loop: four checkpoints on a square round the spawn.
			Transform loop = Host.Build.Object ("Checkpoints").transform;
			RaceCheckpoint[] cps = new RaceCheckpoint[4];
			for (int i = 0; i < 4; i++) {
				Vector3 pos = new Vector3 (i == 1 || i == 2 ? 900 : 600, 5, i < 2 ? 600 : 900);
				cps [i] = Box ("Checkpoint" + (i + 1), loop, pos, new Vector3 (30, 10, 30), true, Color.white).AddComponent<RaceCheckpoint> ();
				cps [i].ren = cps [i].GetComponentInChildren<Renderer> ();
			}
			for (int i = 0; i < 4; i++)
				cps [i].nextCheckpoint = cps [(i + 1) % 4];
			cps [0].firstCheckpoint = true;

			Transform crates = Host.Build.Object ("CrateSpots").transform;
			for (int i = 0; i < 3; i++)
				Host.Build.Object ("CrateSpot" + (i + 1), crates, new Vector3 (700 + 50 * i, 20, 780));

			// The shady dealer: his start (the offer), the marked path and his hideout, the finish.
			Transform shady = Host.Build.Object ("ShadyDealer", null, new Vector3 (500, 0, 700)).transform;
			ShadyDealerStart start = Box ("ShadyDealerStart", shady, new Vector3 (0, 1, 0), new Vector3 (10, 6, 10), true).AddComponent<ShadyDealerStart> ();
			LevelPrefabs.Shape ("Plane", start.transform, Color.red, new Vector3 (10, 0.1f, 10));
			Transform path = Host.Build.Object ("path", shady).transform;
			for (int i = 1; i <= 4; i++)
				LevelPrefabs.Shape ("path" + i, path, Color.yellow, new Vector3 (4, 0.1f, 4)).transform.localPosition = new Vector3 (0, 0.1f, -80 * i);
			ShadyDealerEnd end = Box ("ShadyDealerEnd", shady, new Vector3 (0, 5, -400), new Vector3 (40, 20, 40), true).AddComponent<ShadyDealerEnd> ();
			LevelPrefabs.Shape ("Plane", end.transform, Color.blue, new Vector3 (40, 0.1f, 40)).transform.localPosition = new Vector3 (0, -4.9f, 0);
			start.nextCheckpoint = new[] { end };
		}

		// The main camera follows the car (FollowCamera); its first child is the second camera.
		static void MakeCamera ()
		{
			GameObject cam = Host.Build.Object ("Main Camera", null, "MainCamera");
			cam.transform.position = new Vector3 (750, 6, 690);
			cam.AddComponent<Camera> ();
			Host.Build.Child<Camera> (cam.transform, "Camera");
			// Its two image effects (script, script2) draw nothing here; it has no environment effect.
			FollowCamera follow = cam.AddComponent<FollowCamera> ();
			follow.script = cam.AddComponent<MonoBehaviour> ();
			follow.script2 = cam.AddComponent<MonoBehaviour> ();
			follow.script.enabled = follow.script2.enabled = false;
			cam.AddComponent<CameraControl> ();
		}

		static T W<T> (Transform parent, string name, bool active = true) where T : Component
		{
			T c = Host.Build.Child<T> (parent, name);
			c.gameObject.SetActive (active);
			return c;
		}

		static UILabel L (Transform parent, string name, string text = "")
		{
			return Host.Build.Label (parent, name, text);
		}

		// A button; its caption (if any) is a label child.
		static GameObject B (Transform parent, string name, GameObject target, string function, string caption = null)
		{
			GameObject go = Host.Build.Button (parent, name, target, function).gameObject;
			if (caption != null)
				L (go.transform, "Label", caption);
			return go;
		}

		// A hidden panel that fades in and then calls function on the game manager.
		static UIPanel Fade (string name, GameObject manager, string function)
		{
			UIPanel panel = W<UIPanel> (gui, name, false);
			TweenAlpha tween = panel.gameObject.AddComponent<TweenAlpha> ();
			tween.from = 0;
			tween.eventReceiver = manager;
			tween.callWhenFinished = function;
			return panel;
		}

		static GameGUI MakeGameGUI (GameObject manager)
		{
			GameGUI g = Host.Build.Child<GameGUI> (gui, "GameGUI");
			Transform t = g.transform;
			UIPanel hud = g.ingamePanel = W<UIPanel> (t, "Ingame");
			Transform h = hud.transform;
			g.cashText = L (h, "Cash");
			g.playerLevelText = L (h, "PlayerLevel");
			g.carProgressText = L (h, "CarProgress");
			g.carProgressBar = W<UISlider> (h, "CarProgressBar");
			g.playerLevelProgressBar = W<UISlider> (h, "PlayerLevelBar");
			g.stuntText = L (h, "Stunt");
			TweenScale pop = g.stuntText.gameObject.AddComponent<TweenScale> ();
			pop.from = Vector3.one * 60;
			pop.to = Vector3.one * 75;
			pop.duration = 0.25f;
			pop.enabled = false;
			g.stuntTextSmall = L (h, "StuntTricks");
			g.stuntComboScore = L (h, "ComboScore");
			g.stuntSequenceScore = L (h, "SequenceScore");
			g.multiplierObject = Host.Build.Object ("Multiplier", h).transform;
			g.multiplierTexts = new UISprite[5];
			for (int i = 0; i < 5; i++)
				g.multiplierTexts [i] = W<UISprite> (g.multiplierObject, "x" + (i + 1));
			g.multiplierX = W<UISprite> (g.multiplierObject, "X");
			g.multiplierBackground = W<UISprite> (g.multiplierObject, "Background");
			g.multiplierBar = W<UIFilledSprite> (g.multiplierObject, "Bar");
			g.nitroObject = Host.Build.Object ("Nitro", h).transform;
			g.nitroBar = W<UIFilledSprite> (g.nitroObject, "Bar");
			g.nitroBar.transform.localScale = new Vector3 (60, 400, 1);
			g.nitroFire = W<UISprite> (g.nitroObject, "Fire");
			g.cashIndicator = Host.Build.Object ("CashIndicator", h).transform;
			W<UISprite> (g.cashIndicator, "Sprite (cashBackground)");
			g.cashButton = B (g.cashIndicator, "Shop", manager, "OnPress_Shop", "+");
			g.cashAddedContainer = Host.Build.Object ("CashAdded", h).transform;
			g.cashAddedPrefab = L (t, "CashAddedText").transform;
			g.garageButton = B (h, "GarageButton", manager, "OnPress_OpenGarage", "Garage").AddComponent<UIImageButton> ();
			g.garageNewCarsText = L (g.garageButton.transform, "NewCars");
			B (h, "MenuButton", manager, "OnPress_OpenMenu", "Menu");
			g.playerNamesContainer = Host.Build.Object ("PlayerNames", t);

			g.menuBG = W<UIPanel> (t, "MenuBG", false);
			UIPanel menu = g.menu = W<UIPanel> (t, "Menu", false);
			Transform m = menu.transform;
			g.menuPingText = L (m, "Connection");
			B (m, "Resume", manager, "OnPress_CloseMenu", "Resume");
			B (m, "Options", manager, "OnPress_OpenOptions", "Options");
			B (m, "Garage", manager, "OnPress_OpenGarage", "Garage");
			B (m, "Quit", manager, "OnPress_QuitGame", "Quit to menu");
			g.nextLevelButton = B (m, "NextLevelButton", manager, "OnPress_OpenNextLevel", "Next level").AddComponent<UIImageButton> ();
			g.levelProgress = Host.Build.Object ("LevelProgress", m);
			Transform p = g.levelProgress.transform;
			g.completionRingsFound = L (p, "Gaps");
			g.completionEvents = L (p, "Events");
			g.completionScore = L (p, "Score");
			g.completeThis = L (p, "CompleteThis");

			g.options = W<UIPanel> (t, "OptionsPanel", false);
			g.fadeOut = Fade ("FadeOut", manager, "QuitTheGame");
			g.fadeOutGarage = Fade ("FadeOutGarage", manager, "GoGarage");
			g.FadePanel = W<UIPanel> (gui, "FadePanel");
			g.FadePlane = W<UISprite> (g.FadePanel.transform, "Plane");
			g.IntroText = L (g.FadePanel.transform, "IntroText");
			g.mobileButtons = W<UIPanel> (t, "MobileButtons");

			g.shadyDealerPanel = W<UIPanel> (t, "ShadyDealerPanel", false);
			Transform s = g.shadyDealerPanel.transform;
			g.shadyCarSprite = W<UISprite> (s, "Car");
			L (s, "Title", Language.Get ("SHADY_EVENT_TEXT", "Game"));
			B (s, "Yes", g.gameObject, "ShadyYesPressed", Language.Get ("SHADY_YES", "Game"));
			B (s, "No", g.gameObject, "ShadyNoPressed", Language.Get ("SHADY_NO", "Game"));
			return g;
		}

		// The options popup of the in-game menu. OptionsGUI sits on the game manager, so the
		// close button's OnPress_CloseOptions reaches both it and GameManager.
		static void Options (GameObject manager, GameGUI g)
		{
			OptionsGUI o = manager.AddComponent<OptionsGUI> ();
			Transform t = g.options.transform;
			o.optionsPanel = t.gameObject;
			L (t, "Title", "Options");
			o.sfxCheckbox = g.sfxCheckbox = W<UICheckbox> (t, "Sound");
			o.musicCheckbox = g.musicCheckbox = W<UICheckbox> (t, "Music");
			o.playerNameInput = g.playerNameInput = W<UIInput> (t, "Name");
			o.languageList = W<UIPopupList> (t, "Language");
			o.languageList.functionName = "OnLanguageChange";
			o.languageSelector = o.languageList.gameObject;
			o.serverList = W<UIPopupList> (t, "Server");
			o.serverList.functionName = "OnServerChange";
			o.serverList.items.AddRange (new[] { "EU", "US", "Asia" });
			o.serverSelector = o.serverList.gameObject;
			o.languageList.eventReceiver = o.serverList.eventReceiver = manager;
			o.restoreIAPbutton = B (t, "RestoreIAP", manager, "OnPress_RestoreIAP");
			B (t, "Close", manager, "OnPress_CloseOptions", "Close");
		}

		static void MakeEventGUI ()
		{
			EventGUI e = Host.Build.Child<EventGUI> (gui, "EventGUI");
			Transform t = e.transform;
			e.scoreboardParent = Host.Build.Object ("Scoreboard", t);
			Transform s = e.scoreboardParent.transform;
			e.scoreboardPlayerTabText = L (s, "PlayerTab", "Players:");
			e.scoreboardScoreTabText = L (s, "ScoreTab");
			e.scoreboardPlayers = L (s, "Players");
			e.scoreboardScore = L (s, "Scores");
			e.scoreboardRankings = L (s, "Levels");
			e.infoMessageBackgroundGO = W<UISprite> (t, "InfoBackground").gameObject;
			e.specialMessageBackground = W<UISprite> (t, "SpecialBackground");
			Host.Build.Fill (e);
		}

		static void MakeTutorial ()
		{
			TutorialGUI tut = Host.Build.Child<TutorialGUI> (gui, "TutorialGUI");
			Transform t = tut.transform;
			tut.tutWindow = W<UIPanel> (t, "TutWindow", false).gameObject;
			tut.tutTitle = L (tut.tutWindow.transform, "Title");
			tut.tutText = L (tut.tutWindow.transform, "Text");
			tut.tutACtion = L (tut.tutWindow.transform, "Action");
			tut.endWindowBG = W<UISprite> (t, "EndBG", false).gameObject;
			tut.endWindoww = W<UIPanel> (t, "EndWindow", false).gameObject;
			Transform w = tut.endWindoww.transform;
			tut.endtutTitle = L (w, "Title");
			tut.endtutText = L (w, "Text");
			tut.endtutACtion = L (w, "Action");
			B (w, "OK", tut.gameObject, "GoNextTut", "OK");
		}

		// The on-screen driving buttons (touch areas the mobile GUI reads) and the horn button;
		// the buttons' press and release messages (OnPress_Gass, OnRelease_Gass, ...) go to
		// MobileInput on MobileControls, which stays active on every platform.
		static void Mobile (GameGUI g, Camera guiCam, GameObject manager)
		{
			GameObject controls = Host.Build.Object ("MobileControls", gui);
			controls.AddComponent<MobileInput> ();
			MobileGUI mobile = controls.AddComponent<MobileGUI> ();
			mobile.guiCam = guiCam;
			Transform t = g.mobileButtons.transform;
			string[] names = { "Left", "Right", "Gas", "Reverse", "Boost" };
			GameObject[] buttons = new GameObject[5];
			for (int i = 0; i < 5; i++) {
				buttons [i] = Box (names [i], t, new Vector3 (-1100 + 200 * i + (i > 1 ? 1200 : 0), -600, 0), new Vector3 (180, 180, 1), true);
				buttons [i].AddComponent<UISprite> ().spriteName = names [i].ToLower ();
			}
			mobile.leftButton = buttons [0];
			mobile.rightButton = buttons [1];
			mobile.gasButton = buttons [2];
			mobile.reverseButton = buttons [3];
			mobile.boostButton = buttons [4];
			B (t, "Horn", controls, "OnPress_HornButton");
		}
	}
}
