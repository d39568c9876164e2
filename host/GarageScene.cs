// Scene 2, the garage: the car on show, the camera and the garage screen.
using UnityEngine;
using B = Host.Build;

namespace Host
{
	public static class GarageScene
	{
		static UIFont font;
		/// <summary>
		/// Every Button targets this object, so it is assigned at 247, before the first button is
		/// made.
		/// </summary>
		static GameObject garage;

		static UILabel Label (Transform parent, string name, string text = "")
		{
			UILabel label = B.Label (parent, name, text);
			label.font = font;
			return label;
		}

		// A button that sends function to the Garage, with its caption.
		static GameObject Button (Transform parent, string name, string function, string caption, Vector3 position)
		{
			UIButtonMessage button = B.Button (parent, name, garage, function);
			button.transform.localPosition = position;
			// The 200 by 60 box gives each button a collider area the size of the button.
			B.Box (button.gameObject, new Vector3 (200, 60, 1));
			// A null caption creates no label. The Buy button relies on this, adding its own Label
			// at 279 so that the label can be stored as unlockButtonText.
			if (caption != null)
				Label (button.transform, "Label", caption);
			return button.gameObject;
		}

		// A stat bar with its title and level label.
		static UISlider Bar (Transform parent, string name, string title, int row, out UILabel level)
		{
			UISlider bar = B.Child<UISlider> (parent, name);
			// The rows are 50 units apart under the Stats object at (500, 300). Row 3 (Nitro), for
			// example, sits at local y -150.
			bar.transform.localPosition = new Vector3 (0, -50 * row, 0);
			Label (bar.transform, "Title", title);
			// The level label is handed back through out, so each caller writes it straight into a
			// GarageGUI field.
			level = Label (bar.transform, "Level");
			return bar;
		}

		// The count of new cars beside an arrow, on a badge the garage shows and hides.
		static UILabel Badge (GameObject arrow)
		{
			// The badge sits 40 units right of and 40 units above its arrow's centre.
			return Label (B.Object ("Badge", arrow.transform, new Vector3 (40, 40, 0)).transform, "Count");
		}

