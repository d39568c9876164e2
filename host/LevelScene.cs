// Scenes 3 to 6, the four levels: a flat ground with spawn points, gaps, a deck and a tower to jump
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
			O ("SpawnPersistents").AddComponent<SpawnPersistents> ();
			World (level);
			// The main camera follows the car; its first child is the second camera. Its two image
			// effects (script, script2) draw nothing here.
			GameObject cam = Host.Build.Object ("Main Camera", null, "MainCamera");
			cam.transform.position = new Vector3 (750, 6, 690);
			cam.AddComponent<Camera> ();
			Host.Build.Child<Camera> (cam.transform, "Camera");
			FollowCamera follow = cam.AddComponent<FollowCamera> ();
			follow.script = cam.AddComponent<MonoBehaviour> ();
			follow.script2 = cam.AddComponent<MonoBehaviour> ();
			follow.script.enabled = follow.script2.enabled = false;
			cam.AddComponent<CameraControl> ();

			gui = O ("UIRoot", null, new Vector3 (0, 10000, 0)).transform;
			GameObject manager = O ("GameManager");
			manager.AddComponent<PhotonView> ().viewID = 1;
			manager.AddComponent<GameManager> ();
			manager.AddComponent<EventManager> ().enabled = false;
			Mobile (MakeGameGUI (manager));
			MakeEventGUI ();
			LevelScenery.Build (level, gui, cam.transform);
			UIFont font = Host.Build.Child<UIFont> (gui, "Font");
			foreach (UILabel label in gui.GetComponentsInChildren<UILabel> (true))
				label.font = font;
		}

		static GameObject O (string name, Transform parent = null, Vector3 position = default(Vector3))
		{
			return Host.Build.Object (name, parent, position);
		}

		// A box of the given centre and size; a trigger if asked, with a mesh child if coloured.
		static GameObject Box (string name, Transform parent, Vector3 position, Vector3 size, bool trigger, Color? color = null)
		{
			GameObject go = O (name, parent, position);
			Host.Build.Box (go, size, trigger);
			if (color != null)
				LevelPrefabs.Shape ("mesh", go.transform, color.Value, size);
			return go;
		}

		static void World (int level)
		{
			Box ("Ground", null, new Vector3 (750, -5, 750), new Vector3 (2000, 10, 2000), false, new Color (0.4f, 0.6f, 0.3f));
			Box ("DeathZone", null, new Vector3 (750, -60, 750), new Vector3 (8000, 20, 8000), true).AddComponent<DeathZone> ();
			Transform spawns = O ("SpawnPoints").transform;
			for (int i = 0; i < 4; i++)
				O ("SpawnPoint" + (i + 1), spawns, new Vector3 (735 + 10 * i, 1.5f, 700)).AddComponent<SpawnPoint> ();
			// A deck north of the spawn: driving off its end flies through the first gap. A tower
			// gives the longer airtime of flips and spins. The *Start objects are where runs begin.
			Box ("Deck", null, new Vector3 (750, 5, 1100), new Vector3 (40, 10, 200), false, Color.gray);
			O ("DeckStart", null, new Vector3 (750, 11.5f, 1005));
			Box ("Tower", null, new Vector3 (1000, 20, 750), new Vector3 (40, 40, 40), false, Color.gray);
			O ("TowerStart", null, new Vector3 (1000, 41.5f, 735));
			// A post a car can get hung up on, wheels off the ground (PostTop is on it).
			Box ("Post", null, new Vector3 (650, 1.25f, 700), new Vector3 (1, 2.5f, 1), false, Color.gray);
			O ("PostTop", null, new Vector3 (650, 3.5f, 700));

			// Gap 1 is past the deck's end, gap 2 lies flat across the road (only a grounded pass
			// fits), the others stand in a ring round the spawn.
			Transform gaps = O ("Gaps").transform;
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
			Transform loop = O ("Checkpoints").transform;
			RaceCheckpoint[] cps = new RaceCheckpoint[4];
			for (int i = 0; i < 4; i++) {
				Vector3 pos = new Vector3 (i == 1 || i == 2 ? 900 : 600, 5, i < 2 ? 600 : 900);
				cps [i] = Box ("Checkpoint" + (i + 1), loop, pos, new Vector3 (30, 10, 30), true, Color.white).AddComponent<RaceCheckpoint> ();
				cps [i].ren = cps [i].GetComponentInChildren<Renderer> ();
			}
			for (int i = 0; i < 4; i++)
				cps [i].nextCheckpoint = cps [(i + 1) % 4];
			cps [0].firstCheckpoint = true;

			Transform crates = O ("CrateSpots").transform;
			for (int i = 0; i < 3; i++)
				O ("CrateSpot" + (i + 1), crates, new Vector3 (700 + 50 * i, 20, 780));

			// The shady dealer: his start (the offer), the marked path and his hideout, the finish.
			Transform shady = O ("ShadyDealer", null, new Vector3 (500, 0, 700)).transform;
			ShadyDealerStart start = Box ("ShadyDealerStart", shady, new Vector3 (0, 1, 0), new Vector3 (10, 6, 10), true).AddComponent<ShadyDealerStart> ();
			LevelPrefabs.Shape ("Plane", start.transform, Color.red, new Vector3 (10, 0.1f, 10));
			Transform path = O ("path", shady).transform;
			for (int i = 1; i <= 4; i++)
				LevelPrefabs.Shape ("path" + i, path, Color.yellow, new Vector3 (4, 0.1f, 4)).transform.localPosition = new Vector3 (0, 0.1f, -80 * i);
			ShadyDealerEnd end = Box ("ShadyDealerEnd", shady, new Vector3 (0, 5, -400), new Vector3 (40, 20, 40), true).AddComponent<ShadyDealerEnd> ();
			LevelPrefabs.Shape ("Plane", end.transform, Color.blue, new Vector3 (40, 0.1f, 40)).transform.localPosition = new Vector3 (0, -4.9f, 0);
			start.nextCheckpoint = new[] { end };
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

		// The HUD (hidden while the menu is open), the menu, the fades and the dealer's offer; the
		// bars, sprites and containers that show no text are filled in.
		static GameGUI MakeGameGUI (GameObject manager)
		{
			GameGUI g = Host.Build.Child<GameGUI> (gui, "GameGUI");
			Transform t = g.transform;
			Transform h = (g.ingamePanel = W<UIPanel> (t, "Ingame")).transform;
			g.cashText = L (h, "Cash");
			g.playerLevelText = L (h, "PlayerLevel");
			g.carProgressText = L (h, "CarProgress");
			g.stuntText = L (h, "Stunt");
			TweenScale pop = g.stuntText.gameObject.AddComponent<TweenScale> ();
			pop.from = Vector3.one * 60;
			pop.to = Vector3.one * 75;
			pop.enabled = false;
			g.stuntTextSmall = L (h, "StuntTricks");
			g.stuntComboScore = L (h, "ComboScore");
			g.stuntSequenceScore = L (h, "SequenceScore");
			g.multiplierTexts = new UISprite[5];
			for (int i = 0; i < 5; i++)
				g.multiplierTexts [i] = W<UISprite> (h, "x" + (i + 1));
			g.cashIndicator = O ("CashIndicator", h).transform;
			W<UISprite> (g.cashIndicator, "Sprite (cashBackground)");
			g.cashButton = B (g.cashIndicator, "CashButton", manager, "OnPress_Shop", "+");
			g.cashAddedContainer = O ("CashAdded", h).transform;
			g.cashAddedPrefab = L (t, "CashAddedText").transform;
			g.garageButton = B (h, "GarageButton", manager, "OnPress_OpenGarage", "Garage").AddComponent<UIImageButton> ();
			g.garageNewCarsText = L (g.garageButton.transform, "NewCars");
			B (h, "MenuButton", manager, "OnPress_OpenMenu", "Menu");

			g.menuBG = W<UIPanel> (t, "MenuBG", false);
			Transform m = (g.menu = W<UIPanel> (t, "Menu", false)).transform;
			g.menuPingText = L (m, "Connection");
			B (m, "Resume", manager, "OnPress_CloseMenu", "Resume");
			B (m, "Options", manager, "OnPress_OpenOptions", "Options");
			B (m, "Garage", manager, "OnPress_OpenGarage", "Garage");
			B (m, "Quit", manager, "OnPress_QuitGame", "Quit to menu");
			g.nextLevelButton = B (m, "NextLevelButton", manager, "OnPress_OpenNextLevel", "Next level").AddComponent<UIImageButton> ();
			Transform p = (g.levelProgress = O ("LevelProgress", m)).transform;
			g.completionRingsFound = L (p, "Gaps");
			g.completionEvents = L (p, "Events");
			g.completionScore = L (p, "Score");
			g.completeThis = L (p, "CompleteThis");

			g.options = W<UIPanel> (t, "OptionsPanel", false);
			g.fadeOut = Host.Build.Fader (gui, "FadeOut", manager, "QuitTheGame");
			g.fadeOutGarage = Host.Build.Fader (gui, "FadeOutGarage", manager, "GoGarage");
			g.FadePanel = W<UIPanel> (gui, "FadePanel");
			g.FadePlane = W<UISprite> (g.FadePanel.transform, "Plane");
			g.mobileButtons = W<UIPanel> (t, "MobileButtons");
			Transform s = (g.shadyDealerPanel = W<UIPanel> (t, "ShadyDealerPanel", false)).transform;
			L (s, "Title", Language.Get ("SHADY_EVENT_TEXT", "Game"));
			B (s, "Yes", g.gameObject, "ShadyYesPressed", Language.Get ("SHADY_YES", "Game"));
			B (s, "No", g.gameObject, "ShadyNoPressed", Language.Get ("SHADY_NO", "Game"));
			Options (manager, g);
			return Host.Build.Fill (g);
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
			Transform s = (e.scoreboardParent = O ("Scoreboard", e.transform)).transform;
			e.scoreboardPlayerTabText = L (s, "PlayerTab", "Players:");
			e.scoreboardScoreTabText = L (s, "ScoreTab");
			e.scoreboardPlayers = L (s, "Players");
			e.scoreboardScore = L (s, "Scores");
			e.scoreboardRankings = L (s, "Levels");
			e.infoMessageBackgroundGO = W<UISprite> (e.transform, "InfoBackground").gameObject;
			Host.Build.Fill (e);
		}

		// The driving buttons are touch areas the mobile GUI reads (it sends them OnPress); their
		// press and release messages (OnPress_Gass, OnRelease_Gass, ...) go to MobileInput on
		// MobileControls, which stays active on every platform. The horn button goes to the mobile GUI.
		static void Mobile (GameGUI g)
		{
			GameObject controls = O ("MobileControls", gui);
			controls.AddComponent<MobileInput> ();
			MobileGUI mobile = controls.AddComponent<MobileGUI> ();
			mobile.guiCam = Host.Build.Child<Camera> (gui, "Camera");
			mobile.guiCam.transform.localPosition = new Vector3 (0, 0, -1330);
			string[] names = { "Left", "Right", "Gas", "Reverse", "Boost" };
			string[] functions = { "Left", "Right", "Gass", "Brake", "Nitro" };
			for (int i = 0; i < 5; i++) {
				GameObject b = Box (names [i], g.mobileButtons.transform, new Vector3 (-1100 + 200 * i + (i > 1 ? 1200 : 0), -600, 0), new Vector3 (180, 180, 1), true);
				b.AddComponent<UISprite> ().spriteName = names [i].ToLower ();
				typeof(MobileGUI).GetField (names [i].ToLower () + "Button").SetValue (mobile, b);
				foreach (UIButtonMessage.Trigger trigger in new[] { UIButtonMessage.Trigger.OnPress, UIButtonMessage.Trigger.OnRelease }) {
					UIButtonMessage message = b.AddComponent<UIButtonMessage> ();
					message.target = controls;
					message.trigger = trigger;
					message.functionName = trigger + "_" + functions [i];
				}
			}
			B (g.mobileButtons.transform, "Horn", controls, "OnPress_HornButton");
		}
	}
}
