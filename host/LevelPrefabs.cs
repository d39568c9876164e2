// The prefabs the levels load by Resources.Load: coins, pickup crates, the crown, car shadows and name tags.
using UnityEngine;

namespace Host
{
	public static class LevelPrefabs
	{
		public static void Register ()
		{
			Engine.RegisterPrefab ("Coin", Coin);
			Engine.RegisterPrefab ("PickupCrate", () => Pickup ("PickupCrate", new Color (0.6f, 0.4f, 0.2f)).AddComponent<PickupCrate> ().gameObject);
			Engine.RegisterPrefab ("Crown", () => Shape ("Crown", null, Color.yellow, new Vector3 (1.5f, 1, 1.5f)));
			Engine.RegisterPrefab ("BlobShadow", () => Shape ("BlobShadow", null, Color.black, new Vector3 (2, 0.01f, 4)).AddComponent<BlobShadow> ().gameObject);
			Engine.RegisterPrefab ("PlayerNameText", NameText);
		}

		// An object with a coloured box mesh of the given size (as its scale).
		public static GameObject Shape (string name, Transform parent, Color color, Vector3 size)
		{
			GameObject go = Build.Object (name, parent);
			go.transform.localScale = size;
			go.AddComponent<MeshRenderer> ().sharedMaterial = new Material (Shader.Find ("Diffuse")) { name = name, color = color };
			return go;
		}

		// A trigger box that a car drives into, with a mesh child.
		static GameObject Pickup (string name, Color color)
		{
			GameObject go = Build.Object (name);
			Build.Box (go, new Vector3 (3, 3, 3), true);
			Shape ("mesh", go.transform, color, new Vector3 (1.5f, 1.5f, 1.5f));
			return go;
		}

		// A coin: the spinning model (child 0) has a body and a face material; the face texture
		// follows the coin type (yellow, blue, red).
		static GameObject Coin ()
		{
			GameObject go = Build.Object ("Coin");
			Build.Box (go, new Vector3 (3, 3, 3), true);
			MeshRenderer model = Shape ("model", go.transform, Color.yellow, new Vector3 (2, 2, 0.3f)).GetComponent<MeshRenderer> ();
			model.sharedMaterials = new[] { model.sharedMaterial, new Material (Shader.Find ("Diffuse")) { name = "face" } };
			Coin coin = go.AddComponent<Coin> ();
			coin.coinTextures = new Texture[3];
			for (int i = 0; i < 3; i++)
				coin.coinTextures [i] = new Texture { name = "coin_" + i };
			return go;
		}

		// The name over another player's car, placed in the GUI's name container.
		static GameObject NameText ()
		{
			GameObject go = Build.Object ("PlayerNameText");
			go.AddComponent<UILabel> ().font = go.AddComponent<UIFont> ();
			go.AddComponent<PlayerNameTextFollow> ().offset = new Vector3 (0, 2, 0);
			return go;
		}
	}
}
