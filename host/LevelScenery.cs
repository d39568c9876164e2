// The scenery and helpers a level scene places, one plain object each: a cactus, a train, a ground
// stunt trigger, a loose object, signs, an object that follows the camera (which follows the car),
// water, an ambient sound, the fog colour, winter decorations, a keyboard hint, a coloured 3D text
// and the jump back to the menu; in the editor also the debug tools and a free camera.
using UnityEngine;

namespace Host
{
	public static class LevelScenery
	{
		static readonly Color[] fogColors = {
			new Color (0.7f, 0.75f, 0.8f), new Color (0.85f, 0.75f, 0.55f), new Color (0.6f, 0.7f, 0.8f), new Color (0.9f, 0.92f, 0.95f)
		};

		static GameObject O (string name, Vector3 position)
		{
			return Host.Build.Object (name, null, position);
		}

		// A shape of the given size at a world position.
		static GameObject Shape (string name, Vector3 position, Color color, Vector3 size)
		{
			GameObject go = LevelPrefabs.Shape (name, null, color, size);
			go.transform.position = position;
			return go;
		}

		public static void Build (int level, Transform gui, Transform cam)
		{
			// Static until hit: its body sleeps without gravity.
			GameObject cactus = O ("Cactus", new Vector3 (765, 1.5f, 640));
			Host.Build.Box (cactus, new Vector3 (1, 3, 1));
			cactus.AddComponent<Rigidbody> ().useGravity = false;
			LevelPrefabs.Shape ("mesh", cactus.transform, new Color (0.2f, 0.5f, 0.2f), new Vector3 (1, 3, 1));
			cactus.AddComponent<Cactus> ();

			TrainMovement train = Shape ("Train", new Vector3 (1500, 2.5f, 300), Color.red, new Vector3 (4, 5, 20)).AddComponent<TrainMovement> ();
			Host.Build.Box (train.gameObject, Vector3.one);
			train.gameObject.AddComponent<PhotonView> ().viewID = 2;
			train.trainVelocityFactor = 40;
			train.TrainSpawn = O ("TrainSpawn", new Vector3 (1500, 2.5f, 300));
			train.TrainKill = O ("TrainKill", new Vector3 (1500, 2.5f, 700));

			SimpleGapTrigger stunt = O ("StuntTrigger", new Vector3 (300, 1.5f, 1000)).AddComponent<SimpleGapTrigger> ();
			Host.Build.Box (stunt.gameObject, new Vector3 (20, 4, 6), true);
			stunt.gapName = "L" + level + "_GROUND";
			stunt.gapPoints = 250;

			// A barrel on the tower's top; knocked off, it is back on top.
			Spawner barrel = Shape ("Barrel", new Vector3 (1015, 40.6f, 750), Color.blue, new Vector3 (1, 1.2f, 1)).AddComponent<Spawner> ();
			Host.Build.Box (barrel.gameObject, Vector3.one);
			barrel.gameObject.AddComponent<Rigidbody> ();
			barrel.startPosition = barrel.transform.position;
			barrel.underY = 30;

			Shape ("Billboard", new Vector3 (700, 6, 800), Color.white, new Vector3 (8, 4, 0.2f)).AddComponent<BillboardLaub> ();
			Shape ("Sign", new Vector3 (820, 3, 820), Color.white, new Vector3 (3, 2, 0.1f)).AddComponent<BilletjesScript> ();
			Shape ("Arrow", new Vector3 (780, 3, 760), Color.yellow, new Vector3 (2, 1, 0.1f)).AddComponent<LookAtCamera> ();
			ParentObjectTo dust = O ("Dust", cam.position).AddComponent<ParentObjectTo> ();
			dust.targetParent = cam;
			dust.localOffset = new Vector3 (0, 0, 10);
			dust.globalOffset = new Vector3 (0, -2, 0);

			// A pond that scrolls and rises, and the sea with the water effects.
			Transform pond = O ("Pond", new Vector3 (300, 0.05f, 400)).transform;
			LevelPrefabs.Shape ("PondSurface", pond, new Color (0.2f, 0.4f, 0.8f), new Vector3 (80, 0.1f, 80)).AddComponent<ScrollingWater> ();
			GameObject sea = O ("Water4", new Vector3 (-150, 0.05f, 750));
			sea.AddComponent<WaterPerformance> ();
			sea.AddComponent<WaterBase> ();
			sea.AddComponent<GerstnerDisplace> ();
			sea.AddComponent<PlanarReflection> ();
			sea.AddComponent<SpecularLighting> ();
			LevelPrefabs.Shape ("Tile", sea.transform, new Color (0.1f, 0.3f, 0.6f), new Vector3 (200, 0.1f, 2000)).AddComponent<WaterTile> ();

			AudioSource ambient = O ("AmbientSound", new Vector3 (760, 3, 760)).AddComponent<AudioSource> ();
			ambient.clip = AudioClip.Create ("ambient", 30);
			ambient.loop = true;
			ambient.gameObject.AddComponent<SFXObject> ().soundIs3D = true;
			O ("Fog", Vector3.zero).AddComponent<Fog> ().fogColor = fogColors [level - 1];
			GameObject winter = O ("WinterDecorations", new Vector3 (720, 0, 720));
			LevelPrefabs.Shape ("Snowman", winter.transform, Color.white, new Vector3 (1.5f, 3, 1.5f));
			winter.AddComponent<ChristmasEnabler> ();
			UILabel hint = Host.Build.Label (gui, "KeyboardHint", "Arrows: drive  Space: handbrake  Shift: boost  H: horn  Esc: menu");
			hint.transform.localPosition = new Vector3 (0, -480, 0);
			hint.gameObject.AddComponent<WebplayerOnly> ();
			Shape ("Text3D", new Vector3 (780, 4, 1000), Color.white, new Vector3 (6, 2, 0.1f)).AddComponent<TextColor> ().textColor = Color.red;
			GameObject jump = O ("LevelJump", new Vector3 (100, 5, 1500));
			Host.Build.Box (jump, new Vector3 (20, 10, 20), true);
			jump.AddComponent<LevelJump> ().levelName = "MainMenu";

			if (!Application.isEditor)
				return;
			GameObject debug = O ("Debug", Vector3.zero);
			debug.AddComponent<GUIText> ();
			debug.AddComponent<FpsCounter> ();
			debug.AddComponent<OnScreenLog> ();
			debug.AddComponent<VarPrinter> ();
			debug.AddComponent<Debugging> ();
			O ("FreeCamera", new Vector3 (750, 20, 650)).AddComponent<Camera> ().gameObject.AddComponent<MouseLook> ();
		}
	}
}
