// The start's scenes and prefabs: each is built from plain objects with the game's components.
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		public static readonly string[] LevelNames = { "Level1", "Level2", "Level3", "Level4" };

		public static void Register ()
		{
			Engine.RegisterScene (0, "Preloader", PreloaderScene.Build);
			Engine.RegisterScene (1, "MainMenu", MainMenuScene.Build);
			Engine.RegisterScene (2, "Garage", GarageScene.Build);
			for (int i = 0; i < LevelNames.Length; i++) {
				int level = i + 1;
				Engine.RegisterScene (2 + level, LevelNames [i], () => LevelScene.Build (level));
			}
		}
	}

	public static class Prefabs
	{
		public static void Register ()
		{
			PersistentsPrefab.Register ();
			CarPrefabs.Register ();
			LevelPrefabs.Register ();
		}
	}
}
