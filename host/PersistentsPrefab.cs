// The prefab "Persistents": the managers that live through every scene (SpawnPersistents makes one copy).
using UnityEngine;

namespace Host
{
	public static class PersistentsPrefab
	{
		// The car list: PlayerManager.carPrefabNames and the car prefabs "Vehicles/<name>".
		public static readonly string[] CarNames = {
			"vehicle_hatchback", "vehicle_compact", "vehicle_pickup", "vehicle_sedan", "vehicle_van",
			"vehicle_coupe", "vehicle_station_wagon", "vehicle_roadster", "vehicle_suv", "vehicle_taxi",
			"vehicle_police", "vehicle_hotrod", "vehicle_rally", "vehicle_buggy", "vehicle_monster_truck",
			"vehicle_limo", "vehicle_muscle", "vehicle_sports", "vehicle_ambulance", "vehicle_firetruck",
			"vehicle_bus", "vehicle_lowrider", "vehicle_supercar", "vehicle_formula", "vehicle_hypercar",
			"vehicle_tank", "vehicle_jeep", "vehicle_muscle_pimp", "vehicle_snow_plow", "vehicle_news_van"
		};

		// Gap triggers each level holds (LevelManager.totalGapsPerLevel): the level scenes build as many.
		public static readonly int[] GapsPerLevel = { 8, 8, 8, 8 };

		/// <summary>
		/// The order is the order of AudioManager.audioClips: clip i is created from name i.
		/// </summary>
		public static readonly string[] SoundNames = {
			"car-colission-01", "car-colission-02", "car-colission-03", "car-suspension-01", "car-suspension-02",
			"cash_earned", "coin-pickup", "crate", "event-done", "eventwon", "lvl-max", "lvl-up", "ticker-loop", "ticker-single"
		};

		/// <summary>
		/// The order is the order of EffectsManager.particleEffects.
		/// </summary>
		public static readonly string[] EffectNames = { "VehicleCollision", "Coingrab", "TankShot", "Explosion" };

		// The font of the labels made next: each scene (and this prefab) makes one and sets it first.
		public static UIFont Font;

		public static void Register ()
		{
			// The engine calls Make whenever it needs the "Persistents" prefab.
			Engine.RegisterPrefab ("Persistents", Make);
		}

		// A label with the shared font.
		public static UILabel Label (Transform parent, string name, string text = "")
		{
			// Font is read at call time, so a label gets the font most recently set, not the one
			// current when the object was built.
			UILabel label = Build.Label (parent, name, text);
			label.font = Font;
			return label;
		}

		// A text field that shows its text on its label.
		public static UIInput Input (Transform parent, string name)
		{
			UIInput input = Build.Child<UIInput> (parent, name);
			input.label = Label (input.transform, "Label");
			return input;
		}

		// A button with a caption label; returns the label.
		public static UILabel Button (Transform parent, string name, GameObject target, string function, string caption)
		{
			// The button gets a 200 by 60 box, and the caption label is returned, so callers use
			// .transform.parent to reach the button.
			UIButtonMessage button = Build.Button (parent, name, target, function);
			Build.Box (button.gameObject, new Vector3 (200, 60, 1));
			return Label (button.transform, "Label", caption);
		}

