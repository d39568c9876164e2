// The 30 cars under Vehicles/: each built by one function from the game's car components.
using UnityEngine;

namespace Host
{
	public static class CarPrefabs
	{
		// Weight class per car (GarageGUI: below 3 light, below 6 medium, else heavy).
		static readonly int[] masses = { 2, 1, 4, 3, 5, 2, 3, 1, 5, 3, 3, 2, 2, 0, 8, 6, 4, 2, 6, 8, 9, 3, 1, 0, 1, 9, 5, 4, 8, 6 };

		public static void Register ()
		{
			string[] names = PersistentsPrefab.CarNames;
			for (int i = 0; i < names.Length; i++) {
				int index = i;
				Engine.RegisterPrefab ("Vehicles/" + names [i], () => Car (index, names [index]));
			}
		}

		static MeshRenderer Mesh (GameObject go, Color color, Vector3 scale)
		{
			go.transform.localScale = scale;
			MeshRenderer mesh = go.AddComponent<MeshRenderer> ();
			mesh.sharedMaterial = new Material (Shader.Find ("Diffuse")) { name = go.name, color = color };
			return mesh;
		}

		// A car as the car code expects it: tagged Player, a rigidbody and a 2 x 1 x 4 box, a "mesh"
		// body and four Wheel children.
		static GameObject Car (int index, string name)
		{
			int mass = masses [index % masses.Length];
			bool tank = name.Contains ("tank");
			GameObject car = Build.Object (name, null, "Player");
			Rigidbody body = car.AddComponent<Rigidbody> ();
			body.mass = 900 + 150 * mass;
			// A solid 2 x 1 x 4 box.
			body.inertiaTensor = new Vector3 (17, 20, 5) * (body.mass / 12);
			Build.Box (car, new Vector3 (2, 1, 4));

			PhotonView view = car.AddComponent<PhotonView> ();
			car.AddComponent<VehiclePhysics> ();
			car.AddComponent<VehicleStunting> ();
			VehicleGraphics graphics = car.AddComponent<VehicleGraphics> ();
			graphics.boostEffect = Build.Object ("boost", car.transform, new Vector3 (0, 0, -2.1f));
			graphics.lights = Build.Object ("lights", car.transform, new Vector3 (0, 0.2f, 2));
			VehicleSound sound = car.AddComponent<VehicleSound> ();
			sound.driveSoundClip = AudioClip.Create ("car-drive", 2);
			sound.idleSoundClip = AudioClip.Create ("car-idle", 2);
			sound.skidSoundClips = new[] { AudioClip.Create ("car-skid-01", 1), AudioClip.Create ("car-skid-02", 1) };
			sound.boostSoundClip = AudioClip.Create ("car-boost", 2);
			sound.hornSoundClip = AudioClip.Create (tank ? "tank-shot" : "car-horn-0" + (index % 4 + 1), tank ? 1.5f : 0.6f);
			car.AddComponent<VehicleStatsModifier> ().baseVehicleMass = mass;
			car.AddComponent<PlayerController> ();
			view.observed = car.AddComponent<NetworkRigidbody> ();

			float hue = index / 30f;
			Color paint = new Color (0.5f + 0.5f * Mathf.Cos (hue * 6.283f), 0.5f + 0.5f * Mathf.Cos ((hue - 0.333f) * 6.283f), 0.5f + 0.5f * Mathf.Cos ((hue - 0.667f) * 6.283f));
			Mesh (Build.Object ("mesh", car.transform), tank ? new Color (0.3f, 0.4f, 0.2f) : paint, new Vector3 (2, 1, 4));
			bool lifted = tank || name.Contains ("jeep") || name.Contains ("monster") || name.Contains ("pimp") || name.Contains ("plow");
			for (int w = 0; w < 4; w++) {
				float x = w % 2 == 0 ? -0.9f : 0.9f, z = w < 2 ? 1.4f : -1.4f;
				GameObject go = Build.Object ("wheel_" + (w < 2 ? "front_" : "rear_") + (x < 0 ? "left" : "right"), car.transform, new Vector3 (x, -0.3f, z));
				Mesh (go, Color.black, new Vector3 (0.3f, 0.8f, 0.8f));
				Wheel wheel = go.AddComponent<Wheel> ();
				// The front wheels steer (and bounce on the pimp's horn).
				wheel.wheelTurnAngle = w < 2 ? 30 : 0;
				if (lifted) {
					// An axle piece between body and wheel that keeps looking at the wheel.
					GameObject arm = Build.Object ("suspension_" + w, car.transform, new Vector3 (x * 0.4f, -0.2f, z));
					Mesh (arm, Color.grey, new Vector3 (0.1f, 0.1f, 0.6f));
					arm.AddComponent<SuspensionLookAt> ().target = go.transform;
				}
			}
			if (tank) {
				Mesh (Build.Object ("turret", car.transform, new Vector3 (0, 0.75f, 0)), new Color (0.25f, 0.35f, 0.15f), new Vector3 (1.4f, 0.5f, 1.6f));
				// The muzzle, level with the body: its ray forward finds where the shot lands.
				Build.Object ("gun", car.transform, new Vector3 (0, 0.25f, 2.2f)).AddComponent<Shooter> ();
			}
			return car;
		}
	}
}
