// Stand-in for the Unity engine: simulated time, advanced by the player loop.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Engine.time; } }

		public static float deltaTime { get { return Engine.deltaTime; } }

		public static float fixedDeltaTime
		{
			get { return Engine.fixedDeltaTime; }
			set { Engine.fixedDeltaTime = value; }
		}

		public static float timeScale
		{
			get { return Engine.timeScale; }
			set { Engine.timeScale = value; }
		}

		public static int frameCount { get { return Engine.frameCount; } }

		public static float timeSinceLevelLoad { get { return Engine.time - Engine.levelLoadTime; } }

		public static float realtimeSinceStartup { get { return Engine.realTime; } }
	}
}