		static GameObject Make ()
		{
			// Font is set first so every label made inside this prefab uses the prefab's own font.
			GameObject root = Build.Object ("Persistents");
			Transform t = root.transform;
			Font = Build.Child<UIFont> (t, "Font");

			root.AddComponent<LevelHistory> ();
			PlayerManager player = Build.Child<PlayerManager> (t, "PlayerManager");
			// A copy, so any change to the player's array leaves CarNames intact.
			player.carPrefabNames = (string[])CarNames.Clone ();

			AudioManager audio = Build.Child<AudioManager> (t, "AudioManager");
			audio.AudioObject = Build.Object ("AudioObject");
			audio.AudioObject.AddComponent<AudioSource> ();
			// One clip per sound name, at the same index.
			audio.audioClips = new AudioClip[SoundNames.Length];
			for (int i = 0; i < SoundNames.Length; i++)
				audio.audioClips [i] = AudioClip.Create (SoundNames [i], 1);
			// An empty array, not null: the music plays from the separate looping source below.
			audio.musicClips = new AudioClip[0];

			AudioSource music = Build.Child<AudioSource> (t, "Music");
			music.clip = AudioClip.Create ("music", 120);
			music.loop = true;
			music.gameObject.AddComponent<MusicObject> ();

			EffectsManager effects = Build.Child<EffectsManager> (t, "EffectsManager");
			// One object per effect name, at the same index.
			effects.particleEffects = new GameObject[EffectNames.Length];
			for (int i = 0; i < EffectNames.Length; i++)
				effects.particleEffects [i] = Build.Object (EffectNames [i]);

			// Store, ads, analytics and social: M2HIAP wakes before the shop, which reads its prices.
			Build.Child<M2HIAP> (t, "M2HIAP");
			Build.Child<M2HSPIL> (t, "M2HSPIL");
			Build.Child<MINEVELAdcolony> (t, "MINEVELAdcolony");
			Build.Child<MINEVELAnalyticsLayer> (t, "MINEVELAnalyticsLayer");
			Build.Child<MINEVELChartboost> (t, "MINEVELChartboost");
			Build.Child<MINEVELLeaderBoards> (t, "MINEVELLeaderBoards");
			Build.Child<SocialManager> (t, "SocialManager");

			// The achievement popup slides in from below.
			Achievements ach = Build.Child<Achievements> (t, "Achievements");
			ach.gameObject.AddComponent<AudioSource> ().clip = AudioClip.Create ("achievement", 1);
			TweenPosition slide = Build.Child<TweenPosition> (ach.transform, "AchievementPopup");
			// The popup slides from 215 units below up to its place, and the tween is disabled
			// until started.
			slide.from = new Vector3 (0, -215, 0);
			slide.to = new Vector3 (0, 0, 0);
			slide.enabled = false;
			ach.popupObject = slide.transform;
			ach.titleText = Label (slide.transform, "Title");
			ach.popupText = Label (slide.transform, "Text");

			// After the achievements, which its level check reaches as it wakes.
			LevelManager levels = Build.Child<LevelManager> (t, "LevelManager");
			// A copy, so any change LevelManager makes leaves GapsPerLevel intact.
			levels.totalGapsPerLevel = (int[])GapsPerLevel.Clone ();

			// The message popup: OK, or Yes and No.
			GUIUtils gui = Build.Child<GUIUtils> (t, "GUIUtils");
			// The popup root is hidden at the end of this block and shown only when a message is
			// up; its three buttons all send to the GUIUtils object.
			GameObject popup = gui.popupRoot = Build.Object ("Popup", gui.transform);
			gui.titleLabel = Label (popup.transform, "Title");
			gui.textLabel = Label (popup.transform, "Text");
			gui.buttonLabel = Button (popup.transform, "OK", gui.gameObject, "PopupOKPressed", "OK");
			gui.buttonLabelYes = Button (popup.transform, "Yes", gui.gameObject, "PopupYesPressed", "Yes");
			gui.buttonLabelNo = Button (popup.transform, "No", gui.gameObject, "PopupNoPressed", "No");
			gui.steamImage = Build.Child<UISprite> (popup.transform, "SteamImage").gameObject;
			Build.Button (gui.steamImage.transform, "Vote", gui.gameObject, "SteamClicked");
			popup.SetActive (false);

			// The tutorial windows, shown over the menu, the garage and the levels.
			TutorialGUI tut = Build.Child<TutorialGUI> (t, "TutorialGUI");
			// The game places its windows near y = 7800 of this object.
			tut.transform.localPosition = new Vector3 (0, -7800, 0);
			tut.tutWindow = Build.Child<UIPanel> (tut.transform, "TutorialWindow").gameObject;
			tut.tutTitle = Label (tut.tutWindow.transform, "Title");
			tut.tutText = Label (tut.tutWindow.transform, "Text");
			tut.tutACtion = Label (tut.tutWindow.transform, "Action");
			tut.endWindowBG = Build.Child<UISprite> (tut.transform, "EndWindowBG").gameObject;
			tut.endWindoww = Build.Child<UIPanel> (tut.transform, "EndWindow").gameObject;
			tut.endtutTitle = Label (tut.endWindoww.transform, "Title");
			tut.endtutText = Label (tut.endWindoww.transform, "Text");
			tut.endtutACtion = Label (tut.endWindoww.transform, "Action");
			Button (tut.endWindoww.transform, "TutorialOK", tut.gameObject, "GoNextTut", "OK");
			// The window, the end window and its background all start hidden.
			tut.tutWindow.SetActive (false);
			tut.endWindowBG.SetActive (false);
			tut.endWindoww.SetActive (false);

			// Made last, after M2HIAP, whose prices the shop reads.
			MakeShop (t);
			MakeFreeCredits (t);
			return root;
		}