		public static void Build ()
		{
			B.Object ("SpawnPersistents").AddComponent<SpawnPersistents> ();

			// The root camera stands at (0, 2.2, -7) and looks at (0, 0.8, 0), just below the car
			// spawn point at (0, 1.1, 0).
			Camera cam = B.Child<Camera> (null, "Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3 (0, 2.2f, -7);
			cam.transform.LookAt (new Vector3 (0, 0.8f, 0));

			garage = B.Object ("Garage");
			GameObject guiRoot = B.Object ("GarageGUI");
			Transform ui = guiRoot.transform;
			B.Child<Camera> (ui, "Camera");
			font = B.Child<UIFont> (ui, "Font");
			// GarageGUI is added only after the GUI camera and the font exist under the same root.
			GarageGUI gui = guiRoot.AddComponent<GarageGUI> ();

			gui.cashIndicator = B.Object ("Cash", ui, new Vector3 (-500, 480, 0)).transform;
			gui.cashText = Label (gui.cashIndicator, "Amount");
			gui.cashButton = Button (gui.cashIndicator, "BuyCash", "OnPress_Shop", "+", new Vector3 (150, 0, 0));

			gui.carName = Label (ui, "CarName");
			gui.carName.transform.localPosition = new Vector3 (-300, 380, 0);
			gui.newText = B.Object ("New", ui).transform;
			Label (gui.newText, "Label", "NEW!");
			gui.baseStats = Label (ui, "BaseStats");
			gui.tmpStatus = Label (ui, "Status");

			Transform stats = B.Object ("Stats", ui, new Vector3 (500, 300, 0)).transform;
			gui.carProgressBar = Bar (stats, "CarLevel", "Car level", 0, out gui.carLevelLabel);
			gui.speedSlider = Bar (stats, "TopSpeed", "Top speed", 1, out gui.topSpeedText);
			gui.accelSlider = Bar (stats, "Acceleration", "Acceleration", 2, out gui.accelerationText);
			gui.nitroSlider = Bar (stats, "Nitro", "Nitro", 3, out gui.nitroText);
			gui.handlingSlider = Bar (stats, "Handling", "Handling", 4, out gui.handlingText);

			gui.leftArrow = Button (ui, "PrevCar", "OnPress_PrevCar", "<", new Vector3 (-800, 0, 0));
			gui.newCarsLabelLeft = Badge (gui.leftArrow);
			GameObject right = Button (ui, "NextCar", "OnPress_NextCar", ">", new Vector3 (800, 0, 0));
			gui.newCarsLabel = Badge (right);

			// Buy and Select pulse during the tutorial.
			gui.unlockButton = gui.tutBuybutton = Button (ui, "Buy", "OnPress_Unlock", null, new Vector3 (0, -400, 0));
			gui.unlockButtonText = Label (gui.unlockButton.transform, "Label");
			gui.selectCar = gui.tutSelectbutton = Button (ui, "Select", "OnPress_SelectCar", "Select", new Vector3 (750, -400, 0));
			// Both the Buy button and the Select button get a scale tween toward 1.1, 1.1, 1.
			foreach (GameObject pulse in new[] { gui.unlockButton, gui.selectCar }) {
				TweenScale tween = pulse.AddComponent<TweenScale> ();
				tween.to = new Vector3 (1.1f, 1.1f, 1);
				// The tweens start disabled, so neither button pulses until a tween is enabled.
				tween.enabled = false;
			}
			gui.maxCarButton = Button (ui, "MaxOut", "OnPress_MaxCar", "Max out", new Vector3 (500, 0, 0));
			gui.maxCostLabel = Label (gui.maxCarButton.transform, "Cost");
			// The Back button is the only tutorial object.
			gui.tutObjects = new[] { Button (ui, "Back", "OnPress_BackToMain", "Back", new Vector3 (-800, -450, 0)) };

			// The store badges and the social media block share the position (0, -300, 0), so they
			// overlap where both are shown.
			gui.mobileBadges = B.Object ("MobileBadges", ui, new Vector3 (0, -300, 0));
			gui.mobileBadges.AddComponent<MobileBadges> ();
			Button (gui.mobileBadges.transform, "amazonBadge", "OnPress_Amazon", "Amazon", new Vector3 (-250, 0, 0));
			Button (gui.mobileBadges.transform, "googleBadge", "OnPress_Google", "Google Play", Vector3.zero);
			Button (gui.mobileBadges.transform, "iphoneBadge", "OnPress_iPhone", "App Store", new Vector3 (250, 0, 0));
			gui.socialMediaInfo = B.Object ("SocialMedia", ui, new Vector3 (0, -300, 0));
			Label (gui.socialMediaInfo.transform, "Text", "Share the game to unlock this car.");
			Button (gui.socialMediaInfo.transform, "Facebook", "OnPress_ShareFacebook", "Facebook", new Vector3 (-150, -60, 0));
			Button (gui.socialMediaInfo.transform, "Twitter", "OnPress_ShareTwitter", "Twitter", new Vector3 (150, -60, 0));

			// Both faders report to the Garage object, calling SelectCar or BackToMain once their
			// fade-in ends.
			gui.fadeOutPlay = B.Fader (ui, "FadeOutPlay", garage, "SelectCar");
			gui.fadeOutBack = B.Fader (ui, "FadeOutBack", garage, "BackToMain");
			// Fill runs after every explicit assignment, so it creates children only for GarageGUI
			// fields that are still empty.
			B.Fill (gui);

			// Added after the screen, so the screen has listed the new cars when the first car shows.
			Garage g = garage.AddComponent<Garage> ();
			// The AudioSource is added beside the Garage component.
			garage.AddComponent<AudioSource> ();
			g.carSpawnPoint = B.Object ("CarSpawnPoint", garage.transform, new Vector3 (0, 1.1f, 0)).transform;
			// A 150-degree yaw turns the car's forward axis to about (0.5, 0, -0.87): it points
			// back toward the camera, which stands on the negative z side.
			g.carSpawnPoint.rotation = Quaternion.Euler (0, 150, 0);
			g.unlockSound = AudioClip.Create ("unlock", 1);
			g.lvlMaxSound = AudioClip.Create ("lvl-max", 1);
			g.notEnough = AudioClip.Create ("not-enough", 1);
			g.swipeSound = AudioClip.Create ("swipe", 0.3f);
		}
	}
}