		// The free-credits tasks, opened from the menu and from the shop: one row per task under
		// the list, copied from an entry kept under an inactive holder.
		static void MakeFreeCredits (Transform parent)
		{
			FreeCreditsGUI free = Build.Child<FreeCreditsGUI> (parent, "FreeCreditsGUI");
			// The panel starts hidden, and the entry template lives under an inactive holder.
			free.freeCreditsPanel = Build.Child<UIPanel> (free.transform, "FreeCreditsPanel").gameObject;
			Transform p = free.freeCreditsPanel.transform;
			Label (p, "Title", "Free credits");
			free.freeCreditsAnchor = Build.Object ("List", p).transform;
			Button (p, "CloseFreeCredits", free.gameObject, "CloseFreeCredits", "Close");
			free.freeCreditsPanel.SetActive (false);
			Transform templates = Build.Object ("Templates", free.transform).transform;
			templates.gameObject.SetActive (false);
			free.freeCreditsEntry = Build.Object ("FreeCreditsEntry", templates);
			foreach (string n in new[] { "title", "action", "cashreward" })
				Label (free.freeCreditsEntry.transform, n);
			// This button is made with no receiver and no function.
			Build.Button (free.freeCreditsEntry.transform, "button", null, null);
			Build.Child<UISprite> (free.freeCreditsEntry.transform, "icon");
		}

		// The shop window: cash, booster and bundle tabs; Shop sets the prices from M2HIAP.
		static void MakeShop (Transform parent)
		{
			GameObject go = Build.Object ("Shop", parent);
			Shop shop = go.AddComponent<Shop> ();
			ShopGUI gui = go.AddComponent<ShopGUI> ();
			gui.mainPanel = Build.Child<UIPanel> (go.transform, "ShopWindow");
			Transform w = gui.mainPanel.transform;
			Label (w, "Title", "Shop");
			gui.cashText = Label (w, "Cash");
			gui.adTextGO = Label (w, "AdText", "Any purchase removes the ads").gameObject;
			gui.cashPanel = Build.Child<UIPanel> (w, "CashPanel");
			gui.boosterPanel = Build.Child<UIPanel> (w, "BoosterPanel");
			gui.bundlesPanel = Build.Child<UIPanel> (w, "BundlesPanel");
			Button (w, "CashTab", go, "OnPress_Cash", "Cash");
			// Both tabs are kept as button objects, reached through the caption label's parent.
			gui.boosterGO = Button (w, "BoosterTab", go, "OnPress_Boosters", "Boosters").transform.parent.gameObject;
			gui.bundlesGO = Button (w, "BundlesTab", go, "OnPress_Bundles", "Bundles").transform.parent.gameObject;
			Button (w, "CloseShop", go, "OnPress_CloseShop", "Close");
			Button (w, "EarnFreeCredits", go, "OnPress_EarnFreeCredits", "Earn free credits");

			// Seven cash tiers: tier i + 1 has its own button, sends OnPress_CashTier(i + 1) and
			// shows its own amount, price and free labels; percentageFree runs from 0 at tier 1 to
			// 60 at tier 7 in steps of 10.
			shop.cashGainTier = new int[7];
			shop.cashPrizeTier = new float[7];
			shop.percentageFree = new[] { 0, 10, 20, 30, 40, 50, 60 };
			shop.cashAmounts = new UILabel[7];
			shop.cashPrizes = new UILabel[7];
			shop.freeLabels = new UILabel[7];
			for (int i = 0; i < 7; i++) {
				Transform tier = Button (gui.cashPanel.transform, "CashTier" + (i + 1), go, "OnPress_CashTier" + (i + 1), "Buy").transform.parent;
				shop.cashAmounts [i] = Label (tier, "Amount");
				shop.cashPrizes [i] = Label (tier, "Price");
				shop.freeLabels [i] = Label (tier, "Free");
			}
			// Makes a button named name that sends "OnPress_" + name and returns a Price label
			// inside it; for example, "CashBoostDay" sends OnPress_CashBoostDay.
			System.Func<UIPanel, string, string, UILabel> price = (panel, name, caption) =>
				Label (Button (panel.transform, name, go, "OnPress_" + name, caption).transform.parent, "Price");
			shop.CashBoostDayPrizeLabel = price (gui.boosterPanel, "CashBoostDay", "Cash boost, 1 day");
			shop.CashBoostWeekPrizeLabel = price (gui.boosterPanel, "CashBoostWeek", "Cash boost, 1 week");
			shop.xpBoostDayPrizeLabel = price (gui.boosterPanel, "XPBoostDay", "XP boost, 1 day");
			shop.xpBoostWeekPrizeLabel = price (gui.boosterPanel, "XPBoostWeek", "XP boost, 1 week");
			shop.BundleDayPrizeLabel = price (gui.bundlesPanel, "DayBundle", "Day bundle");
			shop.BundleWeekPrizeLabel = price (gui.bundlesPanel, "WeekBundle", "Week bundle");
		}
	}
}
